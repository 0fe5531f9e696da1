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

    // 리더보드 보기 (TitleManager.OnLeaderBoard): GameCenter 에 로그인한 경우에만
    void ShowLeaderboard() {
        if (Social.localUser.authenticated)
            Social.ShowLeaderboardUI();
    }
}
