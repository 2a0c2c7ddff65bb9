using System;
using System.Diagnostics;

namespace ContractManager.Utilities.Utilities
{
    public static class LogingUtil
    {
        /// <summary>
        /// Writes the error through System.Diagnostics.Trace, so the listeners configured in
        /// Web.config (system.diagnostics) receive it: the logger name, the source and the whole
        /// exception with its stack trace.
        /// </summary>
        public static void Error(string source, Exception exception, string logger)
        {
            Trace.TraceError("[{0}] {1}: {2}", logger, source, exception);
        }
    }
}
