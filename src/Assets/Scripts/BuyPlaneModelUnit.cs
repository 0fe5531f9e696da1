/*
 * Shows one aircraft model as a two-sided card that updateUnit fills from gl.PlaneInfo and resets
 * to its front face. A click on either face turns the card with iTween to 90° on Y, where it is
 * edge-on. eventActiveView then finishes the turn to 180° or 0° and swaps which face is active, so
 * the card looks flipped. rotation_event_count gates clicks: a flip starts only while it is 0, and
 * eventCountRotationEdge advances it and wraps it back to 0 after two calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPlaneModelUnit : MonoBehaviour {
	public Sprite spriteCargo;
	public Sprite spriteEconomy;
	public Sprite spritePassengerIcon;
	public Sprite spriteCargoIcon;

	public GameObject front_view;
	public GameObject back_view;

	public Text textFrontName;
	public Text textFrontCost;
	public Image imagePlane;
	public Image imageStopOver;
	public Button buttonFrontCost;
	public Image[] imageFrontClass;

	public Text textBackName;
	public Text textBackCost;
	public Image[] imageBackClass;
	public Image imageBackFrameIcon;
	public Text textMaxPayload;
	public Text textRange;
	public Text textFuelEfficiency;
	public Text textSpeed;
	public Text textSatisfaction;
	public Button buttonBackCost;

	private Global gl;
	private Transform tr;
	/// <summary>
	/// Counts calls to eventCountRotationEdge from 0 to 1, then back to 0.
	/// </summary>
	int rotation_event_count;

	void Awake() {
		gl = SceneLoader.gl;
		tr = transform;
		rotation_event_count = 0;
	}

	public void OnClickFront() {
		if ( rotation_event_count == 0 ) {
			gl.PlaySound_ClickButton();

			// This is only the first half-turn; the oncomplete callback eventActiveView finishes
			// the flip.
			iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 90, 0), "time", 0.1f, "islocal", true,
				"oncomplete", "eventActiveView", "oncompletetarget", gameObject));

			if ( gl.TutorialOn ) {
				if ( gl.TutorialIdx == 8 ) {
					SceneLoader.tutorialMgr.Next();
					SetGui.SetButtonEnable(buttonFrontCost);
				}
			}
		}
	}

	public void OnClickBack() {
		if ( rotation_event_count == 0 ) {
			gl.PlaySound_ClickButton();

			iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 90, 0), "time", 0.1f, "islocal", true,
				"oncomplete", "eventActiveView", "oncompletetarget", gameObject));
		}
	}

	public void eventActiveView() {
		// A card showing its front turns on to 180° to reveal the back, and a card showing its
		// back turns to 0°. The faces are swapped at the start of this second half.
		int deg = (front_view.activeSelf == true) ? 180 : 0;
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, deg, 0), "time", 0.1f, "islocal", true));

		front_view.SetActive(!front_view.activeSelf);
		back_view.SetActive(!back_view.activeSelf);
	}

	public void eventCountRotationEdge() {
		rotation_event_count++;

		if ( rotation_event_count >= 2 ) {
			rotation_event_count = 0;
		}
	}

	public void updateUnit(int model) {
		if ( gl.TutorialOn ) {
			// In the tutorial only the tutorial model (0 or 15) stays clickable, and on that card
			// only the front cost button is disabled. OnClickFront enables it again at tutorial
			// step 8.
			if ( (model != 0 && gl.TutorialBuyPlaneIdx == 0) || (model != 15 && gl.TutorialBuyPlaneIdx == 15) ) {
				SetGui.SetButtonDisable(buttonFrontCost);
				SetGui.SetButtonDisable(buttonBackCost);
				front_view.GetComponent<Button>().interactable = false;
				back_view.GetComponent<Button>().interactable = false;
			}
			else {
				SetGui.SetButtonDisable(buttonFrontCost);
			}
		}

		// Cards are reused across families, so rotation and faces go back to front-up each time.
		tr.localRotation = Quaternion.identity;

		front_view.SetActive(true);
		back_view.SetActive(false);

		imagePlane.sprite = Resources.Load<Sprite>("Sprite/Airplane/" + gl.PlaneInfo[model].name);
		textFrontName.text = gl.PlaneInfo[model].name.ToString();
		textBackName.text = gl.PlaneInfo[model].name.ToString();
		textFrontCost.text = Currency.currency(gl.PlaneInfo[model].price) + "K";
		textBackCost.text = Currency.currency(gl.PlaneInfo[model].price) + "K";

		// classnum 0 means cargo. Class icon 1 shows for classnum 2 or more, and icon 2 only for
		// classnum 3.
		if ( gl.PlaneInfo[model].classnum == 0 ) {
			imageBackClass[0].sprite = imageFrontClass[0].sprite = spriteCargo;
			imageBackFrameIcon.sprite = spriteCargoIcon;
		}
		else {
			imageBackClass[0].sprite = imageFrontClass[0].sprite = spriteEconomy;
			imageBackFrameIcon.sprite = spritePassengerIcon;
		}

		if ( gl.PlaneInfo[model].classnum >= 2 ) {
			imageBackClass[1].enabled = imageFrontClass[1].enabled = true;
		}
		else {
			imageBackClass[1].enabled = imageFrontClass[1].enabled = false;
		}

		if ( gl.PlaneInfo[model].classnum == 3 ) {
			imageBackClass[2].enabled = imageFrontClass[2].enabled = true;
		}
		else {
			imageBackClass[2].enabled = imageFrontClass[2].enabled = false;
		}

		// The stopover icon appears only for passenger models with a range of 9800 km or more.
		if ( gl.PlaneInfo[model].flight_range >= 9800 && gl.PlaneInfo[model].classnum > 0 ) {
			imageStopOver.enabled = true;
		}
		else {
			imageStopOver.enabled = false;
		}

		textMaxPayload.text = gl.PlaneInfo[model].max_payload.ToString();

		if ( gl.DistanceUnits == 0 ) {
			textRange.text = gl.PlaneInfo[model].flight_range.ToString() + "km";
		}
		else {
			textRange.text = gl.Kilometers2Miles(gl.PlaneInfo[model].flight_range).ToString() + "mi";
		}

		textFuelEfficiency.text = string.Format("{0:0.0}", gl.PlaneInfo[model].fuel_efficiency);
		textSpeed.text = string.Format("{0:0.00} mach", gl.PlaneInfo[model].speed);
		// The base matches BuyPlane's satisfaction formula but multiplied by 100 instead of 1000.
		// Preference 0.5 on turn 120 gives 50 / 50, shown as "1%".
		textSatisfaction.text = (int)(gl.PlaneInfo[model].preference * 100.0f / ((float)gl.TurnNum / 12 + 40)) + "%";
    }
}
