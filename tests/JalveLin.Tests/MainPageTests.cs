/*
 * Checks how MainPage responds to WebView navigation, Back and Close, with the app started as
 * Android starts it. xUnit builds a new instance for each test, so each test launches its own
 * MainActivity and finds the views by name. The helpers raise Navigating and Navigated straight
 * through IWebViewController, so the tests drive the page's handlers directly rather than through
 * a load.
 */
using JalveLin.Droid;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps the application and its services in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalveLin.Tests
{
    public class MainPageTests
    {
        const string Portal = "https://tenants.homes.example/account";
        const string Booking = "https://outlook.office365.com/owa/calendar/training@homes.example/bookings/s/BOOKING_PAGE_ID";

        readonly MainPage page;
        readonly WebView webView;
        readonly IWebViewController web;
        readonly VisualElement navigationBar;
        readonly VisualElement loading;

        // Starts the app as Android does: MainActivity.OnCreate, which shows App's MainPage.
        public MainPageTests()
        {
            // OnCreate initialises Forms and loads a new App, which becomes Application.Current,
            // so each test reads its own page.
            new MainActivity().PerformCreate(null);
            page = (MainPage)Application.Current.MainPage;
            webView = page.FindByName<WebView>("webView");
            web = webView;
            navigationBar = page.FindByName<VisualElement>("NavigationBar");
            loading = page.FindByName<VisualElement>("loading");
        }

        /// <summary>
        /// Returns the arguments so a test can read Cancel after the page's handler has run.
        /// </summary>
        WebNavigatingEventArgs Navigating(string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            web.SendNavigating(args);
            return args;
        }

        void Navigated(string url) =>
            web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));

        [Fact]
        public void StartShowsTheMainMenuFromTheAndroidAssets()
        {
            // The menu is inline HTML based on Android's asset folder, so its relative links
            // resolve to bundled files.
            var menu = Assert.IsType<HtmlWebViewSource>(webView.Source);
            Assert.Equal("file:///android_asset/", menu.BaseUrl);
            Assert.Contains("href=\"https://tenants.homes.example/\"", menu.Html);
            Assert.False(navigationBar.IsVisible);
            Assert.False(loading.IsVisible);
        }

        [Fact]
        public void PortalLinkShowsTheSpinnerWhileItLoadsAndNoCloseBar()
        {
            Navigating(Portal);
            Assert.True(loading.IsVisible);

            Navigated(Portal);
            Assert.False(loading.IsVisible);
            Assert.False(navigationBar.IsVisible);
        }

        [Fact]
        public void OutsideLinkShowsTheCloseBarAndNoSpinner()
        {
            Navigating(Booking);
            Assert.False(loading.IsVisible);
            // An outside link does not replace Source, which is still the start menu.
            Assert.IsType<HtmlWebViewSource>(webView.Source);

            Navigated(Booking);
            Assert.True(navigationBar.IsVisible);
        }

        [Fact]
        public void HttpLinkLoadsItsHttpsAddress()
        {
            // The page cancels the http load and sets an https Source, changing only the leading
            // scheme, so the http address in the query stays as it was.
            var http = Navigating("http://example.org/go?next=http://example.org/x");

            Assert.True(http.Cancel);
            Assert.Equal("https://example.org/go?next=http://example.org/x", Assert.IsType<UrlWebViewSource>(webView.Source).Url);
        }

        [Fact]
        public void CloseBringsBackTheMainMenu()
        {
            Navigated(Booking);
            var outside = webView.Source;

            ((IButtonController)((StackLayout)navigationBar).Children[0]).SendClicked();

            // outside is still the start menu's Source, since Navigated sets none, so NotSame
            // shows that Close assigns a new HtmlWebViewSource.
            Assert.NotSame(outside, webView.Source);
            Assert.Equal("file:///android_asset/", Assert.IsType<HtmlWebViewSource>(webView.Source).BaseUrl);
            Assert.False(navigationBar.IsVisible);
        }

        [Fact]
        public void BackWalksTheWebHistoryUntilThereIsNone()
        {
            var wentBack = 0;
            web.GoBackRequested += (sender, e) => wentBack++;

            // CanGoBack is set by hand: true makes Back handled and raises GoBackRequested once,
            // and false lets Back through without raising it.
            web.CanGoBack = true;
            Assert.True(page.SendBackButtonPressed());
            Assert.Equal(1, wentBack);

            web.CanGoBack = false;
            Assert.False(page.SendBackButtonPressed());
            Assert.Equal(1, wentBack);
        }
    }
}
