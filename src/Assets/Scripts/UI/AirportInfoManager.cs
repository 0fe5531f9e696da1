/*
 * Fills the airport info panel for the city in gl.SelectedCityforAirport, reading everything from
 * the Global component that Awake finds by tag. OnEnable redraws through updateView, then shows
 * the route and company-list buttons unless gl.IsAirportFromMakeRoute is set. updateView sets the
 * localized labels, the buy/upgrade button's sprites and visibility, the owner, slot, traffic and
 * route figures, and the sub-business icons. It then enables or disables the buttons by tutorial
 * state. getRouteNuminAirport supplies the per-airport route counts, and Help opens a help
 * sub-view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Etc.Classes.Lang;

public class AirportInfoManager : MonoBehaviour {

	private Global gl;
	public Text textAirportLevel;
	public Text textAirportName;
	public Button buttonAirportSetting;
	public Text textOwner;
	public Text textUsedSlot;
	public Text textTotalSlot;
	public Text textPassenger;
	public Text textCargo;
	public Button buttonShowRoute;
	public Text textTotalRouteText;
	public Text textTotalRoute;
	public Text textMyRouteText;
	public Text textMyRoute;
	public Button buttonCompanyList;
	public Button buttonBuyAirport;
	public Button buttonSubBusiness;
	public Image imageHotel;
	public Image imageLimousine;
	public Image imageTravel;
	public Button buttonAirportDesign;

	public Sprite spriteBuyAirport;
	public Sprite spriteBuyAirportDn;
	public Sprite spriteUpgradeAirport;
	public Sprite spriteUpgradeAirportDn;
	public Sprite spriteHotelOn;
	public Sprite spriteHotelOff;
	public Sprite spriteLimousineOn;
	public Sprite spriteLimousineOff;
	public Sprite spriteTravelOn;
	public Sprite spriteTravelOff;

	void Awake(){

		gl = GameObject.FindWithTag ("Global").GetComponent<Global>();
	}

	void OnEnable () {

		updateView ();

		if(gl.IsAirportFromMakeRoute){
			buttonShowRoute.gameObject.SetActive(false);
			buttonCompanyList.gameObject.SetActive(false);
		} else {
			buttonShowRoute.gameObject.SetActive(true);
			buttonCompanyList.gameObject.SetActive(true);
		}
	}

	public void updateView() {

		// If gl was never found, the method leaves every label and button as it is.
		if(gl == null){
			return;
		}

		Lang lang = new Lang ("language", "airport_ui_" + gl.Language.ToString ());
		this.textTotalRouteText.text = lang.getString ("totalroute");
		this.textMyRouteText.text = lang.getString ("myroute");

		// Outside the tutorial, the sub-business button is enabled when row 0 of UserAirport shows
		// an owned slot here, or an existing hotel, limousine or travel agency; during the
		// tutorial it is always disabled.
		if (gl.TutorialOn == false) {
			if(gl.UserAirport[0,gl.SelectedCityforAirport].owned_slot > 0){
				SetGui.SetButtonEnable(buttonSubBusiness);
			} else if(gl.UserAirport[0, gl.SelectedCityforAirport].hotel == 1
				|| gl.UserAirport[0, gl.SelectedCityforAirport].limousine == 1
				|| gl.UserAirport[0, gl.SelectedCityforAirport].travel_agency == 1){
				SetGui.SetButtonEnable(buttonSubBusiness);
			} else {
				SetGui.SetButtonDisable(buttonSubBusiness);
			}
		} else {
			SetGui.SetButtonDisable(buttonSubBusiness);
		}

		// own holds a 1-based company index, with 0 meaning unowned (see the "National" branch
		// below), so comparing it with CompanyIndex+1 tests whether the current company owns this
		// airport.
		if(gl.AirportInfo[gl.SelectedCityforAirport].own == gl.CompanyIndex+1){
			buttonAirportSetting.gameObject.SetActive(true);

			// Levels below 7 can be upgraded; at 7 or above the button is hidden.
			if(gl.AirportInfo[gl.SelectedCityforAirport].level < 7){
				buttonBuyAirport.image.sprite = spriteUpgradeAirport;
				SpriteState spriteState = new SpriteState();
				spriteState.pressedSprite = spriteUpgradeAirportDn;
				buttonBuyAirport.spriteState = spriteState;

				// The upgrade stays hidden until its turn arrives, e.g. with upgrade_turn 12 and
				// TurnNum 10 it is hidden, and with TurnNum 12 it shows.
				if(gl.AirportInfo[gl.SelectedCityforAirport].upgrade_turn > gl.TurnNum) {
					buttonBuyAirport.gameObject.SetActive(false);
				} else {
					buttonBuyAirport.gameObject.SetActive(true);
				}
			} else {
				buttonBuyAirport.gameObject.SetActive(false);
			}
		} else {
			// An unowned airport gets the buy sprites; an airport owned by another company hides
			// the button, and the settings button is hidden in both cases.
			if(gl.AirportInfo[gl.SelectedCityforAirport].own == 0){
				buttonBuyAirport.image.sprite = spriteBuyAirport;
				SpriteState spriteState = new SpriteState();
				spriteState.pressedSprite = spriteBuyAirportDn;
				buttonBuyAirport.spriteState = spriteState;
				buttonBuyAirport.gameObject.SetActive(true);
			} else {
				buttonBuyAirport.gameObject.SetActive(false);
			}
			buttonAirportSetting.gameObject.SetActive(false);
		}

		textAirportName.text = string.Format("{0}({1})", gl.AirportInfo[gl.SelectedCityforAirport].name, gl.AirportInfo[gl.SelectedCityforAirport].code) ;

		// level is stored from 0, so level 0 is shown as "1".
		this.textAirportLevel.text = string.Format("{0}", (gl.AirportInfo [gl.SelectedCityforAirport].level + 1).ToString ());

		if (gl.AirportInfo [gl.SelectedCityforAirport].own > 0) {
			this.textOwner.text = string.Format ("{0}", gl.CompanyName [gl.AirportInfo [gl.SelectedCityforAirport].own - 1]);
		} else {
			this.textOwner.text = "National";
		}
		this.textUsedSlot.text = string.Format ("{0} ", gl.AirportInfo [gl.SelectedCityforAirport].used_slot.ToString ());
		// This uses textUsedSlot's preferredWidth, which depends on the text set just above, so
		// the total-slot label sits right after the used count; setting the text after this line
		// would leave the label misplaced.
		this.textTotalSlot.rectTransform.localPosition = new Vector2(this.textUsedSlot.rectTransform.localPosition.x + this.textUsedSlot.preferredWidth, this.textTotalSlot.rectTransform.localPosition.y);
		this.textTotalSlot.text = string.Format("/ {0}", gl.AirportInfo[gl.SelectedCityforAirport].total_slot.ToString());
		this.textPassenger.text = string.Format ("{0}", Currency.currency(gl.AirportInfo [gl.SelectedCityforAirport].passanger_num));
		this.textCargo.text = string.Format ("{0}", Currency.currency(gl.AirportInfo [gl.SelectedCityforAirport].cargo_ton));
		this.textTotalRoute.text = string.Format ("{0}", Currency.currency(gl.AirportInfo [gl.SelectedCityforAirport].route_num));
		// Classify 0 counts passenger routes and 1 counts cargo routes of player 0; for example, 3
		// and 2 are shown as "3/2/5".
		int p_pax = getRouteNuminAirport (0, gl.SelectedCityforAirport, gl.SelectedAirportforAirport, 0);
		int p_cgo = getRouteNuminAirport (0, gl.SelectedCityforAirport, gl.SelectedAirportforAirport, 1);
		this.textMyRoute.text = string.Format ("{0}/{1}/{2}", p_pax.ToString (), p_cgo.ToString (), (p_pax + p_cgo).ToString ());

		if (gl.UserAirport [0, gl.SelectedCityforAirport].hotel > 0) {
			imageHotel.sprite = spriteHotelOn;
		} else {
			imageHotel.sprite = spriteHotelOff;
		}

		if (gl.UserAirport [0, gl.SelectedCityforAirport].limousine > 0) {
			imageLimousine.sprite = spriteLimousineOn;
		} else {
			imageLimousine.sprite = spriteLimousineOff;
		}

		if (gl.UserAirport [0, gl.SelectedCityforAirport].travel_agency > 0) {
			imageTravel.sprite = spriteTravelOn;
		} else {
			imageTravel.sprite = spriteTravelOff;
		}

		// This runs after the visibility choices above, so in the tutorial these four buttons end
		// up disabled whatever the ownership branch decided.
		if (gl.TutorialOn) {
			SetGui.SetButtonDisable(buttonBuyAirport);
			SetGui.SetButtonDisable(buttonCompanyList);
			SetGui.SetButtonDisable(buttonShowRoute);
			SetGui.SetButtonDisable(buttonAirportSetting);
		} else {
			SetGui.SetButtonEnable(buttonBuyAirport);
			SetGui.SetButtonEnable(buttonCompanyList);
			SetGui.SetButtonEnable(buttonShowRoute);
			SetGui.SetButtonEnable(buttonAirportSetting);
		}
	}

	/// <summary>
	/// Scans the first RouteNum[_player] entries of Route[_player] and counts those of the given
	/// classify whose start (index 0) or end (index 1) matches both city and airport; because of
	/// the ||, a route with both ends here counts once.
	/// </summary>
	int getRouteNuminAirport( int  _player, int _city, int _airport, int _classify){
		
		int inAirportRouteNum = 0;
		
		for (int i = 0; i < gl.RouteNum[_player]; i++) {
			if(gl.Route[_player][i].classify == _classify){
				if((gl.Route[_player][i].city[0] == _city && gl.Route[_player][i].airport[0] == _airport)
					|| (gl.Route[_player][i].city[1] == _city && gl.Route[_player][i].airport[1] == _airport)){
					inAirportRouteNum++;
				}
			}
		}

		return inAirportRouteNum;
	}
	
		/// <summary>
		/// Resets HelpNum when gl exists, plays the help sound, flags IsAirportSubView and
		/// instantiates the HelpVC prefab from Resources.
		/// </summary>
		public void Help(){
			if(gl != null) {
				gl.HelpNum = 0;
			}
			gl.PlaySound_HelpButton();
			gl.IsAirportSubView = true;
			GameObject prefab = (GameObject)Resources.Load ("SubView/HelpVC");
			Instantiate (prefab);
		}
}
