/// <summary>
/// Shows one lease card for a plane model, with a front face and a back face of details that flip
/// by rotating the object. A touch on either face turns the card to 90 degrees. At the end of that
/// turn, eventActiveView swaps the active face and turns on to 180 or back to 0. Touches are
/// ignored while rotation_event_count, advanced by eventCountRotationEdge, is nonzero. updateUnit
/// resets the card to its front and fills both faces from the model's PlaneInfo entry.
/// </summary>
public class LeaseModelUnit : UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject front_view;
	public UnityEngine.GameObject back_view;
	
	public UnityEngine.UI.Text textFrontName;
	public UnityEngine.UI.Image imagePlane;
	public UnityEngine.UI.Image imageStopOver;
	public UnityEngine.UI.Image[] imageFrontClass;
	public UnityEngine.UI.Button buttonFrontLease;
	public UnityEngine.UI.Text textFrontLease;
	
	public UnityEngine.UI.Text textBackName;
	public UnityEngine.UI.Image[] imageBackClass;
	public UnityEngine.UI.Button buttonBackLease;
	public UnityEngine.UI.Text textBackLease;
	public UnityEngine.UI.Text textMaxPayload;
	public UnityEngine.UI.Text textRange;
	public UnityEngine.UI.Text textFuelEfficiency;
	public UnityEngine.UI.Text textSpeed;
	public UnityEngine.UI.Text textSatisfaction;
	public UnityEngine.UI.Text textDownPayment;
	public UnityEngine.UI.Text textDownPaymentValue;

	public UnityEngine.UI.Text textMonthlyCost;
	public UnityEngine.UI.Text textMonthlyCostValue;
	
	private Global gl;
	private UnityEngine.Transform tr;

	/// <summary>
	/// Wraps back to 0 on every second call to eventCountRotationEdge; flips start only at 0.
	/// </summary>
	private int rotation_event_count;

	// Use this for initialization
	void Awake() {
		gl = SceneLoader.gl;

		tr = gameObject.transform;
		
		rotation_event_count = 0;
	}
	
	public void OnTouchFront() {
		if ( rotation_event_count == 0 ) {
			gl.PlaySound_ClickButton();
			
			// At 90 degrees the card is edge-on, so the face swap in eventActiveView is not
			// visible.
			iTween.RotateTo(gameObject, iTween.Hash("rotation", new UnityEngine.Vector3(0, 90, 0), "time", 0.1f, "islocal", true, "oncomplete", "eventActiveView", "oncompletetarget", gameObject));
		}
	}
	
	public void OnTouchBack() {
		if ( rotation_event_count == 0 ) {
			gl.PlaySound_ClickButton();			

			iTween.RotateTo(gameObject, iTween.Hash("rotation", new UnityEngine.Vector3(0, 90, 0), "time", 0.1f, "islocal", true, "oncomplete", "eventActiveView", "oncompletetarget", gameObject));
		}
	}
	
	public void eventActiveView() {
		// The target is read before the swap: leaving the front turns on to 180, and leaving the
		// back returns to 0.
		float r = (front_view.activeSelf)?180:0;
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new UnityEngine.Vector3(0, r, 0), "time", 0.1f, "islocal", true));
			
		front_view.SetActive(!front_view.activeSelf);
		back_view.SetActive(!back_view.activeSelf);
	}
	
	public void eventCountRotationEdge() {
		rotation_event_count++;
		if (rotation_event_count >= 2) {
			rotation_event_count = 0;
		}
	}
	
	public void updateUnit( int model ) {
		// Resets rotation and faces so a reused card opens on its front.
		tr.localRotation = UnityEngine.Quaternion.identity;
		front_view.SetActive(true);
		back_view.SetActive(false);
	
		imagePlane.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Sprite/Airplane/"+gl.PlaneInfo[model].name);


		textFrontName.text = gl.PlaneInfo[model].name;
		textBackName.text = gl.PlaneInfo[model].name;

		Etc.Classes.Lang.Lang lang_mgr = new Etc.Classes.Lang.Lang("language", "lease_plane_" + gl.Language);
		textDownPayment.text = lang_mgr.getString("down_payment");
		textMonthlyCost.text = lang_mgr.getString("monthly_cost");
		textFrontLease.text = lang_mgr.getString("lease");
		textBackLease.text = lang_mgr.getString("lease");

		// classnum below 2 hides the second class icon, and any value but 3 hides the third; e.g.
		// classnum 2 shows icons 0 and 1.
		if ( gl.PlaneInfo[model].classnum < 2 ) {
			imageFrontClass[1].enabled = imageBackClass[1].enabled = false;
		}
		else {
			imageFrontClass[1].enabled = imageBackClass[1].enabled = true;
		}

		if ( gl.PlaneInfo[model].classnum != 3 ) {
			imageFrontClass[2].enabled = imageBackClass[2].enabled = false;
		}
		else {
			imageFrontClass[2].enabled = imageBackClass[2].enabled = true;
		}
		
		// The stop-over icon needs a range of at least 9800 and at least one seat class.
		if ( gl.PlaneInfo[model].flight_range >= 9800 && gl.PlaneInfo[model].classnum > 0 ) {
			imageStopOver.enabled = true;
		}
		else {
			imageStopOver.enabled = false;
		}

		textMaxPayload.text = gl.PlaneInfo[model].max_payload.ToString();
		if (gl.DistanceUnits == 0) // km
		{
			textRange.text = gl.PlaneInfo[model].flight_range.ToString()+"km";
		}
		else // miles
		{
			textRange.text = gl.Kilometers2Miles(gl.PlaneInfo[model].flight_range).ToString()+"mi";
		}
		
		textFuelEfficiency.text = string.Format("{0:#.#}", gl.PlaneInfo[model].fuel_efficiency);
		textSpeed.text = string.Format("{0:0.##} mach", gl.PlaneInfo[model].speed);
		// The divisor grows with turns; e.g. preference 20 gives 20*100/40 = 50% at turn 0 and
		// 20*100/50 = 40% at turn 120.
		textSatisfaction.text = (int)(gl.PlaneInfo[model].preference*100.0f/(gl.TurnNum/12.0f+40))+"%";
		// Down payment is 15 percent and monthly cost 1.3 percent of list price, each truncated to
		// int; e.g. price 1000 gives 150 and 13.
		textDownPaymentValue.text = string.Format("$ {0}K", Currency.currency((int)(gl.PlaneInfo[model].price*0.15f)));
		textMonthlyCostValue.text = string.Format("$ {0}K", Currency.currency((int)(gl.PlaneInfo[model].price*0.013f))) + "/" + lang_mgr.getString("month");
	}
}
