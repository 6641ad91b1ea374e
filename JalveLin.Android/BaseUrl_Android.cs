/*
 * Registers with Xamarin.Forms DependencyService an IBaseUrl that returns the Android app's
 * bundled asset folder URL.
 */
using JalveLin;
using JalveLin.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(BaseUrl_Android))]
namespace JalveLin.Droid
{
    public class BaseUrl_Android : IBaseUrl
    {
        public string Get() => "file:///android_asset/";
    }
}
