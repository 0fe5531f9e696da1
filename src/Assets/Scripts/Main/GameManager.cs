using UnityEngine;

/// <summary> 첫 씬의 "GameManager" 오브젝트: 씬이 바뀌어도 남아 게임의 시작과 로그아웃을 맡습니다. </summary>
public class GameManager : MonoBehaviour {

	private static GameManager instance;

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary> 로그아웃: 타이틀로 돌아갑니다. (저장과 데이터 초기화는 부르는 쪽에서 합니다) </summary>
	public void logOut() {
		Application.LoadLevel("Title");
	}
}
