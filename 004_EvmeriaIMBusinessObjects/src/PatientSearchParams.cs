namespace Evmeria.IM.BusinessObjects
{
    using Evmeria.IM.Interfaces;

    /// <summary>
    /// The criteria a caller hands to PatientSearch and PatientSearchXml; an empty criterion is
    /// ignored.
    /// </summary>
    public class PatientSearchParams : IPatientSearchParams
    {
        #region Properties

        public string NHSNumber { get; set; }

        public string Surname { get; set; }

        public string Forenames { get; set; }

        public string DateOfBirth { get; set; }

        #endregion // Properties
    }
}
