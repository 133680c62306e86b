// Stand-in for the Chartboost ad service (not rebuilt): cacheInterstitial caches an ad, showing uses it
// up, and auto-caching refills it.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        internal static bool cached;
        static bool autoCache;

        public static void setAutoCacheAds(bool autoCacheAds) => autoCache = autoCacheAds;

        public static void cacheInterstitial(CBLocation location) => cached = true;

        public static bool hasInterstitial(CBLocation location) => cached;

        public static void showInterstitial(CBLocation location)
        {
            if (!cached) return;
            Console.WriteLine("Chartboost: showing interstitial at " + location);
            cached = autoCache;
        }
    }
}
