// Stand-ins for the plug-ins: Play Games (GooglePlayGames, a sign-in service that is not rebuilt:
// its user signs in without credentials), its Java wrappers (Google.Developers and
// Com.Google.Android.Gms.Common.Api; there is no Java VM here), and the inspector add-ons MyBox
// and Sirenix.OdinInspector, which the scripts only import.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public ILocalUser localUser { get; } = new LocalUser(true);

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        /// <summary>Makes Play Games the platform behind Social.localUser.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ShowAchievementsUI() => Debug.Log("Play Games: achievements opened");
        public void ShowLeaderboardUI() => Debug.Log("Play Games: leaderboard opened");
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace Google.Developers
{
    /// <summary>Keeps the Java object it was given, or the class and arguments it was asked to create.</summary>
    public class JavaObjWrapper
    {
        public System.IntPtr RawObject { get; }
        public string ClassName { get; private set; }
        public object[] Arguments { get; private set; }

        protected JavaObjWrapper() { }

        public JavaObjWrapper(System.IntPtr ptr) => RawObject = ptr;

        public void CreateInstance(string className, params object[] args)
        {
            ClassName = className;
            Arguments = args;
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result { }

    public class GoogleApiClient { }
}

namespace MyBox { }

namespace Sirenix.OdinInspector { }
