using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary> 화면 스크립트의 기반 클래스입니다: Global과 메세지 팝업을 다룹니다. </summary>
public class BaseObject : MonoBehaviour {

	protected Global gl;

	protected virtual void Awake() {
		gl = SceneLoader.gl;
	}

	/// <summary> 메세지 팝업의 Ok(yes) 버튼이 눌리면 불립니다. 팝업은 이미 닫혀 있습니다. </summary>
	protected virtual void closeMessageYes() {
	}

	/// <summary> 화면 전환용 메세지 팝업(세번째 인자)이 닫히면 불립니다. </summary>
	protected virtual void ChangeViewByMessageClose() {
	}

	/// <summary> 메세지 팝업을 띄웁니다. type 1:notice 2:error 3:yes/no </summary>
	public void showMessageBox(int type, int msgIdx) {
		OpenMessageBox(type, msgIdx, false);
	}

	/// <summary> 닫힐 때 ChangeViewByMessageClose를 부르는 메세지 팝업을 띄웁니다. </summary>
	public void showMessageBox(int type, int msgIdx, float changeView) {
		OpenMessageBox(type, msgIdx, changeView != 0);
	}

	protected void OpenMessageBox(int type, int msgIdx, bool changeView) {
		gl.MessageGroup = type;
		gl.MessageIndex = msgIdx;

		GameObject box = (GameObject)Instantiate(Resources.Load<GameObject>("SubView/Message/MessageVC"));
		MessageMgr mgr = box.GetComponentInChildren<MessageMgr>(true);

		mgr.setFunction(delegate { mgr.closeMessage(); closeMessageYes(); });
		mgr.setCancelFunction(mgr.closeMessage);
		if (changeView)
			mgr.setCloseFunction(delegate { mgr.closeMessage(); ChangeViewByMessageClose(); });
		else
			mgr.setCloseFunction(mgr.closeMessage);
	}

	protected IEnumerator DelayMessageBox(int type, int msgIdx, float delay, bool changeView) {
		yield return new WaitForSeconds(delay);
		OpenMessageBox(type, msgIdx, changeView);
	}

	/// <summary> 크레딧 구매 화면을 엽니다. </summary>
	public void LoadInAppVC() {
		Instantiate(Resources.Load<GameObject>("SubView/InApp/InAppVC"));
	}
}
