// Stand-in for EasyMobile's MobileNativeShare (the native share sheet): the screenshot is a blank texture
// of the screen's size; a share is logged and recorded instead of opening a share sheet.
// Test hooks: MobileNativeShare.SharedMessages (every shared message, in order),
// MobileNativeShare.LastSharedTexture.
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public static class MobileNativeShare
    {
        public static readonly List<string> SharedMessages = new List<string>();

        public static Texture2D LastSharedTexture { get; private set; }

        public static Texture2D CaptureScreenshot()
        {
            return new Texture2D(Screen.width, Screen.height);
        }

        public static void ShareTexture2D(Texture2D tt, string filename, string message, string subject = "")
        {
            Debug.Log("MobileNativeShare: shared " + filename + ".png with \"" + message + "\"");
            LastSharedTexture = tt;
            SharedMessages.Add(message);
        }
    }
}
