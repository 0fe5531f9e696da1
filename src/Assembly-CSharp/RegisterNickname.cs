/*
 * Nickname entry dialog whose register button stays disabled until OnInputEnded accepts the typed
 * text. Pressing register sends the text as a RegisterNickname message to the TitleVC object,
 * which Start looks up by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterNickname : BaseObject {

	public InputField inputNickname;
	public Button buttonRegister;
	public Text textTitle;

	private GameObject TitleVC;

	// Use this for initialization
	void Start () {		
		// The button starts disabled, so nothing can be sent before the first validation.
		setButtonEnabled(false);
        inputNickname.text = string.Empty;
        TitleVC = GameObject.Find("TitleVC");

		Etc.Classes.Lang.Lang lang_mgr = new Etc.Classes.Lang.Lang("language", "register_nickname_" + gl.Language.ToString());
		textTitle.text = lang_mgr.getString("title");
		buttonRegister.GetComponentInChildren<Text>().text = lang_mgr.getString("register");
	}

	public void OnRegister()
	{		
		gl.PlaySound_ClickButton();

		if(TitleVC != null)
        {
			// DontRequireReceiver means nothing happens if no component on TitleVC handles
			// RegisterNickname.
			TitleVC.SendMessage("RegisterNickname", inputNickname.text.ToString(), SendMessageOptions.DontRequireReceiver);
        }
	}

	public void OnClose()
	{		
		gl.PlaySound_ClosingPage();
		Destroy(gameObject);
	}

	public void OnInputEnded()
	{
		// Fewer than 3 characters, for example "ab", disables the button and shows message 51.
		if (inputNickname.text.Length < 3)
		{			
			setButtonEnabled(false);
			showMessageBox( 2, 51);
			return;
		}

		if (!checkValidString (inputNickname.text.ToString())) {
			setButtonEnabled(false);
			showMessageBox( 2, 152);
			return;
		}

		setButtonEnabled(true);
	}

	bool checkValidString(string _string) {

		// The backtick is the only rejected character; it is also part of the field separator used
		// by the server requests in this document.
		char[] arr = {'`'};
		string _forbidden_string = new string(arr);

		for (int i = 0; i < _string.Length; ++i) {
			for (int j = 0; j < _forbidden_string.Length; j++) {
				if (_string [i] == _forbidden_string [j])
					return false;
			}
		}

		return true;
	}

	void setButtonEnabled(bool enabled)
	{
		if (enabled)
			SetGui.SetButtonEnable(buttonRegister);
		else
			SetGui.SetButtonDisable(buttonRegister);
	} 
}
