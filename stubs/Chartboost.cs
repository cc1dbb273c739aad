// Stand-in for the Chartboost ad SDK, an ad service that cannot be had here: no network and no real ads.
// Caching makes one ad ready at a location; showing uses it up, prints a line and raises the event of a player who closes it or watches it to the end.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameScreen = new CBLocation("Game Screen"), HomeScreen = new CBLocation("Home Screen");
        readonly string name;
        CBLocation(string name) => this.name = name;
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        public static Action<CBLocation> didDismissInterstitial;
        public static Action<CBLocation, int> didCompleteRewardedVideo;
        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), videos = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) => interstitials.Add(location);
        public static void cacheRewardedVideo(CBLocation location) => videos.Add(location);
        public static bool hasInterstitial(CBLocation location) => interstitials.Contains(location);
        public static bool hasRewardedVideo(CBLocation location) => videos.Contains(location);

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Remove(location)) return;
            Console.WriteLine("Interstitial shown at " + location);
            didDismissInterstitial?.Invoke(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!videos.Remove(location)) return;
            Console.WriteLine("Rewarded video shown at " + location);
            didCompleteRewardedVideo?.Invoke(location, 1);
        }
    }
}
