// Stand-in for the Unity Ads service: no ad network. An ad is ready unless the example or a test
// says none is, and showing one prints that it played.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready = true;
        public static bool IsReady() => ready;
        public static void Show() => Console.WriteLine("Ads: a video ad played");
    }
}
