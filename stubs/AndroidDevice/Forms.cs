// Stand-in for Xamarin.Forms' Android platform (Forms.Init, FormsAppCompatActivity), which needs Mono.Android.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(FormsAppCompatActivity activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            public string RuntimePlatform => Device.Android;

            // The assemblies' [assembly: Dependency] attributes fill DependencyService.
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            /// <summary>
            /// Runs the action at once on the calling thread, unlike Xamarin.Forms on Android,
            /// which posts it to the main thread's looper.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            // MainActivity's theme is a light one.
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            /// <summary>
            /// From here on each member throws, unlike Xamarin.Forms' Android services, which
            /// implement them.
            /// </summary>
            public bool IsInvokeRequired => throw new NotSupportedException();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity
    {
        internal WebViewRenderer WebViewRenderer { get; private set; }

        // Android starts an activity by running its OnCreate.
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        // Shows the application's page: its WebView gets a renderer, which loads the Source it holds.
        protected void LoadApplication(Application application)
        {
            // Renders only the page's one WebView and throws unless there is exactly one, unlike
            // Xamarin.Forms, which builds renderers for the whole page.
            WebViewRenderer = new WebViewRenderer(application.MainPage.Descendants().OfType<WebView>().Single());
        }
    }
}
