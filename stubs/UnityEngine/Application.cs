// Stand-in for Unity's Application, Screen and TouchScreenKeyboard: plain state; OpenURL prints the address.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath => Host.persistentDataPath;
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum TouchScreenKeyboardType { Default }

    // The device has no on-screen keyboard: one is never open and never done.
    public class TouchScreenKeyboard
    {
        public bool done => false;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return new TouchScreenKeyboard(); }
    }
}
