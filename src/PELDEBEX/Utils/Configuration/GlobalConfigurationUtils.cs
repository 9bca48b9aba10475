using System.IO;
using Microsoft.Extensions.Configuration;

namespace PELDEBEX.Utils.Configuration
{
    /// <summary>
    /// Holds the program's configuration, built once at start-up from the JSON settings.
    /// </summary>
    public static class GlobalConfigurationUtils
    {
        public static IConfiguration Configuration { get; private set; }

        public static void InitConfiguration(byte[] appSettings)
        {
            Configuration = new ConfigurationBuilder().AddJsonStream(new MemoryStream(appSettings)).Build();
        }
    }
}
