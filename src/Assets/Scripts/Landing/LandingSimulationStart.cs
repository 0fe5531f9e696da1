/*
 * Shows a localized yes/no prompt naming the first airport in the global state. Yes loads the
 * LandingSimulator scene; No removes the prompt object.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class LandingSimulationStart : MonoBehaviour
{
	public Text textQuestion;
	public Text textYES;
	public Text textNo;
	
	private void Start()
	{
		// Start dereferences SceneLoader.gl without a check, so it must be set before this runs.
		Global global = SceneLoader.gl;
		Lang lang = new Lang("language", "landing_start_" + global.Language);
		
		// The localized question is a format string that receives the airport name.
		textQuestion.text = string.Format(lang.getString("question"), global.AirportInfo[0].name);
		textYES.text = lang.getString("yes");
		textNo.text = lang.getString("no");
	}

	public void OnConfirm()
	{
		Application.LoadLevel("LandingSimulator");
	}
	
	public void OnCancel()
	{
		Destroy(this.gameObject);
	}
}
