/*
 * Stand-in for the maker's Evmeria.Business.Framework.Wpf.Services library, which can't be had
 * here: the logging contract with the members the project calls through it, and its two enums.
 */
using System;

namespace Evmeria.Business.Framework.Wpf.Services
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    public enum LogMethod
    {
        All,
        Local,
        Remote,
        None,
        Both
    }

    public interface ILoggingService
    {
        void LogError(object source, string message, params object[] args);
        void LogError(object source, LogMethod logMethod, string message, params object[] args);
        void LogException(object source, Exception ex);
        void LogInfo(object source, string message, params object[] args);
        void LogInfo(object source, LogMethod logMethod, string message, params object[] args);
    }
}
