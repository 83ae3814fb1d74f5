// Stand-in for the Plugin.Hud package: a HUD that prints what it shows and keeps the Cancel
// callback, which PressCancel calls as a tap on its Cancel button would.
using System;
using Plugin.Hud.Abstractions;

namespace Plugin.Hud.Abstractions
{
    public enum MaskType
    {
        Clear
    }

    public class ProgressHud
    {
        Action cancelCallback;

        public void Show(string message, float progress, MaskType maskType, bool centered = true,
                         Action tapCallback = null, TimeSpan? timeout = null, string cancelCaption = null,
                         Action cancelCallback = null)
        {
            this.cancelCallback = cancelCallback;
            Console.WriteLine($"hud: {message} {progress} {cancelCaption}");
        }

        public void Dismiss()
        {
            cancelCallback = null;
            Console.WriteLine("hud: dismissed");
        }

        public void PressCancel()
        {
            cancelCallback?.Invoke();
        }
    }
}

namespace Plugin.Hud
{
    public static class CrossHud
    {
        public static ProgressHud Current { get; } = new ProgressHud();
    }
}
