/*
 * Sets out what a caller can ask of the clinical system: its functions, a bulk export, reads of
 * patients, organisations and users, a patient search, and updates and deletions on a patient.
 * Five reads come in pairs, one answering with XML text and one with an object seen through a
 * contract in ClinicalInterfaces.
 */
namespace Evmeria.IM.Interfaces
{
    /// <summary>
    /// The requests that the Manager serves and the COM-visible CIS factory forwards.
    /// </summary>
    public interface IEvmeriaIMProviderFactory
    {
        string GetFunctions();
        bool GetBulkData(string reportName, string outputDirectory);
        string GetCurrentPatientXml();
        IClinicalPatient GetCurrentPatient();
        string GetPatientRecordXml(string nhsNumber);
        IClinicalPatient GetPatientRecord(string nhsNumber);
        string PatientSearchXml(IPatientSearchParams criteria);
        IClinicalPatientCol PatientSearch(IPatientSearchParams criteria);
        string GetOrganisationXml(bool loggedOnUserOnly);
        IClinicalOrganisationCol GetOrganisation(bool loggedOnUserOnly);
        string GetUsersXml();
        IClinicalUserCol GetUsers();
        string UpdatePatientDemographics(string patientIdentifer, string patientXml);
        string UpdatePatientDemographics(string patientIdentifer, IClinicalPatientDemographics patient);
        /// <summary>
        /// Each update takes only the contract for the part it changes. ClinicalPatient implements
        /// all of these contracts, so one object can serve every update.
        /// </summary>
        string UpdatePatientClinicalEvents(string patientIdentifer, IClinicalPatientClinicalEvents patient);
        string UpdatePatientAppointments(string patientIdentifer, IClinicalPatientAppointments patient);
        string DeleteFromPatient(string patientIdentifer, IClinicalPatient patient, string reasonForDeletion);
    }
}
