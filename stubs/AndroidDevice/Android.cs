// Stand-in for the parts of Mono.Android that MainActivity and Resource.Designer.cs name.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Android fixes the ids of library resources here; the stand-in has no resources to fix.
        public static void UpdateIdValues()
        {
        }
    }
}
