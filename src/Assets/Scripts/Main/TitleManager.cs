/*
 * Drives the title screen. Start resolves the GameManager and Global objects, records the scene
 * name, fills localized labels and button states, sizes fonts by language, shows a language picker
 * on first launch and starts music. Button handlers play a sound, then load a scene, instantiate a
 * sub-view prefab from Resources, or pass a URL to the GameManager object through SendMessage.
 * Save-slot checks go through TextFileMgr: slots 0–5 decide the Load button and slot 6 decides the
 * continue button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Etc.Classes;
using Etc.Classes.Lang;
using FullVersion;

public class TitleManager : NetworkObject
{
	public Text textNewGame;
	public Text textLoadGame;
	public Text textPreviousGame;
	public Button buttonGameCenter;
	public Button buttonLandingSimulation;

	public Button buttonLoadGame;
	public Button buttonPreGame;
	public Button buttonFull;

	private GameObject game_mgr;

	// Use this for initialization
	void Start ()
	{
		game_mgr = GameObject.FindWithTag ("GameManager");

		// gl is looked up only when it is not already set.
		if (gl == null) {
			gl = GameObject.FindWithTag ("Global").GetComponent<Global> ();
		}

		gl.PrevSceneName = Application.loadedLevelName;

		updateView ();

		// Languages 0, 2 and 3 get 40-point labels; every other value, for example 1, gets 34.
		if ((gl.Language == 0) || (gl.Language == 2) || (gl.Language == 3)) {
			textNewGame.fontSize = 40;
			textLoadGame.fontSize = 40;
			textPreviousGame.fontSize = 40;
		} else {
			textNewGame.fontSize = 34;
			textLoadGame.fontSize = 34;
			textPreviousGame.fontSize = 34;
		}

		// GetInt returns 0 for a missing key, so the picker appears on first launch and then never
		// again while the flag set to 1 remains.
		if (PlayerPrefs.GetInt("SELECT_LANGUAGE") == 0) {
			GameObject prefab = Resources.Load<GameObject> ("SubView/Option/SelectLanguageVC");
			Instantiate (prefab);
			PlayerPrefs.SetInt ("SELECT_LANGUAGE", 1);
		}

		gl.PlayMusic ();
	}

	public void testInitUserInfo() {
		// PlayerPrefs are cleared only once; because DeleteAll also removes SELECT_LANGUAGE, the
		// language picker appears again on the next Start.
		if (PlayerPrefs.GetInt ("RESET") == 0) {
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.SetInt ("RESET", 1);
			gl.UserID = string.Empty;
			gl.Passwd = string.Empty;
		}
	}

	public void updateView() {
		Lang txt = new Lang ("language", "title_" + gl.Language.ToString());
		textNewGame.text = txt.getString ("play");
		textLoadGame.text = txt.getString ("load");
		textPreviousGame.text = txt.getString ("pregame");
		
		// Load starts disabled and is enabled by the first existing slot among 0–5; the loop stops
		// at that slot.
		SetGui.SetButtonDisable (buttonLoadGame);
		for (int i = 0; i < 6; i++) {
			if (TextFileMgr.CheckFileExist (i)) {
				SetGui.SetButtonEnable (buttonLoadGame);
				break;
			}
		}
		if (!TextFileMgr.CheckFileExist (6)) {
			SetGui.SetButtonDisable (buttonPreGame);
		} else {
			//- 이어하기: seq(7)
			SetGui.SetButtonEnable (buttonPreGame);
		}
		
		// Both buttons are hidden here; DelayUpdateView decides buttonFull one frame later, and
		// buttonGameCenter stays hidden.
		buttonFull.gameObject.SetActive (false);
		buttonGameCenter.gameObject.SetActive (false);
		StartCoroutine( DelayUpdateView () );
	}

	private IEnumerator DelayUpdateView() {
		// Waits one frame before checking gl.FullVersion; any value other than 1 shows the button.
		yield return null;
		if (gl.FullVersion == 1) {
			buttonFull.gameObject.SetActive (false);
		} else {
			buttonFull.gameObject.SetActive (true);
		}
	}

	//- Inspector Onclick
	public void ShowFullButton (bool show)
	{
		buttonFull.gameObject.SetActive (show);
	}

	//- Inspector Onclick
	public void OnTouchLandingSimulation ()
	{
		gl.PlaySound_ClickButton ();
		// Resets entry 0's logo index and sets all 8×3 of its color values to 255 before the
		// simulator loads.
		gl.CompanyLogoIndex [0] = 0;
		for (int i = 0; i < 8; i++) {
			for (int j = 0; j < 3; j++) {
				gl.CompanyPlaneColor [0, i, j] = 255;
			}
		}
		Application.LoadLevel ("LandingSimulator");
	}

	public void OnTwitter ()
	{
		game_mgr.SendMessage ("openURL", "http://www.twitter.com/examplegamestudio", SendMessageOptions.DontRequireReceiver);
	}

	public void OnFaceBook ()
	{
		var time = Time.timeSinceLevelLoad;
		Application.OpenURL ("fb://profile/100000000000001");
		// The web fallback is sent only when the level time measured after OpenURL is at most 1
		// second past the earlier reading.
		if (Time.timeSinceLevelLoad - time <= 1f) {
			game_mgr.SendMessage ("openURL", "http://facebook.com/examplegamestudio", SendMessageOptions.DontRequireReceiver);
		}
	}

	//-  Inspector Onclick
	public void OnLeaderBoard ()
	{
		gl.PlaySound_ClickButton ();
		game_mgr.GetComponent<GameCenterMgr> ().SendMessage ("ShowLeaderboard", SendMessageOptions.DontRequireReceiver);
	}

	//- Inspector Onclick
	public void OnCredit ()
	{
		gl.PlaySound_OpeningPage ();
		GameObject prefab = Resources.Load<GameObject> ("SubView/Title/CreditVC");
		Instantiate (prefab);
	}

	public void OnGraphicSetting() {
		gl.PlaySound_OpeningPage ();
		GameObject prefab = Resources.Load<GameObject> ("SubView/Option/GraphicSettingVC");
		Instantiate (prefab);
	}

	//- Inspector Onclick
	public void OnTips ()
	{
		string someString = "http://studio.example:8081/at4_tips/at4_manual_";
		// The language picks the suffix: 1 ko, 4 cht, 5 jp, 6 chs, any other en; language 5 ends
		// in _jp.html.
		if (gl.Language == 1)
			someString += "ko";
		else if (gl.Language == 4)
			someString += "cht";
		else if (gl.Language == 5)
			someString += "jp";
		else if (gl.Language == 6)
			someString += "chs";
		else
			someString += "en";

		someString += ".html";

		game_mgr.SendMessage ("openURL", someString, SendMessageOptions.DontRequireReceiver);
	}

	//- Inspector Onclick
	public void OnNewGame ()
	{
		gl.PlaySound_LoginNewUser ();
		gl.DataReInit ();
		Application.LoadLevel ("SelectMainHub");
	}

	//- Inspector Onclick
	public void OnLoadGame ()
	{
		gl.PlaySound_OpeningPage ();
		// SaveLoad is set to 1 before the view is instantiated.
		gl.SaveLoad = 1;
		GameObject prefab = Resources.Load<GameObject> ("SubView/Misc/SaveLoadVC");
		Instantiate (prefab);
	}

	//- Inspector Onclick - 이어하기
	public void OnPreviousGame ()
	{
		gl.PlaySound_LoginNewUser ();
		// Slot 6 is loaded first; on success GameMain loads and Airport is added on top, otherwise
		// a message box opens with arguments 2 and 3.
		if (TextFileMgr.LoadGameSlot (6)) {
			Application.LoadLevel ("GameMain");
			Application.LoadLevelAdditive ("Airport");
		} else {
			showMessageBox (2, 3);
		}
	}

	//- Inspector Onclick
	public void OnFullVersion() 
	{
		gl.PlaySound_OpeningPage();
		GameObject go = GameObject.FindGameObjectWithTag("GameManager") as GameObject;
		// Without a GameManager object, only the sound plays.
		if (go != null) {
			go.GetComponent<FullVerMgr>().CheckSavedFullVerState( FullVerMgr.CHECK_STATE.PURCHASE_IN_TITLE);
		}
	}
}
