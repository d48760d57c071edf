/*
 * Gives COM clients one object that loads the component's own settings, builds a logging
 * configuration from them, and then hands every patient, organisation, user and export request to
 * a single EvmeriaIMProviderFactory. Both constructors run the same two stages. First a
 * EvmeriaIMConfiguration is obtained and copied field by field into an ILoggingConfig. Then the
 * provider factory is created from that same configuration. Each stage has its own try block, so a
 * failure is rethrown as a EvmeriaIMException whose message names the stage and whose inner
 * exception holds the cause. After construction, every public method is a one-line forward to
 * ImProvider, with no checks, logging or conversion of its own.
 */
namespace Evmeria.IM.CIS
{
    using System;
    using System.Configuration;
    using System.Runtime.InteropServices;

    using Evmeria.IM.Interfaces;
    using Evmeria.IM.Manager;
    using Evmeria.Orpheus.Service.Logging;

    /// <summary>
    /// The evmeriaCis provider factory.
    /// </summary>
    [ComVisible(true)]
    public class EvmeriaCISProviderFactory : IEvmeriaIMProviderFactory
    {
        /// <summary>
        /// The _im provider.
        /// </summary>
        private EvmeriaIMProviderFactory ImProvider;
        
        /// <summary>
        /// The _im config.
        /// </summary>
        private EvmeriaIMConfiguration imConfig;

        /// <summary>
        /// The _log config.
        /// </summary>
        private ILoggingConfig logConfig;

        /// <summary>
        /// Source label passed with every log entry. Both constructors set it to the namespace and
        /// class name before their first LogWriter.Log call, so no entry is written with the
        /// initial value.
        /// </summary>
        private string src = "";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EvmeriaCISProviderFactory"/> class.
        /// </summary>
        /// <exception cref="EvmeriaIMException">
        /// Thrown when the configuration or the provider factory cannot be set up.
        /// </exception>
        public EvmeriaCISProviderFactory()
        {
            // Logging Setup
            try
            {
                // Passing this assembly's own file path makes OpenExeConfiguration open the
                // .config file that sits beside the assembly. The settings therefore come from the
                // component's own file, not from the configuration of whatever process has loaded
                // it through COM.
                Configuration config = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location);
                // The parsed configuration is kept in imConfig because it is needed twice: for the
                // logging settings below and again to build the provider factory.
                this.imConfig = new EvmeriaIMConfiguration(config);

                // LoggingConfig is filled property by property from imConfig. The remote logging
                // address comes from RemoteLoggingUrl and the database name from NatCode, so
                // renaming either configuration property means changing this mapping in both
                // constructors.
                this.logConfig = new LoggingConfig();
                this.logConfig.EnableFileLogging = this.imConfig.EnableFileLogging;
                this.logConfig.LogFile = this.imConfig.LogFile;
                this.logConfig.EnableEventLogging = this.imConfig.EnableEventLogging;
                this.logConfig.EventLogName = this.imConfig.EventLogName;
                this.logConfig.EnableRemoteLogging = this.imConfig.EnableRemoteLogging;
                this.logConfig.WebServiceEndpointUrl = this.imConfig.RemoteLoggingUrl;
                this.logConfig.ApplicationCode = this.imConfig.ApplicationCode;
                this.logConfig.DatabaseName = this.imConfig.NatCode;

                // GetType() gives the runtime type, so for this class the label is
                // "Evmeria.IM.CIS.EvmeriaCISProviderFactory", while a derived class would log
                // under its own namespace and name.
                src = string.Format("{0}.{1}", GetType().Namespace, GetType().Name);

                // This first log call sits inside the configuration try block, so if writing the
                // entry throws, the caller sees it reported as a configuration load failure.
                LogWriter.Log("Entered CISProviderFactory - Setup Config", src, EventLogEntryType.Warning, this.logConfig);
            }
            catch (Exception ex)
            {
                // Any exception in this stage, whether from opening the file, parsing the
                // configuration or logging, is wrapped with the original kept as the inner
                // exception. The provider stage below is then never reached.
                throw new EvmeriaIMException("Failed to load EvmeriaIMConfiguration.", ex);
            }

            // EvmeriaImProvider
            try
            {
                // From here on logConfig is fully set, so progress in the second stage can be
                // logged before and after the provider is built.
                LogWriter.Log("Entered CISProviderFactory - About to setup EvmeriaIMProviderFactory", src, EventLogEntryType.Warning, this.logConfig);

                // The provider factory receives the same configuration object used for logging, so
                // both read one set of settings. If its constructor throws, ImProvider stays
                // unassigned, but no half-built instance reaches the caller because the exception
                // is rethrown below.
                this.ImProvider = new EvmeriaIMProviderFactory(this.imConfig);

                LogWriter.Log("Entered CISProviderFactory - Setup EvmeriaIMProviderFactory successfully", src, EventLogEntryType.Warning, this.logConfig);
            }
            catch (Exception ex)
            {
                // Wrapped separately from the first stage so the message tells the two failures
                // apart; the inner exception carries the provider's own error.
                throw new EvmeriaIMException("Failed to initialise EvmeriaIMProviderFactory.", ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvmeriaCISProviderFactory"/> class.
        /// </summary>
        /// <param name="config">
        /// The config.
        /// </param>
        /// <exception cref="EvmeriaIMException">
        /// Thrown when the configuration or the provider factory cannot be set up.
        /// </exception>
        public EvmeriaCISProviderFactory(EvmeriaIMConfiguration config)
        {
            // Logging Setup
            try
            {
                // The supplied configuration is used as it is, and no file is read. If config is
                // null, the first property read below throws a NullReferenceException, which the
                // catch turns into the same "Failed to load" EvmeriaIMException.
                this.imConfig = config;

                this.logConfig = new LoggingConfig();
                this.logConfig.EnableFileLogging = this.imConfig.EnableFileLogging;
                this.logConfig.LogFile = this.imConfig.LogFile;
                this.logConfig.EnableEventLogging = this.imConfig.EnableEventLogging;
                this.logConfig.EventLogName = this.imConfig.EventLogName;
                this.logConfig.EnableRemoteLogging = this.imConfig.EnableRemoteLogging;
                this.logConfig.WebServiceEndpointUrl = this.imConfig.RemoteLoggingUrl;
                this.logConfig.ApplicationCode = this.imConfig.ApplicationCode;
                this.logConfig.DatabaseName = this.imConfig.NatCode;

                // Same label as in the parameterless constructor. This stage mirrors that
                // constructor line for line, so any change to the logging mapping must be made in
                // both places.
                src = string.Format("{0}.{1}", GetType().Namespace, GetType().Name);

                LogWriter.Log("Entered CISProviderFactory - Setup Config", src, EventLogEntryType.Warning, this.logConfig);

            }
            catch (Exception ex)
            {
                throw new EvmeriaIMException("Failed to load EvmeriaIMConfiguration.", ex);
            }

            // EvmeriaImProvider
            try
            {
                LogWriter.Log("Entered CISProviderFactory - About to setup EvmeriaIMProviderFactory", src, EventLogEntryType.Warning, this.logConfig);

                // Built from the caller's configuration object, the same one the logging settings
                // were copied from above.
                this.ImProvider = new EvmeriaIMProviderFactory(this.imConfig);

               LogWriter.Log("Entered CISProviderFactory - Setup EvmeriaIMProviderFactory successfully", src, EventLogEntryType.Warning, this.logConfig);
            }
            catch (Exception ex)
            {
                throw new EvmeriaIMException("Failed to initialise EvmeriaIMProviderFactory.", ex);
            }
        }

        /// <summary>
        /// Gets the type(s) of consultation usable in the calling application.
        /// </summary>
        /// <returns>
        /// A .NET enum instance.
        /// </returns>
        public Enum ConsultationTypes()
        {
            // The return type is the base System.Enum, so callers must cast or inspect the value
            // to learn which enum the provider returned.
            return this.ImProvider.GetConsultationTypes();
        }

        /// <summary>
        /// Retrieves an XML-based string containing the available
        /// Evmeria IM functions statuses
        /// </summary>
        /// <returns>
        /// The functions.
        /// </returns>
        public string GetFunctions()
        {
            // Like every method below, this forwards directly to ImProvider. Results and
            // exceptions reach the caller unchanged, and nothing is logged here.
            return this.ImProvider.GetFunctions();
        }

        /// <summary>
        /// Does a bulk get of all patient records.
        /// </summary>
        /// <param name="reportName">
        /// Report name
        /// </param>
        /// <param name="outputDirectory">
        /// Path (created by the caller) to output the results files
        /// </param>
        /// <returns>
        /// True for success, False for failure
        /// </returns>
        public bool GetBulkData(string reportName, string outputDirectory)
        {
            // Both strings are handed on with no check in this class, and the bool result is
            // whatever the provider reports.
            return this.ImProvider.GetBulkData(reportName, outputDirectory);
        }

        /// <summary>
        /// Returns the XML string representation of the currently loaded patient.
        /// Returns an empty XML string where not patient is currently loaded.
        /// </summary>
        /// <returns>
        /// The current patient xml.
        /// </returns>
        public string GetCurrentPatientXml()
        {
            // Each Xml method has an object-returning twin. This class calls the provider's
            // matching method for each and never builds one result from the other.
            return this.ImProvider.GetCurrentPatientXml();
        }

        /// <summary>
        /// Returns an EvmeriaIMPatient instance for the currently loaded patient,
        /// or null where no patient is currently loaded.
        /// </summary>
        /// <returns>
        /// The <see cref="IClinicalPatient"/>.
        /// </returns>
        public IClinicalPatient GetCurrentPatient()
        {
            return this.ImProvider.GetCurrentPatient();
        }

        /// <summary>
        /// Retrieves the record of the patient with the given NHS Number
        /// as an XML string
        /// </summary>
        /// <param name="nhsNumber">
        /// NHS number of the patient
        /// </param>
        /// <returns>
        /// The patient record xml.
        /// </returns>
        public string GetPatientRecordXml(string nhsNumber)
        {
            // The number is passed through with no format or null check in this class.
            return this.ImProvider.GetPatientRecordXml(nhsNumber);
        }

        /// <summary>
        /// Retrieves the record of the patient with the given NHS Number
        /// </summary>
        /// <param name="nhsNumber">
        /// NHS number of the patient
        /// </param>
        /// <returns>
        /// The <see cref="IClinicalPatient"/>.
        /// </returns>
        public IClinicalPatient GetPatientRecord(string nhsNumber)
        {
            return this.ImProvider.GetPatientRecord(nhsNumber);
        }

        /// <summary>
        /// Performs a patient search on the supplied criteria
        /// and returns the result as an XML string
        /// </summary>
        /// <param name="criteria">
        /// Patient search criteria
        /// </param>
        /// <returns>
        /// The patient search xml.
        /// </returns>
        public string PatientSearchXml(IPatientSearchParams criteria)
        {
            // The criteria object is forwarded by reference, with no copy or check made here.
            return this.ImProvider.PatientSearchXml(criteria);
        }

        /// <summary>
        /// Performs a patient search on the supplied criteria
        /// </summary>
        /// <param name="criteria">
        /// Patient search criteria
        /// </param>
        /// <returns>
        /// The <see cref="IClinicalPatientCol"/>.
        /// </returns>
        public IClinicalPatientCol PatientSearch(IPatientSearchParams criteria)
        {
            return this.ImProvider.PatientSearch(criteria);
        }

        /// <summary>
        /// Returns an XML string representation of the clinical organisation
        /// data.
        /// </summary>
        /// <param name="loggedOnUserOnly">
        /// If true then only that organisation to which
        /// the current user belongs is returned.
        /// </param>
        /// <returns>
        /// The organisation xml.
        /// </returns>
        public string GetOrganisationXml(bool loggedOnUserOnly)
        {
            // The flag is passed straight through; this class does not look up which user is
            // logged on.
            return this.ImProvider.GetOrganisationXml(loggedOnUserOnly);
        }

        /// <summary>
        /// returns a clinical organisation collection
        /// </summary>
        /// <param name="loggedOnUserOnly">
        ///if true then only that organisation to which
        /// the current user belongs is returned
        /// </param>
        /// <returns>
        /// The <see cref="IClinicalOrganisationCol"/>.
        /// </returns>
        public IClinicalOrganisationCol GetOrganisation(bool loggedOnUserOnly)
        {
            return this.ImProvider.GetOrganisation(loggedOnUserOnly);
        }

        /// <summary>
        /// Returns an XML string representation of the issuers in the current
        /// organisation.
        /// </summary>
        /// <returns>
        /// The users xml.
        /// </returns>
        public string GetUsersXml()
        {
          // Uses the same ImProvider field as the other methods, reached without the this
          // qualifier.
          return ImProvider.GetUsersXml();  
        }

        /// <summary>
        /// Gets the users.
        /// </summary>
        /// <returns>
        /// The <see cref="IClinicalUserCol"/>.
        /// </returns>
        public IClinicalUserCol GetUsers()
        {
            return ImProvider.GetUsers();
        }

        /// <summary>
        /// Updates the demographics for the patient in EvmeRiaCIS
        /// If the patientIdentifier is null or "" then admit the patient
        /// in EvmeriaCIS
        /// </summary>
        /// <param name="patientIdentifer">
        /// The patient Identifer.
        /// </param>
        /// <param name="patientXml">
        /// The patient Xml.
        /// </param>
        /// <returns>
        /// The update patient demographics.
        /// </returns>
        public string UpdatePatientDemographics(string patientIdentifer, string patientXml)
        {
            // Two overloads share this name, and C# picks one from the static type of the second
            // argument: a string selects this XML form, and an IClinicalPatientDemographics
            // selects the other. A call with a literal null as the second argument matches both
            // and does not compile without a cast.
            return this.ImProvider.UpdatePatientDemographics(patientIdentifer, patientXml);
        }

        /// <summary>
        /// Updates the demographics for the patient in EvmeRiaCIS
        /// If the patientIdentifier is null or "" then admit the patient
        /// in EvmeriaCIS
        /// </summary>
        /// <param name="patientIdentifer">
        /// The patient Identifer.
        /// </param>
        /// <param name="patient">
        /// The patient.
        /// </param>
        /// <returns>
        /// The update patient demographics.
        /// </returns>
        public string UpdatePatientDemographics(string patientIdentifer, IClinicalPatientDemographics patient)
        {
            // The identifier is passed on unchanged, including when it is null or empty; this
            // class does no admission logic of its own.
            return this.ImProvider.UpdatePatientDemographics(patientIdentifer, patient);
        }

        /// <summary>
        ///  Updates the clinical events for the patient in EvmeriaCIS
        ///  If the patientIdentifier is null or "" then admit the patient in EvmeriaCIS
        /// </summary>
        /// <param name="patientIdentifer">
        /// The patient Identifer.
        /// </param>
        /// <param name="patient">
        /// The patient.
        /// </param>
        /// <returns>
        /// The update patient clinical events.
        /// </returns>
        public string UpdatePatientClinicalEvents(string patientIdentifer, IClinicalPatientClinicalEvents patient)
        {
            // Same shape as the demographics update: the identifier and patient object go through
            // untouched, and the provider's string result is returned as it is.
            return this.ImProvider.UpdatePatientClinicalEvents(patientIdentifer, patient);
        }

        /// <summary>
        /// Updates the Appointments for the pateinet in EvmeriaCIS
        /// if patientIdentifier is null or "" then admit the patient in EvmeriaCIS  
        /// </summary>
        /// <param name="patientIdentifer">
        /// The patient Identifer.
        /// </param>
        /// <param name="patient">
        /// The patient.
        /// </param>
        /// <returns>
        /// The update patient appointments.
        /// </returns>
        public string UpdatePatientAppointments(string patientIdentifer, IClinicalPatientAppointments patient)
        {
            // Forwards the appointments object alongside the identifier; the returned string comes
            // straight from the provider.
            return this.ImProvider.UpdatePatientAppointments(patientIdentifer, patient);
        }

        /// <summary>
        /// The delete from patient.
        /// </summary>
        /// <param name="patientIdentifer">
        /// The patient identifer.
        /// </param>
        /// <param name="patient">
        /// The patient.
        /// </param>
        /// <param name="reasonForDeletion">
        /// The reason for deletion.
        /// </param>
        /// <returns>
        /// The delete from patient.
        /// </returns>
        public string DeleteFromPatient(string patientIdentifer, IClinicalPatient patient, string reasonForDeletion)
        {
            // Identifier, patient object and reason are all forwarded together. This class neither
            // checks that the identifier and the patient refer to the same record nor requires a
            // non-empty reason.
            return this.ImProvider.DeleteFromPatient(patientIdentifer, patient, reasonForDeletion);
        }
    }
}
