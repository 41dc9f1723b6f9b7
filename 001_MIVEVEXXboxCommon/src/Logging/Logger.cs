/*
 * Static logging entry points marked Conditional("DEBUG"). Calls to them, including evaluation of
 * their arguments, are left out of builds compiled without DEBUG. Vui logging depends on
 * IsVuiLoggingEnabled, and verbose Vui logging also on IsVerboseLoggingEnabled; both properties
 * return false.
 */
namespace MIVEVEX.Xbox.Common.Logging
{
    using System;
    using System.Diagnostics;

    public static class Logger
    {
        private static bool IsVerboseLoggingEnabled
        {
            get
            {
                return false;
            }
        }

        private static bool IsVuiLoggingEnabled
        {
            get
            {
                return false;
            }
        }

        [Conditional("DEBUG")]
        public static void Log(string message, params object[] args)
        {
            
        }

        [Conditional("DEBUG")]
        public static void Log(Exception ex)
        {
            Exception exception = ex;
            // The inner exception is preferred when present; a null ex throws
            // NullReferenceException here.
            if (ex.InnerException != null)
            {
                exception = ex.InnerException;
            }
        }

        [Conditional("DEBUG")]
        public static void LogVui(string format, params object[] args)
        {
            // Only log Vui info if the property says so
            if (IsVuiLoggingEnabled)
            {
            }
        }

        [Conditional("DEBUG")]
        public static void LogVuiVerbose(string format, params object[] args)
        {
            // Only log Vui info if the property says so
            if (IsVuiLoggingEnabled && IsVerboseLoggingEnabled)
            {
                
            }
        }
    }
}
