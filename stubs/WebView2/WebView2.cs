// Stand-in for the package Microsoft.Web.WebView2: its Edge runtime and native loader run on
// Windows only, and a browser is not rebuilt here. It holds only what FrmMain calls. In place of
// rendering, setting Source fetches the URL over HTTP and shows the answer's text (or the error),
// then raises DOMContentLoaded on the UI thread, as the real control does after any navigation.
using System;
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder, string userDataFolder, object options)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    public class CoreWebView2DOMContentLoadedEventArgs : EventArgs
    {
    }

    public class CoreWebView2
    {
        public event EventHandler<CoreWebView2DOMContentLoadedEventArgs> DOMContentLoaded;

        internal void RaiseDOMContentLoaded()
        {
            DOMContentLoaded?.Invoke(this, new CoreWebView2DOMContentLoadedEventArgs());
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : TextBox, ISupportInitialize
    {
        private Uri source;

        public WebView2()
        {
            Multiline = true;
            ReadOnly = true;
        }

        public CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source
        {
            get { return source; }
            set { source = value; Navigate(value); }
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment)
        {
            CoreWebView2 = new CoreWebView2();
            return Task.CompletedTask;
        }

        // Called on the UI thread, so the code after the await runs there too.
        private async void Navigate(Uri uri)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    Text = await client.DownloadStringTaskAsync(uri);
                }
            }
            catch (WebException e)
            {
                Text = e.Message;
            }
            CoreWebView2?.RaiseDOMContentLoaded();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
