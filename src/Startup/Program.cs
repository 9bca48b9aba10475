/*
 * Entry point. It loads configuration from the embedded appsettings bytes, sets up logging,
 * creates a logger for Program and logs whether the process is 64- or 32-bit. It then runs FrmMain
 * as the main window until that window closes.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Windows.Forms;
using PELDEBEX.ServerCluster.Personal;
using PELDEBEX.Utils.Common;
using System.Reflection;
using PELDEBEX.Utils.LogProvider;
using PELDEBEX.Utils.Configuration;
using PELDEBEX.ServerCluster.Personal.Properties;

namespace Startup
{
    static class Program
    {
        private static ILogger logger;

        [STAThread]
        static void Main()
        {
            // Configuration and logging are set up first so the logger created on the next line
            // uses them.
            InitConfigurationAndLogging();
            logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
            // IntPtr.Size is 8 in a 64-bit process, so the message reports 64 or 32.
            logger.LogInformation("V003WidgetZalromexAuthorizationSoftware. The .NET version is {BitVersion}.", IntPtr.Size == 8 ? 64 : 32);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }

        private static void InitConfigurationAndLogging() {
            GlobalConfigurationUtils.InitConfiguration(Resources.AppSettings);
            LogProviderUtils.InitLogging(null);
        }
    }
}
