// Stand-in for Xamarin.Forms' Android WebView renderer: it draws nothing and fetches nothing, but keeps
// the web history and reports each load to the WebView through IWebViewController, as Android's would.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    public class WebViewRenderer : IWebViewDelegate
    {
        readonly WebView webView;
        readonly List<string> history = new List<string>();
        int loads;

        public WebViewRenderer(WebView webView)
        {
            this.webView = webView;
            webView.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                    webView.Source?.Load(this);
            };
            ((IWebViewController)webView).GoBackRequested += (sender, e) =>
            {
                if (history.Count > 1)
                    Load(history[history.Count - 2], WebNavigationEvent.Back);
            };
            webView.Source?.Load(this);
        }

        // The address shown.
        public string Url => history.LastOrDefault();

        public void LoadHtml(string html, string baseUrl) => Load(baseUrl, WebNavigationEvent.NewPage);

        public void LoadUrl(string url) => Load(url, WebNavigationEvent.NewPage);

        void Load(string url, WebNavigationEvent navigationEvent)
        {
            var controller = (IWebViewController)webView;
            var source = new UrlWebViewSource { Url = url };
            var navigating = new WebNavigatingEventArgs(navigationEvent, source, url);
            int load = ++loads;
            controller.SendNavigating(navigating);

            // Cancelled, or the Navigating handler set a newer Source, which has loaded in its place.
            if (navigating.Cancel || load != loads)
                return;

            if (navigationEvent == WebNavigationEvent.Back)
                history.RemoveAt(history.Count - 1);
            else
                history.Add(url);
            controller.CanGoBack = history.Count > 1;
            controller.SendNavigated(new WebNavigatedEventArgs(navigationEvent, source, url, WebNavigationResult.Success));
        }
    }
}
