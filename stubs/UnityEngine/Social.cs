// Stand-in for Unity's Social API: it forwards every call to the active social platform (the game
// activates the play-games stand-in at start). Before that, a local user who cannot sign in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public string userName { get { return string.Empty; } }
        public void Authenticate(Action<bool> callback) { callback(false); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser nobody = new SocialPlatforms.Impl.LocalUser();

        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active == null ? nobody : Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // With no active platform the callback gets false at once; in Unity Social.Active is
            // not null by default but falls back to a built-in platform.
            if (Active == null) callback(false); else Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active == null) callback(false); else Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI() { if (Active != null) Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { if (Active != null) Active.ShowLeaderboardUI(); }
    }
}
