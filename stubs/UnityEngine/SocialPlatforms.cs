// Stand-in for Unity's UnityEngine.SocialPlatforms and Social: the game keeps an ILeaderboard field
// and shows the leaderboard; no platform account exists here, so the local user is never signed in.
namespace UnityEngine.SocialPlatforms
{
    public interface ILeaderboard { string id { get; set; } }
    public interface ILocalUser { bool authenticated { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        class NoUser : SocialPlatforms.ILocalUser { public bool authenticated => false; }
        public static SocialPlatforms.ILocalUser localUser { get; } = new NoUser();
        public static void ShowLeaderboardUI() { }
    }
}
