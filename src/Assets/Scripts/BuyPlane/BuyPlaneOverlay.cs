/*
 * Shows the spec card for the plane model picked for purchase. Labels are localized once in Awake.
 * The name, length, height and wing span of the model at gl.BuyPlaneIdx are refreshed on each
 * enable, so reopening the card for another model shows that model's values. During the tutorial
 * the close button is disabled.
 */
using UnityEngine;

public class BuyPlaneOverlay : MonoBehaviour {
	public UnityEngine.UI.Text textPlaneName;
	public UnityEngine.UI.Text textLength;
	public UnityEngine.UI.Text textLengthValue;
	public UnityEngine.UI.Text textHeight;
	public UnityEngine.UI.Text textHeightValue;
	public UnityEngine.UI.Text textWingSpan;
	public UnityEngine.UI.Text textWingSpanValue;
	public UnityEngine.UI.Text textNext;
	public UnityEngine.UI.Button buttonNext;
	public UnityEngine.UI.Button buttonClose;

	private Global gl;
	
	void Awake() {
		gl = SceneLoader.gl;

		Etc.Classes.Lang.Lang lang_mgr = new Etc.Classes.Lang.Lang("language", "buy_plane_" + gl.Language);
		textLength.text = lang_mgr.getString("length");
		textHeight.text = lang_mgr.getString("height");
		textWingSpan.text = lang_mgr.getString("wing_span");
		textNext.text = lang_mgr.getString("next");
		
		if (gl.TutorialOn)
		{
			SetGui.SetButtonDisable(buttonClose);
		}
	}

	void  OnEnable() {
		// Awake runs before the first OnEnable, so gl is already set here. gl.BuyPlaneIdx must be
		// a valid PlaneInfo index whenever the object is enabled.
		textPlaneName.text = gl.PlaneInfo[gl.BuyPlaneIdx].name;
		textLengthValue.text = gl.PlaneInfo[gl.BuyPlaneIdx].length + "m";
		textHeightValue.text = gl.PlaneInfo[gl.BuyPlaneIdx].height + "m";
		textWingSpanValue.text = gl.PlaneInfo[gl.BuyPlaneIdx].wing_span + "m";
	}
}
