using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web;

namespace PELDEBEX.Library.VirtualWebServer
{
    /// <summary>
    /// Serves the files under a root folder on http://host:port/ from Start until Stop; "/" and a
    /// folder give their index.html.
    /// </summary>
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;

        public Server(int port, string host, string root)
        {
            this.root = root;
            listener.Prefixes.Add($"http://{host}:{port}/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            // Mono's Close alone leaves IsListening true, and Listen would then loop without end.
            listener.Stop();
            listener.Close();
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                try
                {
                    Serve(await listener.GetContextAsync());
                }
                catch (Exception)
                {
                    // Stop closed the listener, or the client went away before its answer.
                }
            }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = Path.Combine(root, context.Request.Url.LocalPath.TrimStart('/'));
            if (Directory.Exists(path))
            {
                path = Path.Combine(path, "index.html");
            }
            if (File.Exists(path))
            {
                byte[] content = File.ReadAllBytes(path);
                response.ContentType = MimeMapping.GetMimeMapping(path);
                response.ContentLength64 = content.Length;
                response.OutputStream.Write(content, 0, content.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
            response.Close();
        }
    }
}
