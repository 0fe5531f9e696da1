using UnityEngine;
using UnityEngine.SocialPlatforms;

#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class GameCenterMgr : MonoBehaviour{
    private long value;

    //  在GameCenter上为每个排行榜建立一个独一无二的标识符！它将帮助你识别排行榜！
    private string leaderboardID = "at4.company_value";
    private static ILeaderboard m_Leaderboard;
}
