/*
 * Steps through the setup panels (game settings, background cities, main hub and company
 * registration) by deactivating one panel object and activating the next or previous one. Going
 * back from game settings loads the Title scene instead.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	public GameObject _GameSetting;
	public GameObject _SelectBackgroundCities;
	public GameObject _SelectMainHub;
	public GameObject _RegisterCompany;
	
	public void OnBackByGameSetting ()
	{
		Application.LoadLevel ("Title");
	}
	public void OnNextByGameSetting ()    
	{
		_GameSetting.SetActive (false);
		_SelectBackgroundCities.SetActive (true);
	}
	
	public void OnBackBySelectBackgroundCities ()
	{
		_SelectBackgroundCities.SetActive (false);
		_GameSetting.SetActive (true);
	}
	public void OnNextBySelectBackgroundCities ()
	{
		_SelectBackgroundCities.SetActive (false);
		_SelectMainHub.SetActive (true);
		// Shows on the map only the cities whose CitySelection entry is 1, matched index for index
		// with Pmgr.cities, then refreshes the city labels.
		for(int i=0; i < SceneLoader.gl.CitySelection.Length; i++)
		{
			if(SceneLoader.gl.CitySelection[i] == 1)
			{
				SceneLoader.Pmgr.cities[i].gameObject.SetActive(true);
			}
			else
			{
				SceneLoader.Pmgr.cities[i].gameObject.SetActive(false);
			}
		}
		SceneLoader.Cmgr.SetCityLabel();
	}
	
	public void OnBackBySelectMainHub ()
	{
		_SelectMainHub.SetActive (false);
		_SelectBackgroundCities.SetActive (true);
	}
	public void OnNextBySelectMainHub ()
	{
		_SelectMainHub.SetActive (false);
		_RegisterCompany.SetActive (true);
	}
	
	public void OnBackByRegisterCompany ()
	{
		_RegisterCompany.SetActive (false);
		_SelectMainHub.SetActive (true);
	}
	public void OnNextByRegisterCompany ()
	{
		
	}
}
