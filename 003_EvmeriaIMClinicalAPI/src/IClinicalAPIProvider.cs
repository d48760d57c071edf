/*
 * Contract that every supplier-specific connector implements. ClinicalAPIProviderFactory returns
 * it, so callers reach any clinical system through these members alone. Most members return
 * strings, demographics updates accept either a string or a typed object, and GetBulkData reports
 * its outcome as a bool.
 */
using Evmeria.IM.Interfaces;

namespace Evmeria.IM.ClinicalAPI
{
    /// <summary>
    /// The supplier specific Provider implements this interface
    /// </summary>
    public interface IClinicalAPIProvider
    {
        void         OpenPatientRecord(string nhsNumber);
        string       GetPatient(string nhsNo);
        string       GetPatientCurrent();
        string       PatientSearch(IPatientSearchParams criteria);
        string		 GetOrganisations(bool loggedOnUserOnly);
        string		 GetCurrentUser();
        string       GetUsers();
        string       GetFunctions();
        string       UpdatePatientDemographics(string patientIdentifer, string patientDemographicXml);
        string       UpdatePatientDemographics(string patientIdentifer,IClinicalPatientDemographics patient);
        string       UpdatePatientClinicalEvents(string patientIdentifer, IClinicalPatientClinicalEvents patient);
        string       UpdatePatientAppointments(string patientIdentifer, IClinicalPatientAppointments patient);
        string       DeleteFromPatient(string patientIdentifer, IClinicalPatient itemsToDelete, string reasonForDeletion);
        string       GetNatCode();
        bool         GetBulkData(string reportName, string outputDirectory, string batchIdentifer);
        /// <summary>
        /// Returns System.Enum, so each implementation chooses the concrete enum type.
        /// </summary>
        System.Enum  GetConsultationTypes();
    }
}
