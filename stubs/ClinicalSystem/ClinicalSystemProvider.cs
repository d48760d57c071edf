/*
 * Stand-in for a clinical system and its connector, which can't be had here. It is the plug-in
 * that MEF finds in the ClinicalAPI folder: it checks its settings as the base class says, loads
 * one practice from Practice.xml in that folder and answers every request from that data. Changes
 * stay in memory for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Evmeria.Business.Framework.Wpf.Services;
using Evmeria.IM;
using Evmeria.IM.BusinessObjects;
using Evmeria.IM.ClinicalAPI;
using Evmeria.IM.ClinicalAPI.DataMappings;
using Evmeria.IM.Interfaces;

namespace ClinicalSystem
{
    [Export(typeof(IClinicalAPIProvider))]
    public class ClinicalSystemProvider : ClinicalAPIProviderBase, IClinicalAPIProvider
    {
        private readonly ILoggingService logger;
        private readonly Practice practice;
        private ClinicalPatient currentPatient;

        [ImportingConstructor]
        public ClinicalSystemProvider([Import("appConfig")] EvmeriaIMConfiguration appConfig, [Import("logger")] ILoggingService logger)
        {
            this.ConfigureSystem(appConfig);
            this.logger = logger;
            this.practice = new Practice().ConvertXmlToClinicalObj(File.ReadAllText(Path.Combine(this.clinicalAPIFolderPath, "Practice.xml")));
        }

        private List<ClinicalPatient> Patients
        {
            get { return this.practice.ClinicalPatientCol.ClinicalPatient; }
        }

        private ClinicalUser LoggedOnUser
        {
            get { return this.practice.ClinicalUserCol.ClinicalUser.First(u => u.UserID == this.practice.LoggedOnUserID); }
        }

        public string GetNatCode()
        {
            return this.practice.NatCode;
        }

        public Enum GetConsultationTypes()
        {
            return this.practice.ConsultationTypes;
        }

        public string GetFunctions()
        {
            return new XElement("Functions", typeof(IClinicalAPIProvider).GetMethods().Select(m => m.Name).Distinct()
                .Select(name => new XElement("Function", new XAttribute("Name", name), new XAttribute("Status", "Available")))).ToString();
        }

        public string GetOrganisations(bool loggedOnUserOnly)
        {
            string organisationID = this.LoggedOnUser.OrganisationID;
            ClinicalOrganisationCol organisations = new ClinicalOrganisationCol();
            organisations.ClinicalOrganisation = this.practice.ClinicalOrganisationCol.ClinicalOrganisation
                .Where(o => !loggedOnUserOnly || o.OrganisationID == organisationID).ToList();
            return organisations.ConvertClinicalObjToXml();
        }

        public string GetUsers()
        {
            string organisationID = this.LoggedOnUser.OrganisationID;
            ClinicalUserCol users = new ClinicalUserCol();
            users.ClinicalUser = this.practice.ClinicalUserCol.ClinicalUser.Where(u => u.OrganisationID == organisationID).ToList();
            return users.ConvertClinicalObjToXml();
        }

        public string GetCurrentUser()
        {
            return this.LoggedOnUser.ConvertClinicalObjToXml();
        }

        public void OpenPatientRecord(string nhsNumber)
        {
            this.currentPatient = this.FindPatient(nhsNumber);
        }

        public string GetPatientCurrent()
        {
            return this.currentPatient == null ? "" : this.currentPatient.ConvertClinicalObjToXml();
        }

        public string GetPatient(string nhsNo)
        {
            return this.FindPatient(nhsNo).ConvertClinicalObjToXml();
        }

        public string PatientSearch(IPatientSearchParams criteria)
        {
            ClinicalPatientCol found = new ClinicalPatientCol();
            found.ClinicalPatient = this.Patients.Where(p => Matches(criteria.NHSNumber, p.NHSNumber, StringComparison.Ordinal)
                && Matches(criteria.DateOfBirth, p.DateOfBirth, StringComparison.Ordinal)
                && Matches(criteria.Surname, p.Surname, StringComparison.OrdinalIgnoreCase)
                && Matches(criteria.Forenames, p.Forenames, StringComparison.OrdinalIgnoreCase)).ToList();
            return found.ConvertClinicalObjToXml();
        }

        public string UpdatePatientDemographics(string patientIdentifer, string patientDemographicXml)
        {
            return this.UpdatePatientDemographics(patientIdentifer, new ClinicalPatient().ConvertXmlToClinicalObj(patientDemographicXml));
        }

        public string UpdatePatientDemographics(string patientIdentifer, IClinicalPatientDemographics patient)
        {
            ClinicalPatient given = (ClinicalPatient)patient;
            ClinicalPatient stored = this.StoredPatient(patientIdentifer, given);
            CopyDemographics(given, stored);
            return stored.PatientID;
        }

        public string UpdatePatientClinicalEvents(string patientIdentifer, IClinicalPatientClinicalEvents patient)
        {
            ClinicalPatient given = (ClinicalPatient)patient;
            ClinicalPatient stored = this.StoredPatient(patientIdentifer, given);
            stored.Clinical.Event.AddRange(given.Clinical.Event);
            return stored.PatientID;
        }

        public string UpdatePatientAppointments(string patientIdentifer, IClinicalPatientAppointments patient)
        {
            ClinicalPatient given = (ClinicalPatient)patient;
            ClinicalPatient stored = this.StoredPatient(patientIdentifer, given);
            stored.Appointment.AddRange(given.Appointment);
            return stored.PatientID;
        }

        public string DeleteFromPatient(string patientIdentifer, IClinicalPatient itemsToDelete, string reasonForDeletion)
        {
            ClinicalPatient given = (ClinicalPatient)itemsToDelete;
            ClinicalPatient stored = this.PatientWithIdentifier(patientIdentifer);
            stored.Clinical.Event.RemoveAll(e => given.Clinical.Event.Any(g => g.EventID == e.EventID));
            stored.Appointment.RemoveAll(a => given.Appointment.Any(g => g.AppointmentID == a.AppointmentID));
            this.logger.LogInfo(this, "Deleted from patient {0}: {1}", stored.PatientID, reasonForDeletion);
            return stored.PatientID;
        }

        public bool GetBulkData(string reportName, string outputDirectory, string batchIdentifer)
        {
            if (!Directory.Exists(outputDirectory))
            {
                return false;
            }
            File.WriteAllText(Path.Combine(outputDirectory, string.Format("{0}_{1}.xml", reportName, batchIdentifer)), this.practice.ClinicalPatientCol.ConvertClinicalObjToXml());
            return true;
        }

        private static bool Matches(string criterion, string value, StringComparison comparison)
        {
            return string.IsNullOrEmpty(criterion) || string.Equals(criterion, value, comparison);
        }

        private ClinicalPatient FindPatient(string nhsNumber)
        {
            ClinicalPatient patient = this.Patients.FirstOrDefault(p => p.NHSNumber == nhsNumber);
            if (patient == null)
            {
                throw new KeyNotFoundException(string.Format("No patient has the NHS number '{0}'.", nhsNumber));
            }
            return patient;
        }

        /// <summary>
        /// The patient with that PatientID; an empty identifier admits the given patient under the
        /// next free PatientID.
        /// </summary>
        private ClinicalPatient StoredPatient(string patientIdentifer, ClinicalPatient given)
        {
            if (!string.IsNullOrEmpty(patientIdentifer))
            {
                return this.PatientWithIdentifier(patientIdentifer);
            }
            ClinicalPatient admitted = new ClinicalPatient();
            admitted.PatientID = (this.Patients.Select(p => int.Parse(p.PatientID)).DefaultIfEmpty(0).Max() + 1).ToString();
            CopyDemographics(given, admitted);
            this.Patients.Add(admitted);
            return admitted;
        }

        private ClinicalPatient PatientWithIdentifier(string patientIdentifer)
        {
            ClinicalPatient stored = this.Patients.FirstOrDefault(p => p.PatientID == patientIdentifer);
            if (stored == null)
            {
                throw new KeyNotFoundException(string.Format("No patient has the identifier '{0}'.", patientIdentifer));
            }
            return stored;
        }

        private static void CopyDemographics(ClinicalPatient from, ClinicalPatient to)
        {
            to.NHSNumber = from.NHSNumber;
            to.Forenames = from.Forenames;
            to.Surname = from.Surname;
            to.DateOfBirth = from.DateOfBirth;
            to.Sex = from.Sex;
            to.Address = from.Address;
        }
    }
}
