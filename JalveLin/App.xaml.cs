/*
 * Sets up the Xamarin.Forms app. It loads the XAML resources, makes the Android window resize when
 * the on-screen keyboard opens, and shows MainPage as the root page. The lifecycle overrides are
 * empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalveLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize); // Allow login stuff on Android to be available when using On-screen keyboard

            // MainPage is the only page. All further screens are shown inside its WebView.
            MainPage = new MainPage();            
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
