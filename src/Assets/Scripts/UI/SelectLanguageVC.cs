/*
 * Lets the player choose a language and then apply it. The highlight and the title and apply
 * captions follow the candidate selection rather than the active language, so each caption reads
 * in the language being considered. On the Title and CompanyLogo scenes the panel cannot be closed
 * and the apply button is always enabled. In other scenes applying is disabled until a different
 * language is chosen. Applying stores the language in Global and PlayerPrefs, reloads the language
 * data and asks the visible menus to refresh their text.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;
using MiniJSON;
using System;




public class SelectLanguageVC : MonoBehaviour {

	private Global gl;
	private Lang lang_mgr;


	public Text selectlanguageTitle;
	public Text selectlanguageApply;
	public Button[] btnLanguage;
	public Text[] txtLanguage;
	public Sprite[] btnImage;
	public Button btnApply;
    public Button btnClose;

	private Color onColor;
	private Color offColor;
	private int lang_idx;

	void Start() {
		// The highlight colour is read from the second label's editor colour before UpdateView
		// recolours the labels, so at least two labels are required.
		onColor = txtLanguage [1].color;
		offColor = new Color (1f, 1f, 1f, 1f);

		gl = GameObject.FindWithTag ("Global").GetComponent<Global> ();
		lang_mgr = new Lang ("language", "select_language");

        if( Application.loadedLevelName.Equals("Title") || Application.loadedLevelName.Equals("CompanyLogo") )
        {
            btnClose.gameObject.SetActive(false);
        }

		lang_idx = gl.Language;
		InitView ();
		UpdateView ();
	}

	void InitView() {
	}

	void UpdateView() {
		if (gl == null) {
			return;
		}
		// Keys are suffixed with the candidate index, so the title is shown in the language being
		// considered.
		selectlanguageTitle.text = lang_mgr.getString ("title_"+lang_idx);
		selectlanguageApply.text = lang_mgr.getString ("apply_"+lang_idx);
		
		for (int i = 0; i < btnLanguage.Length; i++) {
			if (lang_idx == i) {
				btnLanguage [i].image.sprite = btnImage [0];
				txtLanguage [i].color = onColor;
			} else {				
				btnLanguage [i].image.sprite = btnImage [1];
				txtLanguage [i].color = offColor;
			}
		}

        // On the start-up scenes, applying the current language is allowed, which is the only way
        // out since closing is blocked.
        if (Application.loadedLevelName.Equals("Title") || Application.loadedLevelName.Equals("CompanyLogo") )
        {
            SetGui.SetButtonEnable(btnApply);
        } else
        {
    		if (gl.Language == lang_idx) {
    			SetGui.SetButtonDisable (btnApply);
    		} else {
    			SetGui.SetButtonEnable (btnApply);
    		}
        }
	}

	public void OnTouchSelectLanguage(int index) {
		if (lang_idx == index) {
			return;
		}

		gl.PlaySound_ClickButton ();

		lang_idx = index;
		UpdateView ();
	}

	public void OnTouchClose()
	{
        if (Application.loadedLevelName.Equals("Title") || Application.loadedLevelName.Equals("CompanyLogo"))
        {
            return;
        }

		gl.PlaySound_ClosingPage ();
		Destroy (this.gameObject);
	}

	public void OnTouchApply()
	{
		gl.Language = lang_idx;
		PlayerPrefs.SetInt ("CHECK_LANGUAGE", gl.Language);
		gl.LanguageDataReInit ();

        if (Application.loadedLevelName.Equals("Title") || Application.loadedLevelName.Equals("CompanyLogo"))
        {
            // On the start-up scenes the title view refreshes itself; elsewhere each scene manager
            // updates its own labels.
            GameObject refVC = GameObject.Find("TitleVC");
            refVC.SendMessage("updateView", SendMessageOptions.DontRequireReceiver);
        } else
        {
            SceneLoader.MainButtonMgr.UpdateMenuText();
            SceneLoader.Pmgr.UpdateRouteInfoCityText();
            SceneLoader.Cmgr.SetCityLabel();
        }

		gl.PlaySound_ClosingPage ();
		Destroy (this.gameObject);
	}

	public void OnTouchDebug() {
		Debug.Log("#\tD E B U G\t#");
	}
}
