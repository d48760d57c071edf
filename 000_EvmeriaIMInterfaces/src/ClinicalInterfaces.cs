/*
 * Contracts of the business objects that cross the COM boundary. The objects themselves live in
 * Evmeria.IM.BusinessObjects; only the search criteria are read through their contract.
 */
namespace Evmeria.IM.Interfaces
{
    public interface IClinicalPatient
    {
    }

    public interface IClinicalPatientCol
    {
    }

    public interface IClinicalPatientDemographics
    {
    }

    public interface IClinicalPatientClinicalEvents
    {
    }

    public interface IClinicalPatientAppointments
    {
    }

    public interface IClinicalOrganisation
    {
    }

    public interface IClinicalOrganisationCol
    {
    }

    public interface IClinicalUserCol
    {
    }

    public interface IClinicalCode
    {
    }

    /// <summary>
    /// The criteria a patient search matches on; an empty criterion is ignored.
    /// </summary>
    public interface IPatientSearchParams
    {
        string NHSNumber { get; set; }
        string Surname { get; set; }
        string Forenames { get; set; }
        string DateOfBirth { get; set; }
    }
}
