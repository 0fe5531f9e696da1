using UnityEngine;
using UnityEngine.UI;

/// <summary> 다른 회사에게 메세지 보내기 화면 (SubView/Message/SendMessageVC) </summary>
public class SendMessageVC : MonoBehaviour {

	/// <summary> 다른 회사 화면에서 열었는지 </summary>
	public bool IsFromOtherCompany;

	public Text textReceiver;

	/// <summary> 받는 사람 정보: { 아이디, 회사 인덱스 } </summary>
	void SetMessageInfo(string[] info) {
		textReceiver.text = info[0];
	}

	/// <summary> 닫기 버튼 </summary>
	public void Close() {
		Destroy(gameObject);
	}
}
