// Stand-in for EasyMobile's MobileNativeShare: the screenshot is blank; a share is logged and recorded.
// Test hook: MobileNativeShare.SharedMessages (every shared message, in order).
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public static class MobileNativeShare
    {
        public static readonly List<string> SharedMessages = new List<string>();

        public static Texture2D CaptureScreenshot()
        {
            return new Texture2D(Screen.width, Screen.height);
        }

        public static void ShareTexture2D(Texture2D texture, string filename, string message, string subject = "")
        {
            Debug.Log("MobileNativeShare: shared " + filename + ".png with \"" + message + "\"");
            SharedMessages.Add(message);
        }
    }
}
