/*
 * Opens the main window on its own thread and waits until it is shown. It then polls the browser
 * control until it shows the text of the index.html written into the release folder. Finally it
 * closes the window and checks that nothing listens any more on the port of the page it showed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using PELDEBEX.ServerCluster.Personal;
using Xunit;

namespace Tests
{
    public class FrmMainTests
    {
        [Fact]
        public void ShowsTheServedReleasePageAndFreesItsPortOnClose()
        {
            // FrmMain serves the release folder beside the program's folder: here bin/release/.
            string release = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)), "release");
            Directory.CreateDirectory(release);
            File.WriteAllText(Path.Combine(release, "index.html"), "<h1>Front page of the test</h1>");
            FrmMain form = null;
            ManualResetEventSlim shown = new ManualResetEventSlim();
            Thread ui = new Thread(() =>
            {
                form = new FrmMain();
                form.Shown += (o, e) => shown.Set();
                Application.Run(form);
            });
            // Windows Forms needs a single-threaded apartment, and Application.Run ties the form's
            // message loop to this thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.Wait(TimeSpan.FromSeconds(30)), "The window did not open.");
            WebView2 view = form.Controls.OfType<WebView2>().Single();

            string text = "";
            // Polls up to 100 times at 100 ms, about 10 seconds, because the control's text
            // arrives asynchronously after navigation.
            for (int i = 0; i < 100 && !text.Contains("Front page of the test"); i++)
            {
                Thread.Sleep(100);
                text = (string)form.Invoke(new Func<string>(() => view.Text));
            }
            Assert.True(text.Contains("Front page of the test"), "The browser control showed: " + text);
            // Read before closing, because its port is what the final assertion probes.
            Uri source = (Uri)form.Invoke(new Func<Uri>(() => view.Source));
            form.Invoke(new Action(form.Close));
            Assert.True(ui.Join(TimeSpan.FromSeconds(30)), "The window did not close.");

            Assert.ThrowsAny<SocketException>(() => new TcpClient("localhost", source.Port));
        }
    }
}
