/*
 * Drives EvmeriaCISProviderFactory, the entry point COM clients create, through each request
 * against a clinical system set up from the component's own configuration file. It checks the
 * patients, organisations, users and bulk data that come back, both as objects and as XML. Calls
 * that change data admit a patient, add events or appointments, or delete items, so later lookups
 * can see those changes. Two tests change shared state, the cached provider and the bulk batch
 * identifier, and restore it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Evmeria.IM.BusinessObjects;
using Evmeria.IM.CIS;
using Evmeria.IM.ClinicalAPI;
using Evmeria.IM.ClinicalAPI.DataMappings;
using Evmeria.IM.Manager;
using Xunit;

namespace Evmeria.IM.Tests
{
    /// <summary>
    /// Every request through the factory a COM client creates. The provider is cached for the
    /// process, so these tests share one practice and touch only the patients they name.
    /// </summary>
    public class EvmeriaCISProviderFactoryTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a fresh factory, but
        /// all of them reach the same cached provider.
        /// </summary>
        private readonly EvmeriaCISProviderFactory factory = new EvmeriaCISProviderFactory();

        /// <summary>
        /// OpenExeConfiguration with a path reads the .config file beside the assembly that holds
        /// EvmeriaCISProviderFactory, so these tests run with the settings that ship with the
        /// component.
        /// </summary>
        private static EvmeriaIMConfiguration ComponentConfiguration()
        {
            return new EvmeriaIMConfiguration(ConfigurationManager.OpenExeConfiguration(typeof(EvmeriaCISProviderFactory).Assembly.Location));
        }

        [Fact]
        public void StartFillsNatCodeFromTheClinicalSystem()
        {
            EvmeriaIMConfiguration config = ComponentConfiguration();
            Assert.Equal("", config.NatCode);
            Assert.Equal(1, config.SystemId);
            // The constructor is called only for its side effect: it writes the practice's NatCode
            // back into the configuration object it was given.
            new EvmeriaCISProviderFactory(config);
            Assert.Equal("A81001", config.NatCode);
            Assert.Equal("ClinicalAPI", config.ClinicalAPIFolder);

            // A null configuration is refused with an EvmeriaIMException that carries a fixed
            // message.
            EvmeriaIMException failed = Assert.Throws<EvmeriaIMException>(() => new EvmeriaCISProviderFactory(null));
            Assert.Equal("Failed to load EvmeriaIMConfiguration.", failed.Message);
        }

        [Fact]
        public void ProviderIsComposedOnceAndNamesWhyItFailed()
        {
            // Once a provider is cached, Provider returns that same instance whatever
            // configuration it is given, even null.
            Assert.Same(ClinicalAPIProviderFactory.Provider(new EvmeriaIMConfiguration()), ClinicalAPIProviderFactory.Provider(null));

            // The cached provider is read through reflection and cleared so that composition runs
            // again; the finally block puts it back so later tests still get the working provider.
            FieldInfo cached = typeof(ClinicalAPIProviderFactory).GetField("m_Provider", BindingFlags.NonPublic | BindingFlags.Static);
            object provider = cached.GetValue(null);
            try
            {
                cached.SetValue(null, null);
                // With the cache cleared, the factory is given an empty container with nothing to
                // export, so Provider fails with the message about no DLLs being found.
                new ClinicalAPIProviderFactory(new CompositionContainer());
                Exception missing = Assert.Throws<Exception>(() => ClinicalAPIProviderFactory.Provider(new EvmeriaIMConfiguration()));
                Assert.StartsWith("ClinicalAPIProvider failed to load or no clinical API DLL's where found.", missing.Message);

                // Here the provider DLLs are found and given, under the appConfig contract, a
                // configuration that sets only the folder; the provider rejects it during
                // composition, and the composition error carries that inner message.
                CompositionContainer container = new CompositionContainer(new DirectoryCatalog("ClinicalAPI"));
                container.ComposeExportedValue("appConfig", new EvmeriaIMConfiguration { ClinicalAPIFolder = "ClinicalAPI" });
                new ClinicalAPIProviderFactory(container);
                Exception refused = Assert.Throws<Exception>(() => ClinicalAPIProviderFactory.Provider(new EvmeriaIMConfiguration()));
                Assert.StartsWith("ClinicalAPIProvider failed with a Composition Exception.", refused.Message);
                Assert.Contains("Clinical System Type not valid", refused.Message);
            }
            finally
            {
                cached.SetValue(null, provider);
            }
        }

        [Fact]
        public void GetFunctionsListsEveryProviderMember()
        {
            string functions = this.factory.GetFunctions();
            // Each function appears as an empty element with its name and an Available status.
            Assert.Contains("<Function Name=\"GetPatient\" Status=\"Available\" />", functions);
            Assert.Contains("<Function Name=\"GetBulkData\" Status=\"Available\" />", functions);
        }

        [Fact]
        public void ConsultationTypesComeFromThePractice()
        {
            // The returned object's ToString joins the practice's types with a comma and a space.
            Assert.Equal("Surgery, Telephone, HomeVisit", this.factory.ConsultationTypes().ToString());
        }

        [Fact]
        public void CurrentPatientIsTheOneOpenInTheClinicalSystem()
        {
            // An empty string means no patient is open; this holds only because no other test in
            // this class opens a record.
            Assert.Equal("", this.factory.GetCurrentPatientXml());
            // Opening a record through the provider directly is enough for the factory to report
            // that patient as current.
            ClinicalAPIProviderFactory.Provider(null).OpenPatientRecord("9449305552");
            Assert.Contains("<Surname>Jones</Surname>", this.factory.GetCurrentPatientXml());
            Assert.Equal("3", ((ClinicalPatient)this.factory.GetCurrentPatient()).PatientID);
        }

        [Fact]
        public void PatientRecordIsFoundByNHSNumber()
        {
            Assert.Contains("PatientID=\"2\"", this.factory.GetPatientRecordXml("4010232137"));
            ClinicalPatient patient = (ClinicalPatient)this.factory.GetPatientRecord("4010232137");
            Assert.Equal("Mary", patient.Forenames);
            Assert.Equal("A2", Assert.Single(patient.Appointment).AppointmentID);

            EvmeriaIMException unknown = Assert.Throws<EvmeriaIMException>(() => this.factory.GetPatientRecord("9876543210"));
            // The lookup failure is wrapped twice, and only the innermost message names the NHS
            // number that was not found.
            Assert.Contains("9876543210", unknown.InnerException.InnerException.Message);
        }

        [Fact]
        public void PatientSearchMatchesEveryCriterionGiven()
        {
            // Surname matching ignores case and an empty NHSNumber is not used as a criterion, so
            // both matching patients come back, 1 then 2.
            ClinicalPatientCol smiths = (ClinicalPatientCol)this.factory.PatientSearch(new PatientSearchParams { Surname = "SMITH", NHSNumber = "" });
            Assert.Equal(new[] { "1", "2" }, smiths.ClinicalPatient.Select(p => p.PatientID));
            // Adding forenames and a date of birth narrows the match to a single patient.
            ClinicalPatientCol john = (ClinicalPatientCol)this.factory.PatientSearch(new PatientSearchParams { Surname = "smith", Forenames = "john", DateOfBirth = "1956-03-14" });
            Assert.Equal("9434765919", Assert.Single(john.ClinicalPatient).NHSNumber);
            // A date of birth one day off matches no one; the trailing space keeps
            // "<ClinicalPatient " from matching the start of the collection's own element name.
            Assert.DoesNotContain("<ClinicalPatient ", this.factory.PatientSearchXml(new PatientSearchParams { Surname = "Smith", DateOfBirth = "1956-03-15" }));
        }

        [Fact]
        public void OrganisationsAreAllOrTheLoggedOnUsers()
        {
            // false asks for every organisation, true only for the logged-on user's, and the XML
            // and object forms must agree.
            Assert.Contains("Hillside Surgery", this.factory.GetOrganisationXml(false));
            Assert.DoesNotContain("Hillside Surgery", this.factory.GetOrganisationXml(true));
            ClinicalOrganisationCol all = (ClinicalOrganisationCol)this.factory.GetOrganisation(false);
            Assert.Equal(new[] { "A81001", "A81002" }, all.ClinicalOrganisation.Select(o => o.OrganisationID));
            ClinicalOrganisationCol own = (ClinicalOrganisationCol)this.factory.GetOrganisation(true);
            Assert.Equal("Riverside Medical Centre", Assert.Single(own.ClinicalOrganisation).Name);
        }

        [Fact]
        public void UsersAreThoseOfTheLoggedOnUsersOrganisation()
        {
            // Only users of the logged-on user's organisation are listed, so a user of the other
            // practice is absent.
            Assert.DoesNotContain("Hughes", this.factory.GetUsersXml());
            ClinicalUserCol users = (ClinicalUserCol)this.factory.GetUsers();
            Assert.Equal(new[] { "U1", "U2" }, users.ClinicalUser.Select(u => u.UserID));
        }

        [Fact]
        public void DemographicsAdmitAPatientAndUpdateIt()
        {
            ClinicalPatient patient = new ClinicalPatient { NHSNumber = "4505577104", Forenames = "Ruth", Surname = "Wilson", DateOfBirth = "1990-05-05", Sex = "F" };
            // An empty patient ID admits a new patient from the XML and returns the new ID.
            string patientID = this.factory.UpdatePatientDemographics("", patient.ConvertClinicalObjToXml());
            Assert.Equal("Wilson", ((ClinicalPatient)this.factory.GetPatientRecord("4505577104")).Surname);

            patient.Surname = "Wilson-Grey";
            patient.Address.PostCode = "NT3 5EE";
            // The padded ID is trimmed before use, this overload takes the object instead of XML,
            // and an update returns the same ID.
            Assert.Equal(patientID, this.factory.UpdatePatientDemographics(" " + patientID + " ", patient));
            ClinicalPatient stored = (ClinicalPatient)this.factory.GetPatientRecord("4505577104");
            Assert.Equal("Wilson-Grey", stored.Surname);
            Assert.Equal("NT3 5EE", stored.Address.PostCode);
        }

        [Fact]
        public void ClinicalEventsAreAddedToThePatient()
        {
            ClinicalPatient events = new ClinicalPatient();
            events.Clinical.Event.Add(new Event { EventID = "E10", Date = "2026-12-16" });
            // The events are added to patient 1, who is then looked up by NHS number, and the call
            // returns the ID it was given.
            Assert.Equal("1", this.factory.UpdatePatientClinicalEvents("1", events));
            Assert.Contains("<Event EventID=\"E10\">", this.factory.GetPatientRecordXml("9434765919"));
        }

        [Fact]
        public void AppointmentsAreAddedToThePatient()
        {
            ClinicalPatient appointments = new ClinicalPatient();
            appointments.Appointment.Add(new Appointment { AppointmentID = "A10", StartDate = "2027-02-01", StartTime = "10:00", UserID = "U2" });
            // The appointment is added to patient 1 in the same way and then shows up in that
            // patient's record XML.
            Assert.Equal("1", this.factory.UpdatePatientAppointments("1", appointments));
            Assert.Contains("<Appointment AppointmentID=\"A10\">", this.factory.GetPatientRecordXml("9434765919"));
        }

        [Fact]
        public void DeleteRemovesTheNamedEventsAndAppointments()
        {
            // Only IDs are filled in, since deletion names items by ID.
            ClinicalPatient items = new ClinicalPatient();
            items.Clinical.Event.Add(new Event { EventID = "E6" });
            items.Appointment.Add(new Appointment { AppointmentID = "A3" });
            Assert.Equal("3", this.factory.DeleteFromPatient("3", items, "Recorded in error"));

            ClinicalPatient stored = (ClinicalPatient)this.factory.GetPatientRecord("9449305552");
            // After E6 and A3 are deleted, E5 is the only event left and patient 3 has no
            // appointments.
            Assert.Equal("E5", Assert.Single(stored.Clinical.Event).EventID);
            Assert.Empty(stored.Appointment);
            // The reason is written, together with the patient ID, to EvmeriaIM.log in the working
            // directory.
            Assert.Contains("Deleted from patient 3: Recorded in error", File.ReadAllText("EvmeriaIM.log"));
        }

        [Fact]
        public void BulkDataIsWrittenUnderTheBatchIdentifier()
        {
            // Setting BulkDataBatchIdentifer through this manager changes the name of the file the
            // CIS factory writes, so the setting is shared between the two factories.
            EvmeriaIMProviderFactory manager = new EvmeriaIMProviderFactory(ComponentConfiguration());
            string outputDirectory = Directory.CreateTempSubdirectory().FullName;
            try
            {
                manager.BulkDataBatchIdentifer = "42";
                Assert.Equal("42", manager.BulkDataBatchIdentifer);
                Assert.True(this.factory.GetBulkData("Patients", outputDirectory));
                // The file name is the dataset name, an underscore and the batch identifier:
                // Patients and 42 give Patients_42.xml.
                ClinicalPatientCol patients = ClinicalPatientCol.Deserialize(File.ReadAllText(Path.Combine(outputDirectory, "Patients_42.xml")));
                // Superset rather than equality, because other tests may already have admitted
                // patients.
                Assert.Superset(new HashSet<string> { "1", "2", "3" }, patients.ClinicalPatient.Select(p => p.PatientID).ToHashSet());
                // A directory that does not exist makes GetBulkData return false rather than
                // throw.
                Assert.False(this.factory.GetBulkData("Patients", Path.Combine(outputDirectory, "missing")));
            }
            finally
            {
                // Restores the shared identifier to 1 so the change does not outlast this test.
                manager.BulkDataBatchIdentifer = "1";
                Directory.Delete(outputDirectory, true);
            }
        }
    }
}
