/*
 * Runs the app as a single WebView that opens on a built-in HTML menu and then browses to the
 * tenant portal or to external pages. The navigation handlers share two overlays. The loading
 * spinner is shown when heading to either portal host and hidden once any page finishes loading.
 * The navigation bar, which holds the close button, is shown only for pages outside the local menu
 * and the portal. Closing reloads the menu, and the hardware back button steps back through the
 * WebView history first.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace JalveLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // This must run before anything touches loading, webView or NavigationBar, because
            // those fields are created from the XAML.
            InitializeComponent();
            
            // Keeps the page content inside the iOS safe area so it isn't hidden under the status
            // bar or screen cutouts.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            // The first screen is always the local menu.
            LoadMainMenu();
       }

        //Handle events

        void WebOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            System.Console.WriteLine(DateTime.Now.ToString() + " - Navigating to " + e.Url + "");
            
            // This is a prefix test on the raw URL, so any path under either portal host shows the
            // spinner.
            if (e.Url.StartsWith("https://tenants.homes.example") || e.Url.StartsWith("https://tenants-staging.agency.example"))          
            {
                loading.IsVisible = true;
                System.Console.WriteLine("Loading spinner visible for " + e.Url + "");
            }
            else if (e.Url.StartsWith("http://"))
            {
                // Ensure any http URLs switch to https
                e.Cancel = true;
                webView.Source = "https://" + e.Url.Substring("http://".Length);
                // e.Url still holds the original http address here, so the log shows what was
                // upgraded.
                System.Console.WriteLine("Resource was on HTTP, upgraded to https " + e.Url + "");
            }
        }
       
        void WebOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Every finished navigation hides the spinner, whatever the destination, so the
            // spinner shown in WebOnNavigating is cleared here.
            loading.IsVisible = false;
            System.Console.WriteLine("Spinner hidden as loading finished for URL " + e.Url + "");

            System.Console.WriteLine("WEBONNAVIGATED " + e.Url + "");

            // Hide the Close Button when viewing the main pages

            if (e.Url.StartsWith("file://")) // Local main menu
            {
                System.Console.WriteLine("Local file URL " + e.Url + "");
                NavigationBar.IsVisible = false;
            }
            else if (e.Url.StartsWith("https://tenants.homes.example") || e.Url.StartsWith("https://tenants-staging.agency.example"))                // JalveLin system        
            {
                System.Console.WriteLine("JalveLin URL " + e.Url + "");
                NavigationBar.IsVisible = false;
            }
            else
            {
                System.Console.WriteLine("External URL " + e.Url + "");
                NavigationBar.IsVisible = true;                  // External page, show close

            }
        }

        /// <summary>
        /// Returning true tells Forms the back press was handled, so the page stays open while
        /// there is WebView history to go back through.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // If the browser can go back, go back
            if (webView.CanGoBack)
            {
                webView.GoBack();
                return true;
            }

            // With no history left, the platform's default back handling applies.
            return base.OnBackButtonPressed();
        }

        protected void OnCloseButtonClicked(object sender, EventArgs e)
        {
            // Replacing the WebView source with the menu also hides the navigation bar, so the
            // close button disappears with the external page.
            LoadMainMenu();
        }

        private void LoadMainMenu()
        {
            loading.IsVisible = true;

            // Main menu

            var mainMenu = new HtmlWebViewSource();

            // The menu's relative stylesheet, script and image paths depend on BaseUrl below. Its
            // links to the portal and the booking page pass through WebOnNavigating like any other
            // navigation.
            mainMenu.Html = @"
<!DOCTYPE html>

<html lang=""en"">

<head>
    <meta charset=""utf-8"" />
    <meta name=""format-detection"" content=""telephone=no"" />
    <meta name=""msapplication-tap-highlight"" content=""no"" />
    <meta name=""viewport"" content=""viewport-fit=cover, user-scalable=no, initial-scale=1, maximum-scale=1, minimum-scale=1, width=device-width"" />
    <!-- This is a wide open CSP declaration. To lock this down for production, see below. -->
	<meta http-equiv=""Content-Security-Policy""
          content=""default-src * 'unsafe-inline' 'unsafe-eval' gap: https://ssl.gstatic.com;
          style-src * 'unsafe-inline' 'unsafe-eval' gap: https://ssl.gstatic.com;
          script-src * 'unsafe-inline' 'unsafe-eval' gap: https://ssl.gstatic.com;
		  media-src *  'unsafe-inline' 'unsafe-eval' gap: https://ssl.gstatic.com;"">
    <!-- <meta http-equiv=""Content-Security-Policy"" content=""default-src * 'unsafe-eval' gap: https://ssl.gstatic.com; style-src 'self' 'unsafe-inline'; media-src *"" /> -->
	<!--<meta http-equiv=“Content-Security-Policy” content=“img-src * ‘self’ data:; default-src * ‘self’ gap: wss: ws: ; style-src ‘self’ ‘unsafe-inline’; script-src ‘self’ ‘unsafe-inline’ ‘unsafe-eval’;”>-->
    <!-- Good default declaration:
    * gap: is required only on iOS (when using UIWebView) and is needed for JS->native communication
    * https://ssl.gstatic.com is required only on Android and is needed for TalkBack to function properly
    * Disables use of eval() and inline scripts in order to mitigate risk of XSS vulnerabilities. To change this:
        * Enable inline JS: add 'unsafe-inline' to default-src
        * Enable eval(): add 'unsafe-eval' to default-src
    * Create your own at http://cspisawesome.com
    -->
    <!-- <meta http-equiv=""Content-Security-Policy"" content=""default-src 'self' data: gap: 'unsafe-inline' https://ssl.gstatic.com; style-src 'self' 'unsafe-inline'; media-src *"" /> -->

    <link rel=""stylesheet"" type=""text/css"" href=""css/index.css"" />
    <title>JalveLin</title>
	
	<!--<script type=""text/javascript"" src=""cordova.js""></script> -->
    <script type=""text/javascript"" src=""js/index.js""></script>
</head>

<body class=""body page-index"">
	<div class=""main"">
		<div class=""header clearfix fade-in one"">
			<div class=""header-contents"">
				<img class=""image"" src=""img/logo.png"">
				<p class=""text-1"">The best way to manage your home with Northgate Homes.</p>
			</div>
		</div>

		<div class=""text-container fade-in two"" >
			<p class=""text-2"">Here registered users can log in and access a growing range of services online including viewing your balance, making a payment, viewing repairs and raising a repair request.</p>
			<a href=""https://tenants.homes.example/"" class=""external-link"">
			  <button class=""_button _button-1"">LOGIN / REGISTER</button>
			</a>
			<!--<a href=""https://tenants-staging.agency.example/"" class=""external-link"">
			  <button class=""_button _button-1"">STAGING</button>
			</a>-->
		</div>

		<div class=""text-container fade-in three"" >
			<p class=""text-2"">Need help logging in?</p>
			<a href=""https://outlook.office365.com/owa/calendar/training@homes.example/bookings/s/BOOKING_PAGE_ID"" class=""external-link"">
				<button class=""_button _button-2"">BOOK APPOINTMENT</button>
			</a>
		</div>
	</div>
</body>
";

            // The base location comes from the platform's IBaseUrl implementation registered with
            // DependencyService. Html and BaseUrl are both set before the source is assigned, so
            // the WebView loads with both in place.
            mainMenu.BaseUrl = DependencyService.Get<IBaseUrl>().Get();

            webView.Source = mainMenu;

            loading.IsVisible = false;

            // The menu is local content, so the close button is hidden straight away rather than
            // waiting for WebOnNavigated.
            NavigationBar.IsVisible = false;

        }
    }


    /// <summary>
    /// Each platform implements this and registers it with DependencyService. LoadMainMenu uses
    /// what Get returns as the base for the menu's relative asset paths.
    /// </summary>
    public interface IBaseUrl
    {
        string Get();
    }

}
