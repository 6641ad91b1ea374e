// Stand-in for the Android device: starts MainActivity as Android would, then takes taps and buttons
// from standard input: a URL taps a link to it, `back` presses Back, `close` taps the Close button.
using System;
using System.Linq;
using JalveLin.Droid;
using Xamarin.Forms;

var activity = new MainActivity();
activity.PerformCreate(null);

var page = Application.Current.MainPage;
var closeButton = page.Descendants().OfType<Button>().Single();
var spinner = page.Descendants().OfType<ActivityIndicator>().Single();
PrintState();

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0)
        continue;

    if (line == "back")
    {
        if (!page.SendBackButtonPressed())
        {
            Console.WriteLine("[device] Back not handled: the app closes");
            return;
        }
    }
    else if (line == "close")
    {
        if (Shown(closeButton))
            ((IButtonController)closeButton).SendClicked();
        else
            Console.WriteLine("[device] The Close bar is hidden");
    }
    else
        activity.WebViewRenderer.LoadUrl(line);

    PrintState();
}

void PrintState() => Console.WriteLine("[device] showing " + activity.WebViewRenderer.Url
    + "; Close bar " + (Shown(closeButton) ? "shown" : "hidden") + "; spinner " + (Shown(spinner) ? "shown" : "hidden"));

// A view is shown when it and every view around it are visible.
static bool Shown(Element element)
{
    for (; element != null; element = element.Parent)
        if (element is VisualElement view && !view.IsVisible)
            return false;
    return true;
}
