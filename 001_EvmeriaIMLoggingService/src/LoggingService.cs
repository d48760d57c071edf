/*
 * Exposes one shared, MEF-exported logger that formats a message, tags it with the caller's
 * namespace-qualified runtime type name, maps the severity to an event log entry type and passes
 * the result to LogWriter along the chosen route. The importing constructor stores the application
 * configuration and creates a single logging config object. Every Log call copies the current
 * settings into that object before writing, so configuration changes apply from the next message
 * on. All level-specific helpers funnel into the five-argument Log overload, the only method that
 * calls LogWriter.
 */
using System;
using System.Linq;
using Evmeria.Business.Framework.Wpf.Services;
using Evmeria.Orpheus.Service.Logging;
using System.ComponentModel.Composition;

namespace Evmeria.IM.LoggingService
{
    /// <summary>
    /// With a Shared creation policy the container gives every importer the same instance, so the
    /// one logConfig object is reused by all callers.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ILoggingService))]
    public class LoggingService : ILoggingService
    {                
        /// <summary>
        /// Read again on every Log call, not just at construction.
        /// </summary>
        private EvmeriaIMConfiguration m_AppConfig = null;
        /// <summary>
        /// Created once and then overwritten field by field, so LogWriter always receives the same
        /// object.
        /// </summary>
        private ILoggingConfig logConfig = null;        

        public LoggingService() : this(new EvmeriaIMConfiguration())
        {
            
        }

        /// <summary>
        /// MEF composes through this constructor and supplies the export named "appConfig"; the
        /// config must be stored before UpdateLogConfig runs, because that method reads it.
        /// </summary>
        [ImportingConstructor()]
        public LoggingService([Import("appConfig")]EvmeriaIMConfiguration appConfig)
        {
            this.m_AppConfig = appConfig;

            this.logConfig = new LoggingConfig();
            this.UpdateLogConfig();
        }

        /// <summary>
        /// Copies eight settings; two change names on the way, with RemoteLoggingUrl becoming
        /// WebServiceEndpointUrl and NatCode becoming DatabaseName.
        /// </summary>
        private void UpdateLogConfig()
        {
            this.logConfig.EnableFileLogging = m_AppConfig.EnableFileLogging;
            this.logConfig.LogFile = m_AppConfig.LogFile;
            this.logConfig.EnableEventLogging = m_AppConfig.EnableEventLogging;
            this.logConfig.EventLogName = m_AppConfig.EventLogName;
            this.logConfig.EnableRemoteLogging = m_AppConfig.EnableRemoteLogging;
            this.logConfig.WebServiceEndpointUrl = m_AppConfig.RemoteLoggingUrl;
            this.logConfig.ApplicationCode = m_AppConfig.ApplicationCode;
            this.logConfig.DatabaseName = m_AppConfig.NatCode;
        }

        #region ILoggingService Members

        public void InitializeLogSources()
        {
        }

        /// <summary>
        /// Routes to LogMethod.All when the caller gives no method.
        /// </summary>
        public void Log(object source, LogLevel logLevel, string formatString, params object[] args)
        {
            this.Log(source, logLevel, LogMethod.All, formatString, args);
        }

        public void Log(object source, LogLevel logLevel, LogMethod logMethod, string formatString, params object[] args)
        {
            // Refreshing here means settings changed since the last call are used for this
            // message.
            this.UpdateLogConfig();

            EventLogEntryType MappedLogLevel = MapLogLevel(logLevel);
            // Throws FormatException if a placeholder has no matching argument, for example "{1}"
            // with only one arg.
            string FormattedMessage = string.Format(formatString, args);
            // Uses the runtime type, so a source of type Demo.Orders gives "Demo.Orders"; a null
            // source throws NullReferenceException here.
            string SourceType = string.Format("{0}.{1}", source.GetType().Namespace, source.GetType().Name);

            // None writes nothing, and any value not listed falls back to local logging.
            switch (logMethod)
            {
                case LogMethod.All:
                    LogWriter.Log(FormattedMessage, SourceType, MappedLogLevel, logConfig, args);
                    break;
                case LogMethod.Local:
                    LogWriter.LogLocal(FormattedMessage, SourceType, MappedLogLevel, logConfig, args);
                    break;
                case LogMethod.Remote:
                    LogWriter.LogRemote(FormattedMessage, SourceType, MappedLogLevel, logConfig, args);
                    break;
                case LogMethod.None:
                    break;
                default:
                    LogWriter.LogLocal(FormattedMessage, SourceType, MappedLogLevel, logConfig, args);
                    break;
            }
        }

        /// <summary>
        /// Collapses six levels into three entry types: Error and Fatal give Error, Warn gives
        /// Warning, and Info, Debug, Trace or any unlisted value give Information, so a Debug entry
        /// and an Info entry share the same entry type.
        /// </summary>
        private EventLogEntryType MapLogLevel(LogLevel logLevel)
        {
            EventLogEntryType retVal = EventLogEntryType.Information;

            switch (logLevel)
            {
                case LogLevel.Error:
                    retVal = EventLogEntryType.Error;
                    break;
                case LogLevel.Fatal:
                    retVal = EventLogEntryType.Error;
                    break;
                case LogLevel.Warn:
                    retVal = EventLogEntryType.Warning;
                    break;
                case LogLevel.Info:
                    retVal = EventLogEntryType.Information;
                    break;
                case LogLevel.Debug:
                    retVal = EventLogEntryType.Information;
                    break;
                case LogLevel.Trace:
                    retVal = EventLogEntryType.Information;
                    break;
                default:
                    retVal = EventLogEntryType.Information;
                    break;
            }

            return retVal;
        }

        public void LogDebug(object source, string message, params object[] args)
        {
            this.Log(source, LogLevel.Debug, message, args);
        }

        public void LogError(object source, string message, params object[] args)
        {
            this.Log(source, LogLevel.Error, message, args);
        }

        /// <summary>
        /// Logs at Error as the exception message, a line break, then Source, for example "Timeout"
        /// then "System.Net"; the stack trace is not included.
        /// </summary>
        public void LogException(object source, Exception ex)
        {
            this.Log(source, LogLevel.Error, "{0}\r\n{1}", ex.Message, ex.Source);
        }

        public void LogFatal(object source, string message, params object[] args)
        {
            this.Log(source, LogLevel.Fatal, message, args);
        }

        public void LogInfo(object source, string message, params object[] args)
        {
            this.Log(source, LogLevel.Info, message, args);
        }

        public void LogTrace(object source, string message, params object[] args)
        {
            this.Log(source, LogLevel.Trace, message, args);
        }

        public void LogWarn(object source, string message, params object[] args)
        {
            this.Log(source, LogLevel.Warn, message, args);
        }

        /// <summary>
        /// These overloads mirror the ones above but let the caller pick the route, such as Remote
        /// only, instead of All.
        /// </summary>
        public void LogDebug(object source, LogMethod logMethod, string message, params object[] args)
        {
            this.Log(source, LogLevel.Debug, logMethod, message, args);
        }

        public void LogError(object source, LogMethod logMethod, string message, params object[] args)
        {
            this.Log(source, LogLevel.Error, logMethod, message, args);
        }

        public void LogException(object source, LogMethod logMethod, Exception ex)
        {
            this.Log(source, LogLevel.Error, logMethod, "{0}\r\n{1}", ex.Message, ex.Source);
        }

        public void LogFatal(object source, LogMethod logMethod, string message, params object[] args)
        {
            this.Log(source, LogLevel.Fatal, logMethod, message, args);
        }

        public void LogInfo(object source, LogMethod logMethod, string message, params object[] args)
        {
            this.Log(source, LogLevel.Info, logMethod, message, args);
        }

        public void LogTrace(object source, LogMethod logMethod, string message, params object[] args)
        {
            this.Log(source, LogLevel.Trace, logMethod, message, args);
        }

        public void LogWarn(object source, LogMethod logMethod, string message, params object[] args)
        {
            this.Log(source, LogLevel.Warn, logMethod, message, args);
        }
        #endregion


    }
}
