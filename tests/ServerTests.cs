/*
 * Serves a temporary folder holding index.html and site.css on a free port. It checks the body and
 * content type of "/" and of the stylesheet, and a 404 for a missing file. It then checks that the
 * port refuses connections after Stop.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using PELDEBEX.Library.VirtualWebServer;
using Xunit;

namespace Tests
{
    public class ServerTests
    {
        [Fact]
        public void ServesFilesAndIndexAnswers404AndFreesThePortOnStop()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, "index.html"), "<h1>Home</h1>");
            File.WriteAllText(Path.Combine(root, "site.css"), "h1 { color: red; }");
            // Binding port 0 lets the system choose a free port, which the probe releases again so
            // the server can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server server = new Server(port, "localhost", root);
            server.Start();

            using (WebClient client = new WebClient())
            {
                // "/" maps to the root folder, so the server answers with that folder's
                // index.html.
                Assert.Equal("<h1>Home</h1>", client.DownloadString($"http://localhost:{port}/"));
                Assert.Equal("text/html", client.ResponseHeaders[HttpResponseHeader.ContentType]);
                Assert.Equal("h1 { color: red; }", client.DownloadString($"http://localhost:{port}/site.css"));
                Assert.Equal("text/css", client.ResponseHeaders[HttpResponseHeader.ContentType]);
                WebException missing = Assert.Throws<WebException>(() => client.DownloadString($"http://localhost:{port}/missing.js"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
            }
            server.Stop();

            // A refused connection shows that Stop released the port.
            Assert.ThrowsAny<SocketException>(() => new TcpClient("localhost", port));
        }
    }
}
