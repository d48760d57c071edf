/*
 * Builds a plug-in host at construction time and then serves each request by passing it to a
 * clinical-system provider. The constructor loads the assemblies listed in ModuleAssemblies plus
 * every assembly in the ClinicalAPI folder into one composition container. It resolves the logging
 * service, initialises and runs every module controller, and fills in the NatCode if it is blank.
 * Each request method gets a provider from ClinicalAPIProviderFactory using the shared
 * configuration, logs the request and its outcome, and wraps any failure in EvmeriaIMException.
 * The typed patient, organisation and user methods call their Xml counterparts and deserialize the
 * returned string.
 */
using System;
using System.IO;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Collections.Generic;
using System.Waf.Applications;
using Evmeria.Business.Framework.Wpf.Services;
using System.Reflection;
using Evmeria.Orpheus.Service.Logging;
using System.Configuration;
using Evmeria.IM.BusinessObjects;
using Evmeria.IM.ClinicalAPI;
using Evmeria.IM.Interfaces;

namespace Evmeria.IM.Manager
{
    /// <summary>
    /// Provides an instance of the Evmeria Medical Software Utilities
    /// </summary>
    public class EvmeriaIMProviderFactory : IEvmeriaIMProviderFactory
    {     
        /// <summary>
        /// Holds every part found in the module assemblies and the ClinicalAPI folder; it is
        /// exported into itself so that parts can import the container.
        /// </summary>
        private CompositionContainer _container;

        /// <summary>
        /// Settings for LogWriter, which writes log entries before the logging service has been
        /// resolved from the container and also when resolving it fails.
        /// </summary>
        private ILoggingConfig logConfig;
        /// <summary>
        /// The logging service from this instance's own container, set by the constructor.
        /// </summary>
        private ILoggingService _mLogger;
        /// <summary>
        /// Configuration passed to every provider request; the constructor sets ClinicalAPIFolder
        /// on it and GetNatCode may set NatCode.
        /// </summary>
        private EvmeriaIMConfiguration _mSystemConfig;        
             
        #region Constructors

        /// <summary>
        /// Constructor used to create an instance of the Evmeria Software Utilities
        /// </summary> 
        public EvmeriaIMProviderFactory(EvmeriaIMConfiguration appConfig)
        {
            // Any failure here is logged through LogWriter and, when possible, through the logging
            // service, then rethrown, so construction never returns a half-built factory.
            try
            {
                ///any properties in the EvmeriaIMConfiguration that need to be shared with the Wpf Modules need to be sent
                ///to them here. Add any properties required and don't forget to add something that updates that property
                ///if required.
                logConfig = new LoggingConfig();
                // Copied field by field from appConfig because the logging service does not exist
                // yet; every LogWriter call in the constructor, including the one in the catch
                // block, depends on these values.
                logConfig.EnableFileLogging = appConfig.EnableFileLogging;
                logConfig.LogFile = appConfig.LogFile;
                logConfig.EnableEventLogging = appConfig.EnableEventLogging;
                logConfig.EventLogName = appConfig.EventLogName;
                logConfig.EnableRemoteLogging = appConfig.EnableRemoteLogging;
                logConfig.WebServiceEndpointUrl = appConfig.RemoteLoggingUrl;
                logConfig.ApplicationCode = appConfig.ApplicationCode;
                logConfig.DatabaseName = appConfig.NatCode;

                // Namespace-qualified type name used as the source label on every LogWriter entry,
                // for example Evmeria.IM.Manager.EvmeriaIMProviderFactory.
                string source = string.Format("{0}.{1}", GetType().Namespace, GetType().Name);
                LogWriter.Log("Entered IMProviderFactory - About to setup Module assemblies", source, EventLogEntryType.Information, logConfig);
                // CodeBase is the executing assembly's location as a file URI, which shows where
                // the factory DLL was loaded from.
                LogWriter.Log(@"Current Executing Dir = {0}", source, EventLogEntryType.Information, logConfig, Assembly.GetExecutingAssembly().CodeBase);

                _mSystemConfig = appConfig;
                // Every catalog below is added to this aggregate, so the container can satisfy
                // imports from any module DLL or ClinicalAPI DLL.
                var aggCat = new AggregateCatalog();

                LogWriter.Log("IMProviderFactory ModuleAssemblies - Starting Load", source, EventLogEntryType.Information, logConfig);
                AssemblyCatalog assCat;
                // Each entry is a path to one assembly file; with the default setting this is a
                // single logging service DLL, which supplies the ILoggingService resolved further
                // down.
                foreach (string item in Properties.Settings.Default.ModuleAssemblies)
                {
                    LogWriter.Log("IMProviderFactory ModuleAssemblies - Loading Module {0}", source, EventLogEntryType.Information, logConfig, item);
                    // AssemblyCatalog loads the assembly when it is constructed, so a missing or
                    // unloadable path throws at this point and takes the constructor's catch path.
                    assCat = new AssemblyCatalog(item);
                    if (assCat == null) { LogWriter.Log("assCat is null", source, EventLogEntryType.Information, logConfig); } else { LogWriter.Log("{0}", source, EventLogEntryType.Information, logConfig, assCat.Assembly.CodeBase); }
                    aggCat.Catalogs.Add(assCat);
                }
                LogWriter.Log("IMProviderFactory ModuleAssemblies - Finished Load", source, EventLogEntryType.Information, logConfig);

                // The ClinicalAPI folder comes from the application-scoped setting and replaces
                // any value the caller put in appConfig.ClinicalAPIFolder.
                string clinicalAPIFolder = Properties.Settings.Default.ClinicalAPIFolder;
                LogWriter.Log(string.Format("Clinical API DLL's location - {0}", clinicalAPIFolder), source, EventLogEntryType.Information, logConfig);
                // Set before the config is exported into the container, so parts that import
                // appConfig, and every provider call made later, see the same folder.
                _mSystemConfig.ClinicalAPIFolder = clinicalAPIFolder;
                // DirectoryCatalog throws on a directory that does not exist, so the folder is
                // created first; an empty folder simply adds no parts.
                if (!Directory.Exists(clinicalAPIFolder)) { Directory.CreateDirectory(clinicalAPIFolder); }
                aggCat.Catalogs.Add(new DirectoryCatalog(clinicalAPIFolder));

                // Assembly and directory catalogs are only read when the container builds parts,
                // so load failures inside a part can surface at the first GetExportedValue call
                // rather than here.
                _container = new CompositionContainer(aggCat);

                // Exports the container itself so that parts importing CompositionContainer
                // receive this instance, for example to resolve further parts on demand.
                var batch = new CompositionBatch();
                batch.AddExportedValue(_container); 
                _container.Compose(batch);

                // Exported under the contract name appConfig, so only imports using that name
                // receive it. The next line resolves the logging service, and GetExportedValue
                // throws unless exactly one ILoggingService export is found.
                _container.ComposeExportedValue("appConfig", _mSystemConfig);


                //Get a reference to Logging module
                _mLogger = _container.GetExportedValue<ILoggingService>();

                // Every IModuleController export from the module and ClinicalAPI assemblies is
                // collected here, so adding a DLL that exports one makes it start automatically.
                // Materialised once so both loops act on the same controller instances and the
                // container is queried only once.
                IModuleController[] controllers = _container.GetExportedValues<IModuleController>().ToArray();
                foreach (var controller in controllers)
                {
                    controller.Initialize();
                }
                // Run is called only after every controller has been initialised, so a module can
                // rely on the others being initialised when it starts running.
                foreach (var controller in controllers)
                {
                    controller.Run();
                }

                // Called after the logging service is assigned, because GetNatCode logs its
                // outcome through _mLogger in its finally block.
                GetNatCode();

                // Placeholders are numbered out of argument order: {4} is NatCode, {0} SystemId,
                // {1} ProductId, {2} IPAddress, {3} Port and {5} ClinicalAPIFolder.
                _mLogger.LogInfo(this, LogMethod.Both, "EvmeriaIMProviderFactory Initialised for Site: {4} - SystemId: {0} by ProductId: {1} \r\n IP Address: {2} \r\n Port {3} \r\n ClinicalAPI Folder: {5}",
                                                                  _mSystemConfig.SystemId, _mSystemConfig.ProductId, _mSystemConfig.IPAddress, _mSystemConfig.Port, _mSystemConfig.NatCode,
                                                                   _mSystemConfig.ClinicalAPIFolder);
            }
            catch (Exception ex)
            {
                string source = string.Format("{0}.{1}", GetType().Namespace, GetType().Name);
                // Written through LogWriter first, because the logging service may not exist if
                // the failure happened during loading or composition.
                LogWriter.Log(@"IMProviderFactory Exception - Message: {0}, Exception: {1}", source, EventLogEntryType.Error, logConfig, ex.Message, ex.ToString());
                // If the failure came after the container was built but before the logger was
                // assigned, the logger is resolved here so the exception can also reach it; if
                // that resolve throws, the new exception replaces the original.
                if (_mLogger == null && _container != null) { _mLogger = _container.GetExportedValue<ILoggingService>(); }
                if (_mLogger != null) { _mLogger.LogException(this, ex); }
                // A bare throw rethrows the original exception with its stack trace, unwrapped, so
                // callers see the real construction failure.
                throw;
            }
        }


        #endregion

        #region Type and Organization functions
        /// <summary>
        /// Unlike the other request methods this one neither logs nor wraps exceptions, so provider
        /// failures reach the caller unchanged.
        /// </summary>
        public Enum GetConsultationTypes()
        {
            IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
            return provider.GetConsultationTypes();
        }

        /// <summary>
        /// Fills NatCode from the clinical system only when the configuration left it null or
        /// empty; a value that is already set is kept and the provider is not called.
        /// </summary>
        private void GetNatCode()
        {
            string status = "Successful";
            try
            {
                // The NatCode is written back into the shared configuration, so every later
                // provider request receives it.
                if (string.IsNullOrEmpty(_mSystemConfig.NatCode))
                {
                    IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                    _mSystemConfig.NatCode = provider.GetNatCode();
                }

            }
            catch (Exception ex)
            {
                // The failure is not logged here; it is wrapped and thrown to the constructor,
                // whose catch block logs it and rethrows.
                status = "Failed";
                string logMessage = "Request GetOrganisationXml() Failed";
                throw new EvmeriaIMException(logMessage, ex);

            }
            finally
            {
                _mLogger.LogInfo(this, string.Format("Request GetOrganisationXml() {0}", status));
            }
        }

        /// <summary>
        /// Returns the provider's function list string unchanged; the try/catch/finally shape here
        /// is the one every request method below follows.
        /// </summary>
        public string GetFunctions()
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetFunctions()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.GetFunctions();
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetFunctions() Failed";
                _mLogger.LogError(this, LogMethod.Both, logMessage + "\r\n{0}", new object[] { ex });
                // The provider exception is kept as InnerException, so callers only need to catch
                // EvmeriaIMException and can still reach the original cause.
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                // The finally block runs on both return and throw, so every call logs exactly one
                // outcome line with status Successful or Failed.
                _mLogger.LogInfo(this, string.Format("Request GetFunctions() {0}", status));
            }
        }

        #endregion



        #region Bulk Data Functions
        /// <summary>
        /// Requests the bulk data of a report into the given output directory
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="outputDirectory"></param>
        /// <returns></returns>
        public bool GetBulkData(string reportName, string outputDirectory)
        {
            // Kept as a variable because the catch block and the finally block each log it
            // together with the status.
            string logMessage = "Request GetBulkData()";
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, logMessage);
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                // Read from the key=value file named by ApplicationCode next to this DLL; if that
                // file or its key is missing, the read throws inside the try and is reported as a
                // failed GetBulkData.
                // The identifier is only read here and never written back, so repeated calls pass
                // the same identifier until BulkDataBatchIdentifer is set.
                return provider.GetBulkData(reportName, outputDirectory, BulkDataBatchIdentifer);
            }
            catch (Exception ex)
            {
                status = "failed";
                string failedMessage = string.Format("{0} {1}", logMessage, status);
                _mLogger.LogError(this, failedMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(failedMessage, ex);

            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("{0} {1}", logMessage, status));
            }
        }

        #endregion

        #region Patient Functions
        /// <summary>
        /// Provides the current patient Xml string
        /// </summary>
        /// <returns>XML string representing the current patient</returns>
        public string GetCurrentPatientXml()
        {
            string status = "Successful";
            try
            {
                // Each call builds its provider from the shared configuration, so changes made to
                // that configuration, such as NatCode, take effect on the next request.
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetCurrentPatientXml()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.GetPatientCurrent();
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetCurrentPatientXml() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetCurrentPatientXml() {0}", status));
            }
        }

        /// <summary>
        /// Gets the current patient.
        /// </summary>
        /// <returns>Patient.</returns>
        public Interfaces.IClinicalPatient GetCurrentPatient()
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetCurrentPatient()");
                // Goes through GetCurrentPatientXml, so that call logs its own request and outcome
                // lines inside this one's, and its failures arrive here already wrapped.
                string xmlstr = GetCurrentPatientXml();
                // A provider failure therefore reaches the caller as a EvmeriaIMException whose
                // InnerException is another EvmeriaIMException that holds the provider's
                // exception.
                return ClinicalPatient.Deserialize(xmlstr);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetCurrentPatient() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetCurrentPatient() {0}", status));
            }
        }

        /// <summary>
        /// Provides a patient record given an NHS number
        /// </summary>
        /// <param name="nhsNumber">The NHS number of the patient to be retrieved</param>
        /// <returns></returns>
        public string GetPatientRecordXml(string nhsNumber)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetCurrentPatientXml()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.GetPatient(nhsNumber);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetCurrentPatientXml() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetCurrentPatientXml() {0}", status));
            }
        }

        /// <summary>
        /// Gets the patient given
        /// </summary>
        /// <param name="nhsNumber">The NHS number.</param>
        /// <returns></returns>
        public Interfaces.IClinicalPatient GetPatientRecord(string nhsNumber)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetPatientRecord()");
                // The NHS number is passed to the provider as given, without trimming or
                // validation.
                string xmlstr = GetPatientRecordXml(nhsNumber);
                return ClinicalPatient.Deserialize(xmlstr);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetPatientRecord() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetPatientRecord() {0}", status));
            }
        }

        /// <summary>
        /// Gets the patient demographics using search criteria.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns></returns>
        public string PatientSearchXml(IPatientSearchParams criteria)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request PatientSearchXml()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.PatientSearch(criteria);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request PatientSearchXml() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request PatientSearchXml() {0}", status));
            }
        }

        /// <summary>
        /// Gets the patients matching the search criteria
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns></returns>
        public Interfaces.IClinicalPatientCol PatientSearch(IPatientSearchParams criteria)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request PatientSearch()");
                // The criteria object goes to the provider untouched; how it is matched is up to
                // the provider.
                string xmlstr = PatientSearchXml(criteria);
                // The whole XML string is parsed into a collection; an empty result depends on
                // what the provider returns and how Deserialize handles it.
                return ClinicalPatientCol.Deserialize(xmlstr);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request PatientSearch() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request PatientSearch() {0}", status));
            }
        }
        #endregion

        #region Organisation Functions
        /// <summary>
        /// Provides an Xml string representing the Organisation, and the Users for that Organisation
        /// </summary>
        /// <param name="loggedOnUserOnly">Flag to only retrieve the organisation of the logged on user, false defaults to all user entities in the database</param> 
        /// <returns>A string containing an Xml representation of an Organisation</returns>
        public string GetOrganisationXml(bool loggedOnUserOnly)
        {
            string status = "Successful";
            try
            {
                // When loggedOnUserOnly is false the provider is asked for all organisations and
                // users rather than only the logged-on user's.
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetOrganisationXml()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.GetOrganisations(loggedOnUserOnly);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetOrganisationXml() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetOrganisationXml() {0}", status));
            }
        }

        /// <summary>
        /// Returns the organisation.
        /// </summary>
        /// <returns>IClinicalOrganisationCol.</returns>
        public Interfaces.IClinicalOrganisationCol GetOrganisation(bool loggedOnUserOnly)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetOrganisation()");
                // The flag is passed straight through, so the typed result covers the same scope
                // as the Xml method.
                string xmlstr = GetOrganisationXml(loggedOnUserOnly);
                return ClinicalOrganisationCol.Deserialize(xmlstr);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetOrganisation() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetOrganisation() {0}", status));
            }
        }
        #endregion

        #region Consultant and User Functions

        /// <summary>
        /// Provides an Xml string representing all Users within the organisation.
        /// </summary> 
        /// <returns></returns>
        public string GetUsersXml()
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetUsersXml()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.GetUsers();
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetUsersXml() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetUsersXml() {0}", status));
            }
        }

        /// <summary>
        /// Returns the users.
        /// </summary>
        /// <returns>IClinicalUserCol.</returns>
        public IClinicalUserCol GetUsers()
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request GetUsers()");
                // Same two-step pattern as the patient methods: the Xml call logs and wraps
                // provider errors, and this method adds deserialization and a second wrapping.
                string xmlstr = GetUsersXml();
                return ClinicalUserCol.Deserialize(xmlstr);

            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request GetUsers() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request GetUsers() {0}", status));
            }
        }
        #endregion

        #region Patient Updaters

        /// <summary>
        /// Overload that takes demographics already serialised as XML and returns the provider's
        /// result string unchanged.
        /// </summary>
        public string UpdatePatientDemographics(string patientIdentifer, string patientDemographicXml)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request UpdatePatientDemographicsXml()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                // The identifier is trimmed before use, so a null identifier throws here and is
                // reported as a failed update.
                return provider.UpdatePatientDemographics(patientIdentifer.Trim(), patientDemographicXml);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request UpdatePatientDemographicsXml() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request UpdatePatientDemographicsXml() {0}", status));
            }
        }

        /// <summary>
        /// Overload taking a demographics object; the provider, not this method, turns it into the
        /// form the clinical system expects.
        /// </summary>
        public string UpdatePatientDemographics(string patientIdentifer, IClinicalPatientDemographics patient)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request UpdatePatientDemographics()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                // Trimmed as in the XML overload, so " 123 " reaches the provider as "123".
                return provider.UpdatePatientDemographics(patientIdentifer.Trim(), patient);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request UpdatePatientDemographics() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request UpdatePatientDemographics() {0}", status));
            }
        }





        /// <summary>
        /// Unlike the demographics updates, the identifier is passed through untrimmed.
        /// </summary>
        public string UpdatePatientClinicalEvents(string patientIdentifer, IClinicalPatientClinicalEvents patient)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request UpdatePatientClinicalEvents()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.UpdatePatientClinicalEvents(patientIdentifer, patient);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request UpdatePatientClinicalEvents() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request UpdatePatientClinicalEvents() {0}", status));
            }
        }

        /// <summary>
        /// The identifier is passed through untrimmed, as in UpdatePatientClinicalEvents.
        /// </summary>
        public string UpdatePatientAppointments(string patientIdentifer, IClinicalPatientAppointments patient)
        {
            string status = "Successful";
            try
            {
                _mLogger.LogInfo(this, LogMethod.Both, "Request UpdatePatientAppointments()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.UpdatePatientAppointments(patientIdentifer, patient);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request UpdatePatientAppointments() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request UpdatePatientAppointments() {0}", status));
            }
        }

        #endregion

        #region Delete from Patient
        /// <summary>
        /// provides removal of records from patient
        /// </summary>
        /// <param name="patientIdentifer"></param>
        /// <param name="patient"></param>
        /// <param name="reasonForDeletion"></param>
        /// <returns></returns>
        public string DeleteFromPatient(string patientIdentifer, IClinicalPatient patient, string reasonForDeletion)
        {
            string status = "Successful";
            try
            {
                // The reason text goes to the provider together with the patient object, which
                // carries the records to remove.
                _mLogger.LogInfo(this, LogMethod.Both, "Request DeleteFromPatient()");
                IClinicalAPIProvider provider = ClinicalAPIProviderFactory.Provider(_mSystemConfig);
                return provider.DeleteFromPatient(patientIdentifer, patient, reasonForDeletion);
            }
            catch (Exception ex)
            {
                status = "Failed";
                string logMessage = "Request DeleteFromPatient() Failed";
                _mLogger.LogError(this, logMessage + "\r\n{0}", new object[] { ex });
                throw new EvmeriaIMException(logMessage, ex);
            }
            finally
            {
                _mLogger.LogInfo(this, LogMethod.Both, string.Format("Request DeleteFromPatient() {0}", status));
            }
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// Reads from the .config file that belongs to this DLL, not to the host executable, and
        /// returns an empty string when the key is missing or its value is empty.
        /// </summary>
        private string GetAppSetting(string key)
        {
            // Passing an assembly path makes OpenExeConfiguration open that path with .config
            // appended.
            string exeConfigPath = this.GetType().Assembly.Location;
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(exeConfigPath);
            KeyValueConfigurationElement ele = config.AppSettings.Settings[key];
            if (ele != null)
            {
                string value = ele.Value;
                if (!string.IsNullOrEmpty(value))
                { return value; }
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds the key if it is not there, otherwise overwrites its value, then saves the file.
        /// </summary>
        private void SetAppSetting(string key, string value)
        {
            string exeConfigPath = this.GetType().Assembly.Location;
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(exeConfigPath);
            var settings = config.AppSettings.Settings;

            if (settings[key] == null)
            { settings.Add(key, value); }
            else
            { settings[key].Value = value; }
            // Modified mode writes only the changed settings back to the DLL's .config file.
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, later reads through ConfigurationManager.AppSettings in this
            // process would keep returning the cached value.
            ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
        }

        /// <summary>
        /// Gets or sets the bulk data batch identifier kept in the application settings file
        /// </summary>
        public string BulkDataBatchIdentifer
        {
            get
            {
                // Each line of the ApplicationCode file is split on '=', so
                // "BulkDataBatchIdentifer=42" gives "42". A line without '=' makes y[1] throw, a
                // repeated key makes ToDictionary throw, and a missing key makes First throw. Only
                // the text between the first and second '=' is returned.
                return File.ReadAllLines(Path.Combine(AssemblyDirectory, _mSystemConfig.ApplicationCode)).Select(x => x.Split('=')).ToDictionary(y => y[0], y => y[1]).Where(x => x.Key.Trim() == "BulkDataBatchIdentifer").First().Value;
            }
            set
            {
                // The whole file is read and rewritten, so other key=value lines are kept in their
                // original order.
                var lines = File.ReadAllLines(Path.Combine(AssemblyDirectory, _mSystemConfig.ApplicationCode));
                for (int i = 0; i < lines.Length; i++)
                {
                    var entries = lines[i].Split('=');
                    // The key part is written back exactly as it was, spacing included, and only
                    // the value is replaced; if no line matches, nothing is written and no new key
                    // is added.
                    if (entries[0].Trim() == "BulkDataBatchIdentifer")
                    { lines[i] = entries[0] + '=' + value; File.WriteAllLines(Path.Combine(AssemblyDirectory, _mSystemConfig.ApplicationCode), lines); }
                }
            }
        }

        /// <summary>
        /// Static, so it can be used without an instance; it is the folder that holds the DLL this
        /// code is running from, not the host's working directory.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a URI, so it has to be turned into a path before Path can use it.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                // UriBuilder.Path keeps escapes such as %20, and unescaping restores spaces and
                // other escaped characters before the directory part is taken.
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
        #endregion

    }
}
