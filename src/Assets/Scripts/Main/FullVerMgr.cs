using UnityEngine;

namespace FullVersion {

	/// <summary> 24턴 이후의 정식판 확인. gl.FullVersion == 1 이면 정식판입니다. </summary>
	public class FullVerMgr : MonoBehaviour {

		public enum CHECK_STATE { LOAD_GAME, TURN_OVER, PURCHASE_IN_TITLE }

		void Awake() {
			SceneLoader.fullVerMgr = this;
		}

		/// <summary> 정식판이면 하던 일을 계속하고, 아니면 정식판 구매 화면을 엽니다. </summary>
		public void CheckSavedFullVerState(CHECK_STATE state) {
			Global gl = SceneLoader.gl;
			if (gl.FullVersion != 1) {
				Instantiate(Resources.Load<GameObject>("SubView/InApp/InAppVC"));
				return;
			}
			if (state == CHECK_STATE.LOAD_GAME) {
				Application.LoadLevel("GameMain");
				Application.LoadLevelAdditive("Airport");
			} else if (state == CHECK_STATE.TURN_OVER) {
				SceneLoader.MainButtonMgr.ShowNextTurnMessage();
			}
		}
	}
}
