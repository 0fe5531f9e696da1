using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary> 서버와 통신하는 화면의 기반 클래스입니다. </summary>
public class NetworkObject : BaseObject {

	/// <summary>
	/// One shared client, and its 10-second timeout applies to every request.
	/// </summary>
	static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

	/// <summary> 서버 주소: 환경변수 GAME_SERVER_URL, 없으면 Resources/Settings/server 설정 </summary>
	public static string ServerUrl {
		get {
			// The environment variable wins over the resources file.
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url))
				url = Resources.Load<TextAsset>("Settings/server").text.Trim();
			// A trailing slash is ensured, so phpPath is appended as given, without a leading
			// slash.
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	/// <summary> 서버의 응답을 받습니다. </summary>
	protected virtual void ResponseFromServer(string content) {
	}

	public void RequestToServer(string phpPath, string payload) {
		RequestToServer(phpPath, payload, true);
	}

	/// <summary> payload를 phpPath로 보내고 응답을 ResponseFromServer로 넘깁니다. </summary>
	public void RequestToServer(string phpPath, string payload, bool showConnectingVC) {
		StartCoroutine(Request(phpPath, payload, showConnectingVC));
	}

	IEnumerator Request(string phpPath, string payload, bool showConnectingVC) {
		GameObject connecting_vc = null;
		if (showConnectingVC)
			connecting_vc = (GameObject)Instantiate(Resources.Load("Prefabs/Misc/ConnectingVC"));
		yield return null;

		Task<string> task = Post(phpPath, payload);
		// Result is read only after completion, so the main thread never blocks. Failures arrive
		// wrapped in AggregateException, hence GetBaseException.
		yield return new WaitUntil(() => task.IsCompleted);

		string content = null;
		try {
			content = task.Result;
		} catch (Exception e) {
			gl.MessageAdd = string.Format("[{0}]", e.GetBaseException().Message);
		}

		// The connecting view is removed before either outcome is shown.
		if (connecting_vc != null)
			Destroy(connecting_vc);

		// An HTTP error status does not throw, so its body still reaches ResponseFromServer. Only
		// exceptions and timeouts end here.
		if (content == null)
			showMessageBox(2, 15);
		else
			ResponseFromServer(content.Trim());
	}

	async Task<string> Post(string phpPath, string payload) {
		HttpResponseMessage res = await client.PostAsync(ServerUrl + phpPath, new StringContent(payload, Encoding.UTF8, "text/plain"));
		return await res.Content.ReadAsStringAsync();
	}

	public void showDelayMessageBox(int type, int msgIdx) {
		StartCoroutine(DelayMessageBox(type, msgIdx, 0.5f, false));
	}

	/// <summary> delay초 뒤에 닫힐 때 ChangeViewByMessageClose를 부르는 메세지 팝업을 띄웁니다. </summary>
	public void showDelayMessageBox(int type, int msgIdx, float delay) {
		StartCoroutine(DelayMessageBox(type, msgIdx, delay, true));
	}

	/// <summary> 상단 자금 표시를 갱신합니다. </summary>
	public void UpdateMoneyView() {
		if (SceneLoader.MoneyVCmgr != null)
			SceneLoader.MoneyVCmgr.UpdateMoneyVC();
	}
}
