// Stand-in for the Android device API that DocumentService calls: the device prints each intent
// that it starts and keeps them in a list, and throws for a type that no installed app views.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Net
{
    public class Uri
    {
        readonly string uriString;

        Uri(string uriString)
        {
            this.uriString = uriString;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => uriString;
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
    }

    public class ActivityNotFoundException : Exception
    {
    }

    public class Context
    {
        public List<Intent> StartedActivities { get; } = new List<Intent>();
        public HashSet<string> TypesWithNoApp { get; } = new HashSet<string>();

        public void StartActivity(Intent intent)
        {
            if (TypesWithNoApp.Contains(intent.Type))
            {
                throw new ActivityNotFoundException();
            }
            StartedActivities.Add(intent);
            Console.WriteLine($"intent: {intent.Action} {intent.Data} {intent.Type} {intent.Flags}");
        }
    }
}

namespace Android.App
{
    public class Application
    {
        public static Context Context { get; } = new Context();
    }
}
