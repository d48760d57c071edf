/*
 * Stand-in for the maker's Evmeria.Orpheus.Service.Logging library, which can't be had here. It
 * keeps only the members the project calls. LogLocal appends one line to the log file and writes
 * that line to standard error in place of the operating system's event log; LogRemote posts the
 * line to the remote logging endpoint; Log does both.
 */
using System;
using System.IO;
using System.Net.Http;

namespace Evmeria.Orpheus.Service.Logging
{
    public enum EventLogEntryType
    {
        Error,
        Warning,
        Information
    }

    public interface ILoggingConfig
    {
        bool EnableFileLogging { get; set; }
        string LogFile { get; set; }
        bool EnableEventLogging { get; set; }
        string EventLogName { get; set; }
        bool EnableRemoteLogging { get; set; }
        string WebServiceEndpointUrl { get; set; }
        string ApplicationCode { get; set; }
        string DatabaseName { get; set; }
    }

    public class LoggingConfig : ILoggingConfig
    {
        public bool EnableFileLogging { get; set; }
        public string LogFile { get; set; }
        public bool EnableEventLogging { get; set; }
        public string EventLogName { get; set; }
        public bool EnableRemoteLogging { get; set; }
        public string WebServiceEndpointUrl { get; set; }
        public string ApplicationCode { get; set; }
        public string DatabaseName { get; set; }
    }

    public static class LogWriter
    {
        private static readonly HttpClient httpClient = new HttpClient();

        public static void Log(string message, string source, EventLogEntryType type, ILoggingConfig config, params object[] args)
        {
            LogLocal(message, source, type, config, args);
            LogRemote(message, source, type, config, args);
        }

        public static void LogLocal(string message, string source, EventLogEntryType type, ILoggingConfig config, params object[] args)
        {
            string line = FormatLine(message, source, type, config, args);
            if (config.EnableFileLogging)
            {
                File.AppendAllText(config.LogFile, line + Environment.NewLine);
            }
            if (config.EnableEventLogging)
            {
                Console.Error.WriteLine("{0}: {1}", config.EventLogName, line);
            }
        }

        public static void LogRemote(string message, string source, EventLogEntryType type, ILoggingConfig config, params object[] args)
        {
            if (config.EnableRemoteLogging)
            {
                string line = FormatLine(message, source, type, config, args);
                httpClient.PostAsync(config.WebServiceEndpointUrl, new StringContent(line)).Result.EnsureSuccessStatusCode();
            }
        }

        private static string FormatLine(string message, string source, EventLogEntryType type, ILoggingConfig config, object[] args)
        {
            if (args != null && args.Length > 0)
            {
                message = string.Format(message, args);
            }
            return string.Join("\t", DateTime.Now.ToString("o"), type, config.ApplicationCode, config.DatabaseName, source, message);
        }
    }
}
