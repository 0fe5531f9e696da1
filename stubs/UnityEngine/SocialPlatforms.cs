// Stand-in for Unity's UnityEngine.SocialPlatforms: the game only keeps an ILeaderboard field.
namespace UnityEngine.SocialPlatforms
{
    public interface ILeaderboard { string id { get; set; } }
}
