using System;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.LogProvider;

namespace PELDEBEX.Utils.Common
{
    public static class AppLogger
    {
        /// <summary>
        /// Returns a logger whose category is the type, from the factory that InitLogging made.
        /// </summary>
        public static ILogger CreateLogger(Type type)
        {
            return LogProviderUtils.LoggerFactory.CreateLogger(type);
        }
    }
}
