/*
 * Holds one clinical system's connection settings as public fields and checks that the settings
 * each system type needs are present. Settings arrive either as a string dictionary, whose keys
 * are matched case-insensitively, or as a EvmeriaIMConfiguration object.
 * ConfigureForClinicalSystem adds the system type to a dictionary and passes it on. Both
 * ConfigureSystem overloads overwrite the fields first and validate afterwards, so a call that
 * throws still leaves the new, partial values in place. Missing settings are gathered and reported
 * together in one KeyNotFoundException, while an unrecognised system type throws a plain Exception
 * before any missing setting is reported.
 */
using Evmeria.IM.ClinicalAPI.DataMappings;
using Evmeria.IM.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Evmeria.IM.ClinicalAPI
{
    /// <summary>
    /// Base class for Supplier Specific Calls
    /// </summary>
    public class ClinicalAPIProviderBase
    {
        public ClinicalAPIProviderBase() { }
        #region Class Properties

        /// <summary>
        /// Integer value of a EvmeriaIMEnums.ClinicalSystemTypes member; it selects which settings
        /// ConfigureSystem demands.
        /// </summary>
        public int systemType;
        public string supplierProductId;
        public string databaseName;
        public string emisUci;
        public string emisVolumeGroup;
        public string currentDatabaseName;
        public string currentSessionID;

        public string serverAddress;
        /// <summary>
        /// Left at 0 when the supplied port text is absent or not a whole number, which the INPS
        /// check then reports as a missing Port.
        /// </summary>
        public int port;

        /// <summary>
        /// Required for every system type; an empty or absent value always lands in the error list.
        /// </summary>
        public string clinicalAPIFolderPath;
        /// <summary>
        /// Only the dictionary overload sets this, and no system type requires it; the
        /// EvmeriaIMConfiguration overload leaves any earlier value untouched.
        /// </summary>
        public string appConfigLocation;

        public bool loggedIn;
        public bool initialisedOK;

        public object emisCdbNumber;
        public object productName;
        public object productVersion;
        public object loginID;
        public object errorMessage;
        public object outcomeStatus;
        public object sessionID;
        public object result;
        public object userDetails;

        public bool accessDenied { get; set; }
        public string sessionId  { get; set; }
        public string xmlData    { get; set; }
        public string patientID  { get; set; }
     
        #endregion Class Properties

        #region Methods

        /// <summary>
        /// Public Method to configure the Provider for each Clinical System in Turn...
        /// </summary>
        /// <param name="clinicalSystemType"></param>
        /// <param name="clinicalSystemConfig"></param>
        public void ConfigureForClinicalSystem(int clinicalSystemType, Dictionary<string,string> clinicalSystemConfig)
        {
            //Add the System being configured to the dictionary, in place of any SystemId key it
            //already holds in whatever casing
            foreach (string key in clinicalSystemConfig.Keys.Where(k => k.ToUpper() == "SYSTEMID").ToList()) { clinicalSystemConfig.Remove(key); }
            clinicalSystemConfig.Add("SystemId", clinicalSystemType.ToString());

            // ConfigureSystem reads the type back from the SystemId entry added just above, the
            // only one left, and that entry stays in the caller's dictionary after this returns.
            ConfigureSystem(clinicalSystemConfig);
        }

        /// <summary>
        /// Configure the Provider for the relevant Clinical System configuration Info.
        /// </summary>
        /// <param name="clinicalSystemConfig">The clinical system configuration with supplier product Id, and appropriate Connection settings</param>
        public void ConfigureSystem(Dictionary<string, string> clinicalSystemConfig)
        {
            // Expected key names, which also serve as the labels listed in the error message when
            // a required setting is absent.
            string ProductIdName        = "ProductId";
            string DatabaseName         = "DatabaseName";
            string Uci                  = "UCI";
            string Vol                  = "VOL";
            string ServerIPAddress      = "ServerIPAddress";
            string Port                 = "Port";

            string SystemId             = "SystemId";
            string ClinicalAPIFolderPath = "ClinicalAPIFolder";
            string AppConfigLocation    = "AppConfig";

            // Each lookup upper-cases both sides, so "productid" matches ProductId. An absent key
            // yields a default KeyValuePair whose Value is null, which the IsNullOrEmpty checks
            // below treat like an empty string. If two keys differ only by case, the first in
            // enumeration order wins.
            supplierProductId       = clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == ProductIdName.ToUpper()).Value;
            databaseName            = clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == DatabaseName.ToUpper()).Value;
            emisUci                 = clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == Uci.ToUpper()).Value;
            emisVolumeGroup         = clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == Vol.ToUpper()).Value;
            serverAddress           = clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == ServerIPAddress.ToUpper()).Value;

            //Check Port is Numeric, if not set port = 0...
            // For example null, "" or "80a" all leave port at 0 without an exception, while "1433"
            // gives 1433.
            int.TryParse(clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == Port.ToUpper()).Value, out port);
         
            // A missing or non-numeric SystemId also parses to 0, and the switch then decides
            // whether 0 is an accepted type.
            int.TryParse(clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == SystemId.ToUpper()).Value, out systemType);

            clinicalAPIFolderPath   = clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == ClinicalAPIFolderPath.ToUpper()).Value;
            appConfigLocation       = clinicalSystemConfig.FirstOrDefault(e => e.Key.ToUpper() == AppConfigLocation.ToUpper()).Value;

            List<string> configErrors = new List<string>();
            // Collects every missing setting so that one exception can name them all instead of
            // stopping at the first.
            if (string.IsNullOrEmpty(clinicalAPIFolderPath)) { configErrors.Add(ClinicalAPIFolderPath); }

            // Each case lists the settings that system type needs beyond the folder path. For
            // example, INPS with ProductId and ServerIPAddress but Port "abc" gets port 0 and ends
            // with configErrors holding only Port.
            switch (systemType)
            {
                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Emis:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add(ProductIdName); }
                    if (string.IsNullOrEmpty(serverAddress)) { configErrors.Add(ServerIPAddress); }
                    if (string.IsNullOrEmpty(emisUci)) { configErrors.Add(Uci); }
                    if (string.IsNullOrEmpty(emisVolumeGroup)) { configErrors.Add(Vol); }
                    break;

                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Vision:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add(ProductIdName); }
                    if (string.IsNullOrEmpty(serverAddress)) { configErrors.Add(ServerIPAddress); }
                    if (string.IsNullOrEmpty(databaseName)) { configErrors.Add(DatabaseName); }
                    break;

                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Systemone:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add(ProductIdName); }
                    if (string.IsNullOrEmpty(serverAddress)) { configErrors.Add(ServerIPAddress); }
                    if (string.IsNullOrEmpty(databaseName)) { configErrors.Add(DatabaseName); }
                    break;

                case (int)EvmeriaIMEnums.ClinicalSystemTypes.INPS:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add(ProductIdName); }
                    if (string.IsNullOrEmpty(serverAddress)) { configErrors.Add(ServerIPAddress); }
                    if (port <= 0) { configErrors.Add(Port); }
                    break;

                // Misys28 needs only ProductId besides the folder path.
                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Misys28:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add(ProductIdName); }
                    break;

                // An unrecognised type throws here, before the collected missing settings are
                // reported.
                default:
                    //ERROR - SYSTEM NOT FOUND/VALID
                    throw new Exception("Clinical System Type not valid");

            }

            if (configErrors.Count > 0)
            {
                string errorMessage = "The following items were missing from the 'systemConfig'...  Please correct and try again." + Environment.NewLine;
                foreach (var item in configErrors) { errorMessage += Environment.NewLine + "1- " + item; }
                // For Emis with only ProductId and ClinicalAPIFolder supplied, the message lists
                // ServerIPAddress, UCI and VOL, each on its own line prefixed "1- ".
                throw new KeyNotFoundException(errorMessage);
            }
        }

        /// <summary>
        /// Applies the same kind of validation as the dictionary overload, but copies values
        /// straight from the configuration object, so no key lookups or parsing happen and port is
        /// taken as already numeric.
        /// </summary>
        public void ConfigureSystem(EvmeriaIMConfiguration appConfig)
        {
            supplierProductId       = appConfig.ProductId;
            databaseName            = appConfig.DatabaseName;
            emisUci                 = appConfig.EmisUci;
            emisVolumeGroup         = appConfig.EmisVolumeGroup;
            serverAddress           = appConfig.IPAddress;
            port                    = appConfig.Port;
            systemType              = appConfig.SystemId;
            clinicalAPIFolderPath   = appConfig.ClinicalAPIFolder;

            List<string> configErrors = new List<string>();
            if (string.IsNullOrEmpty(clinicalAPIFolderPath)) { configErrors.Add("ClinicalAPIFolder"); }

            // Its error labels name the configuration properties, such as IPAddress, EmisUci and
            // EmisVol, rather than dictionary keys.
            switch (systemType)
            {
                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Emis:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add("ProductId"); }
                    if (string.IsNullOrEmpty(serverAddress))      { configErrors.Add("IPAddress"); }
                    if (string.IsNullOrEmpty(emisUci))            { configErrors.Add("EmisUci"); }
                    if (string.IsNullOrEmpty(emisVolumeGroup))    { configErrors.Add("EmisVol"); }
                    break;

                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Vision:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add("ProductId"); }
                    if (string.IsNullOrEmpty(serverAddress))      { configErrors.Add("IPAddress"); }
                    if (string.IsNullOrEmpty(databaseName))       { configErrors.Add("DatabaseName"); }
                    break;

                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Systemone:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add("ProductId"); }
                    if (string.IsNullOrEmpty(serverAddress))      { configErrors.Add("IPAddress"); }
                    if (string.IsNullOrEmpty(databaseName))       { configErrors.Add("DatabaseName"); }
                    break;

                case (int)EvmeriaIMEnums.ClinicalSystemTypes.INPS:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add("ProductId"); }
                    if (string.IsNullOrEmpty(serverAddress))      { configErrors.Add("ServerIPAddress"); }
                    if (port <= 0)  { configErrors.Add("Port"); }
                    break;

                case (int)EvmeriaIMEnums.ClinicalSystemTypes.Misys28:
                    if (string.IsNullOrEmpty(supplierProductId)) { configErrors.Add("ProductId"); }
                    break;

                default:
                    //ERROR - SYSTEM NOT FOUND/VALID
                    throw new Exception("Clinical System Type not valid");

            }

            if (configErrors.Count > 0)
            {
                string errorMessage = "The following items were missing from the 'systemConfig'...  Please correct and try again."+Environment.NewLine;
                foreach (var item in configErrors)      { errorMessage += Environment.NewLine + "1- " + item; }
                throw new KeyNotFoundException(errorMessage);
            }
        }

        #endregion Methods
    }
}
