/*
 * Exercises the clinical API layer on its own: how ClinicalAPIProviderBase checks the settings of
 * each clinical system type, the XML round trip of a patient, an XSLT transform, filling a MEF
 * import, and NHS number validation. The assembly-level attribute below turns off parallel runs
 * for every test class in this assembly, which matters because the factory tests share a
 * process-wide cached provider and one of them clears it for a while.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Xml;
using Evmeria.IM;
using Evmeria.IM.BusinessObjects;
using Evmeria.IM.ClinicalAPI;
using Evmeria.IM.ClinicalAPI.DataMappings;
using Evmeria.IM.ClinicalAPI.Transform;
using Evmeria.IM.Interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evmeria.IM.Tests
{
    public class ClinicalAPITests
    {
        /// <summary>
        /// Settings for system type 1 in the form ConfigureForClinicalSystem takes: the product id
        /// key is lowercase and no SystemId is present, because that method writes SystemId into
        /// the dictionary itself.
        /// </summary>
        private static Dictionary<string, string> EmisSettings()
        {
            return new Dictionary<string, string> { { "productid", "P1" }, { "ServerIPAddress", "127.0.0.1" }, { "UCI", "U" }, { "VOL", "V" }, { "ClinicalAPIFolder", "ClinicalAPI" } };
        }

        [Fact]
        public void ConfigureSystemChecksTheSettingsOfEachSystemType()
        {
            ClinicalAPIProviderBase provider = new ClinicalAPIProviderBase();
            Dictionary<string, string> emis = EmisSettings();
            provider.ConfigureForClinicalSystem((int)EvmeriaIMEnums.ClinicalSystemTypes.Emis, emis);
            Assert.Equal("1", emis["SystemId"]);
            Assert.Equal("P1", provider.supplierProductId);
            // The same dictionary, which now already holds SystemId, is passed a second time, and
            // this call must not throw.
            provider.ConfigureForClinicalSystem((int)EvmeriaIMEnums.ClinicalSystemTypes.Emis, emis);

            // With only SystemId 1 and ProductId, all four other keys system 1 needs are missing,
            // and the message names every one of them after "1- ".
            KeyNotFoundException missing = Assert.Throws<KeyNotFoundException>(() => provider.ConfigureSystem(new Dictionary<string, string> { { "SystemId", "1" }, { "ProductId", "P1" } }));
            Assert.All(new[] { "ClinicalAPIFolder", "ServerIPAddress", "UCI", "VOL" }, name => Assert.Contains("1- " + name, missing.Message));

            Dictionary<string, string> inps = new Dictionary<string, string> { { "SystemId", "4" }, { "ProductId", "P1" }, { "ServerIPAddress", "127.0.0.1" }, { "Port", "abc" }, { "ClinicalAPIFolder", "ClinicalAPI" } };
            missing = Assert.Throws<KeyNotFoundException>(() => provider.ConfigureSystem(inps));
            // For system 4 the Port key is present, but "abc" is not a number; this still raises
            // KeyNotFoundException, and Port being the only entry after "try again." and a blank
            // line shows it is the sole problem.
            Assert.EndsWith("try again." + Environment.NewLine + Environment.NewLine + "1- Port", missing.Message);

            // Assert.Throws matches the exact type, so an empty dictionary must raise a plain
            // Exception, not a KeyNotFoundException.
            Exception unknown = Assert.Throws<Exception>(() => provider.ConfigureSystem(new Dictionary<string, string>()));
            Assert.Equal("Clinical System Type not valid", unknown.Message);
        }

        [Fact]
        public void Misys28PassesBothFormsAndTheConfigurationFormNamesItsProperties()
        {
            ClinicalAPIProviderBase provider = new ClinicalAPIProviderBase();
            // System type 5 needs nothing beyond SystemId, ProductId and the folder, in both the
            // dictionary and the EvmeriaIMConfiguration form.
            provider.ConfigureSystem(new Dictionary<string, string> { { "SystemId", "5" }, { "ProductId", "P1" }, { "ClinicalAPIFolder", "ClinicalAPI" } });
            EvmeriaIMConfiguration config = new EvmeriaIMConfiguration { SystemId = 5, ProductId = "P1", ClinicalAPIFolder = "ClinicalAPI" };
            provider.ConfigureSystem(config);
            Assert.Equal(5, provider.systemType);

            config.SystemId = (int)EvmeriaIMEnums.ClinicalSystemTypes.Emis;
            // The configuration form names missing values by its property names, such as
            // IPAddress, where the dictionary form used keys such as ServerIPAddress.
            KeyNotFoundException missing = Assert.Throws<KeyNotFoundException>(() => provider.ConfigureSystem(config));
            Assert.Contains("1- IPAddress", missing.Message);
            Assert.Contains("1- EmisVol", missing.Message);
        }

        [Fact]
        public void XMLHelperTurnsAPatientIntoXmlAndBack()
        {
            ClinicalPatient patient = new ClinicalPatient { PatientID = "7", NHSNumber = "9434765919", Surname = "Smith" };
            Event consultation = new Event { EventID = "E9", Date = "2025-01-14" };
            // A new Event already has a ClinicalCode and a Code, so the value can be set directly.
            consultation.ClinicalCode.Code.Value = "59621000";
            patient.Clinical.Event.Add(consultation);
            patient.Appointment.Add(new Appointment { AppointmentID = "A9", StartDate = "2027-01-11", UserID = "U1" });

            string xml = patient.ConvertClinicalObjToXml();
            Assert.Contains("<ClinicalPatient", xml);
            Assert.Contains("PatientID=\"7\"", xml);

            ClinicalPatient copy = new ClinicalPatient().ConvertXmlToClinicalObj(xml);
            Assert.Equal("Smith", copy.Surname);
            Assert.Equal("59621000", Assert.Single(copy.Clinical.Event).ClinicalCode.Code.Value);
            Assert.Equal("U1", Assert.Single(copy.Appointment).UserID);
            // A document carrying a DOCTYPE, even an empty one, is refused, and the error surfaces
            // as InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new ClinicalPatient().ConvertXmlToClinicalObj("<!DOCTYPE x []><ClinicalPatient />"));
        }

        [Fact]
        public void XmlTransformAppliesAStylesheet()
        {
            string xslt = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template match=\"/\"><Name><xsl:value-of select=\"ClinicalUser/Surname\" /></Name></xsl:template></xsl:stylesheet>";
            XmlTransform transform = new XmlTransform();
            // The result is just the output element, with no XML declaration, and a null third
            // argument is accepted.
            Assert.Equal("<Name>Patel</Name>", transform.Execute(xslt, "<ClinicalUser><Surname>Patel</Surname></ClinicalUser>", null));
            Assert.Throws<XmlException>(() => transform.Execute(xslt, "<ClinicalUser>", null));
        }

        [Fact]
        public void RecomposableTakesItsValueFromTheContainer()
        {
            CompositionContainer container = new CompositionContainer();
            container.ComposeExportedValue<IPatientSearchParams>(new PatientSearchParams { Surname = "Jones" });
            Recomposable<IPatientSearchParams> part = new Recomposable<IPatientSearchParams>();
            // ComposeParts fills the part's import from the value exported under the
            // IPatientSearchParams contract.
            container.ComposeParts(part);
            Assert.Equal("Jones", part.Value.Surname);
        }

        [Fact]
        public void NHSNumberValidatorChecksTenDigitsAndTheCheckDigit()
        {
            NHSNumberValidator validator = new NHSNumberValidator();
            // Spaces between the digit groups are accepted.
            Assert.True(validator.Validate("943 476 5919"));
            Assert.True(validator.Validate("9434765919"));
            // This differs from the valid number only in its last digit, so the check digit alone
            // rejects it.
            Assert.False(validator.Validate("9434765918"));
            Assert.False(validator.Validate("943476591"));
            Assert.False(validator.Validate("aaaaaaaaaa"));
            // Null returns false rather than throwing.
            Assert.False(validator.Validate(null));
        }
    }
}
