// Stand-in for the Play Games plugin types that src/GooglePlayGames/ uses but does not hold, and
// for the AdBuddiz ad SDK (AdBuddizBinding); neither can be had here. The ad stand-in prints a
// line for each call.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener { }

    public interface AppStateClient
    {
        void LoadState(int slot, OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch { }

    public class Invitation { }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        public static T CheckNotNull<T>(T value)
        {
            if (value == null) throw new ArgumentNullException();
            return value;
        }
    }
}

public static class AdBuddizBinding
{
    public static void SetAndroidPublisherKey(string key) { UnityEngine.Engine.Print("ads: publisher key set"); }

    public static void CacheAds() { UnityEngine.Engine.Print("ads: cached"); }

    public static void ShowAd() { UnityEngine.Engine.Print("ads: ad shown"); }
}
