/*
 * Fills the airport screen's city header with "City, Country" and whole-number business and travel
 * levels for gl.SelectedCityforAirport. It refreshes on enable in airport view and whenever
 * updateView is called; in the tutorial the back button works only at step 22.
 */
using UnityEngine;
using UnityEngine.UI;

public class CItyInfoManager : MonoBehaviour {
	
	public Text textCity;
	public Text textBusiness;
	public Text textTravel;
	
	public Button buttonBack;

	void OnEnable () {
		if(SceneLoader.gl.IsAirportView) {
			updateView();
		}
	}

	public void updateView() {
		textCity.text = string.Format("{0}, {1}", SceneLoader.gl.City[SceneLoader.gl.SelectedCityforAirport].name, SceneLoader.gl.CountryName[SceneLoader.gl.City[SceneLoader.gl.SelectedCityforAirport].country] );
		
		textBusiness.text = ( (int)SceneLoader.gl.City[SceneLoader.gl.SelectedCityforAirport].busi_level).ToString();
		textTravel.text = ( (int)SceneLoader.gl.City[SceneLoader.gl.SelectedCityforAirport].tour_level).ToString();
		
		if(SceneLoader.gl.TutorialOn){
			if(SceneLoader.gl.TutorialIdx == 22){
				SetGui.SetButtonEnable(buttonBack);
			}
			else{
				SetGui.SetButtonDisable(buttonBack);
			}
		}
	}
}
