/*
 * The settings shared by every part: logging, the clinical system's connection and the folders
 * the Manager fills in. The configuration constructor reads the appSettings keys named like the
 * properties; a key that is missing or does not parse leaves the property at its default.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;

namespace Evmeria.IM
{
    public class EvmeriaIMConfiguration
    {
        #region Constructors

        public EvmeriaIMConfiguration()
        {
        }

        public EvmeriaIMConfiguration(Configuration config)
        {
            foreach (PropertyInfo property in this.GetType().GetProperties())
            {
                KeyValueConfigurationElement setting = config.AppSettings.Settings[property.Name];
                if (setting == null) { continue; }
                try
                {
                    property.SetValue(this, Convert.ChangeType(setting.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }
                catch (FormatException) { }
                catch (OverflowException) { }
            }
        }

        #endregion

        #region Properties

        public bool EnableFileLogging { get; set; }
        public bool EnableEventLogging { get; set; }
        public bool EnableRemoteLogging { get; set; }
        public string LogFile { get; set; }
        public string EventLogName { get; set; }
        public string RemoteLoggingUrl { get; set; }
        public string ApplicationCode { get; set; }
        public string NatCode { get; set; }

        public int SystemId { get; set; }
        public string ProductId { get; set; }
        public string DatabaseName { get; set; }
        public string EmisUci { get; set; }
        public string EmisVolumeGroup { get; set; }
        public string IPAddress { get; set; }
        public int Port { get; set; }
        public string ClinicalAPIFolder { get; set; }

        #endregion
    }
}
