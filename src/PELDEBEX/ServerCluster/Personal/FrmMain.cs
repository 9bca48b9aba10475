/*
 * Hosts a local web app in a window. On load it sets up WebView2 with its own user-data folder,
 * picks a free port from 8800 upward, starts a Server that serves the "release" folder on that
 * port, and points the browser at it. The isFirstLoad flag lets the DOMContentLoaded handler
 * redirect only once, so later navigations inside the served site are left alone. The server is
 * stopped when the form closes.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using PELDEBEX.Library.VirtualWebServer;
using PELDEBEX.ServerCluster.Personal.Properties;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Configuration;
using PELDEBEX.Utils.LogProvider;

namespace PELDEBEX.ServerCluster.Personal
{
    public class FrmMain:Form
    {
        /// <summary>
        /// Stays null until FrmMain_Load reaches its construction, which is why FormClosing checks
        /// it.
        /// </summary>
        private Server server;
        private int port;
        private bool isFirstLoad = true;
        private IContainer components;
        private WebView2 webView;

        public FrmMain()
        {
            InitializeComponent();
            isFirstLoad = true;
            InitializeText();
        }

        private void InitializeText() {
            Text = Resources.ProductBaseName+"5.0.0.0";
        }

        /// <summary>
        /// The environment must exist and the DOMContentLoaded handler must be attached before
        /// Source is set, or the first load's event would be missed.
        /// </summary>
        private async void FrmMain_Load(object sender, EventArgs e)
        {
            // User data goes into a fixed folder under the user's temp directory.
            string defaultDataDirectory = Path.Combine(Path.GetTempPath(), "V003WidgetZalromexAuthorizationSoftwareWebKit");
            CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, defaultDataDirectory, null);
            await webView.EnsureCoreWebView2Async(environment);
#pragma warning disable VSTHRD101 // Avoid unsupported async delegates
            webView.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
#pragma warning restore VSTHRD101 // Avoid unsupported async delegates
            port = GetAvailablePort();
            // Trimming the trailing separator makes GetDirectoryName return the parent of the base
            // directory, so a base of C:\app\bin\ gives a root of C:\app\release.
            string root = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)), "release");
            server = new Server(port, "localhost", root);
            server.Start();
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"release/index.html");
            // The first navigation only gets WebView2 to raise DOMContentLoaded; its handler then
            // redirects to the local server on the chosen port.
            webView.Source = new Uri("http://localhost/" + Path.GetFullPath(filePath));
        }

        /// <summary>
        /// Runs after every document load, but only the first one triggers the redirect.
        /// </summary>
        async void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e) {
            if (isFirstLoad)
            {
                await Task.Delay(100);
                webView.Source = new Uri($"http://localhost:{port}");
                isFirstLoad = false;
            }
        }

        /// <summary>
        /// Gathers the ports at or above 8800 in use by TCP connections, TCP listeners or UDP
        /// listeners, then returns the lowest port from 8800 to 65534 not among them. For example,
        /// if 8800 and 8801 are taken it returns 8802, and if every port is taken it returns 0.
        /// </summary>
        private static int GetAvailablePort()
        {
            System.Net.NetworkInformation.IPGlobalProperties ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            System.Net.IPEndPoint[] ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            System.Net.NetworkInformation.TcpConnectionInformation[] tcpConnections = ipGlobalProperties.GetActiveTcpConnections();
            System.Collections.Generic.List<int> usedPorts = new System.Collections.Generic.List<int>();

            // 添加已使用的端口
            foreach (var conn in tcpConnections)
            {
                if(conn.LocalEndPoint.Port>=8800)
                    usedPorts.Add(conn.LocalEndPoint.Port);
            }
            foreach (var endpoint in ipEndPoints)
            {
                if (endpoint.Port >= 8800)
                    usedPorts.Add(endpoint.Port);
            }
            foreach (var endpoint in ipGlobalProperties.GetActiveUdpListeners())
            {
                if (endpoint.Port >= 8800)
                    usedPorts.Add(endpoint.Port);
            }

            usedPorts.Sort();

            // 从8800开始，找到第一个未使用的端口
            for (int port = 8800; port < 65535; port++)
            {
                if (!usedPorts.Contains(port))
                {
                    return port;
                }
            }
            return 0;
        }

        /// <summary>
        /// Skips Stop when Load never created the server.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (server != null)
            {
                server.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMain));
            webView = new WebView2();
            ((ISupportInitialize)webView).BeginInit();
            SuspendLayout();
            webView.Dock = DockStyle.Fill;
            webView.Location = new Point(0, 0);
            webView.MinimumSize = new Size(20, 20);
            webView.Name = "webView";
            webView.Size = new Size(912, 622);
            webView.TabIndex = 0;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(912, 622);
            Controls.Add(webView);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmMain";
            Text = "FrmMain";
            Load += new EventHandler(FrmMain_Load);
            FormClosing += new FormClosingEventHandler(FrmMain_FormClosing);
            ((ISupportInitialize)webView).EndInit();
            ResumeLayout(false);
        }
    }
}
