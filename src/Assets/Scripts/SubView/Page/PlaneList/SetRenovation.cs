/*
 * Lets the player pick a renovation satisfaction threshold from 5% to 60% in steps of 5, stored in
 * gl.SetRenovationPercent. It starts at 60 each time the page opens. OK notifies the view passed
 * to SetView, then destroys the page.
 */
using UnityEngine;
using UnityEngine.UI;


public class SetRenovation : NetworkObject {
	private const int ASCII_FONT_SIZE = 30;
	private const int UNICODE_FONT_SIZE = 25;
	
	private Etc.Classes.Lang.Lang lang_mgr;

	private GameObject plane_list_detail_vc;

	public Text textTitle;	
	public Text textMessageTop;
	public Text textMessageBottom;	
	public Button buttonCancel;
	public Button buttonOK;
	public Button[] buttonPlusMinus = new Button[2];

	public Text textRenovation;

	private int font_size;

	void Start() {
		lang_mgr = new Etc.Classes.Lang.Lang("language", "planelist_" + gl.Language.ToString());

		font_size = UNICODE_FONT_SIZE;
		if (gl.Language == 0 || gl.Language == 2 || gl.Language == 3){
			font_size = ASCII_FONT_SIZE;
		}

		textTitle.text = lang_mgr.getString("set_renovation");
		textMessageTop.text = lang_mgr.getString("set_standard_satisfaction");
		textMessageBottom.text = lang_mgr.getString("renovation_will_be_started");

		textMessageTop.fontSize    	= font_size;
		textMessageBottom.fontSize	= font_size; 

		buttonCancel.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("cancel");
		buttonOK.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("ok");

		// Reset on every open, so a value left from an earlier visit is discarded.
		gl.SetRenovationPercent = 60;

		UpdateView();	
	}

	private void UpdateView() {
		textRenovation.text = gl.SetRenovationPercent + "%";

		// The minus button is disabled at the 5 floor and the plus button at the 60 ceiling.
		if (gl.SetRenovationPercent == 5) {
			SetGui.SetButtonDisable(buttonPlusMinus[0]);
		} else {
			SetGui.SetButtonEnable(buttonPlusMinus[0]);
		}

		if (gl.SetRenovationPercent == 60) {
			SetGui.SetButtonDisable(buttonPlusMinus[1]);
		} else {
			SetGui.SetButtonEnable(buttonPlusMinus[1]);
		}
	}

	public void Minus() {
		gl.PlaySound_PlusMinus();
		// At 5, 5-5=0 is below the floor, so the value stays at 5; the sound still plays.
		if (gl.SetRenovationPercent - 5 >= 5) {
			gl.SetRenovationPercent -= 5;
		}
		UpdateView();
	}

	public void Plus() {
		gl.PlaySound_PlusMinus();
		if (gl.SetRenovationPercent + 5 <= 60) {
			gl.SetRenovationPercent += 5;
		}
		UpdateView();
	}

	public void Cancel() {
		gl.PlaySound_ClickButton();
		Destroy(gameObject.transform.parent.gameObject);
	}

	public void OK() {
		// SetView must run first, otherwise plane_list_detail_vc is null here.
		plane_list_detail_vc.SendMessage("OKFromSetRenovation", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject.transform.parent.gameObject);

	}

	public void SetView(GameObject obj) {
		plane_list_detail_vc = obj;
	}
}
