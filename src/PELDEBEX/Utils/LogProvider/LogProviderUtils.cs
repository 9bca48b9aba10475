using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Configuration;

namespace PELDEBEX.Utils.LogProvider
{
    /// <summary>
    /// Sets up logging to the console, with the levels of the configuration's Logging section.
    /// </summary>
    public static class LogProviderUtils
    {
        internal static ILoggerFactory LoggerFactory { get; private set; }

        /// <param name="configuration">null for the configuration that GlobalConfigurationUtils loaded.</param>
        public static void InitLogging(IConfiguration configuration)
        {
            IConfiguration settings = configuration ?? GlobalConfigurationUtils.Configuration;
            LoggerFactory = Microsoft.Extensions.Logging.LoggerFactory.Create(builder => builder.AddConfiguration(settings.GetSection("Logging")).AddConsole());
        }
    }
}
