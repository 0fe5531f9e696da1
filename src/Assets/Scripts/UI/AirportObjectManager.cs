/*
 * Registers itself as SceneLoader.AirportScene at Start and starts hidden; SetAirportObject
 * toggles it and, in airport view, refreshes the UI totals.
 */
using UnityEngine;

public class AirportObjectManager : MonoBehaviour {

	public AirportUIManager _AirportUIManager;
	
	// Use this for initialization
	void Start () {
		SceneLoader.AirportScene = this;
		this.gameObject.SetActive (false);
	}

	public void SetAirportObject(bool state) {
		this.gameObject.SetActive (state);

		if (SceneLoader.gl.IsAirportView) {
			_AirportUIManager.updateTotalView ();
		}

	}
}
