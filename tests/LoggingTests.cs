/*
 * Loads a configuration whose Logging section sets the default level to Warning, then builds
 * logging from it. It checks that a logger reports Information disabled and Warning enabled.
 */
using System.Text;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Configuration;
using PELDEBEX.Utils.LogProvider;
using Xunit;

namespace Tests
{
    public class LoggingTests
    {
        [Fact]
        public void LoggerHonoursTheLevelOfTheLoggingSection()
        {
            GlobalConfigurationUtils.InitConfiguration(Encoding.UTF8.GetBytes("{\"Logging\":{\"LogLevel\":{\"Default\":\"Warning\"}}}"));
            // null makes InitLogging use the configuration just loaded.
            LogProviderUtils.InitLogging(null);

            ILogger logger = AppLogger.CreateLogger(typeof(LoggingTests));

            Assert.False(logger.IsEnabled(LogLevel.Information));
            Assert.True(logger.IsEnabled(LogLevel.Warning));
        }
    }
}
