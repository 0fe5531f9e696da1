/*
 * Fills the end-of-flight panel: updateView sets the title, character and localized reason from a
 * FlightInfo result code, and updateReward shows the cash change. OnConfirm unfreezes time and
 * returns to the main scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class LandingResult : MonoBehaviour
{
	public Image	imageCharacter;
	public Image 	imageTitle;
	public Image	imageCash;
	public Text		textDescription;
	public Text		textCash;
	public Text		textConfirm;
	public Sprite[] spriteCharacter;
	public Sprite[] spriteTitle;

	private void Start()
	{
	
	}

	public void updateView(int result_type)
	{
		// Sprite arrays use index 1 for success and 0 for any failure.
		int index = result_type == FlightInfo.LANDING_SUCCCESS ? 1 : 0;

		int language = 0;
		// Without gl, language 0 is used.
		if (SceneLoader.gl != null)
			language = SceneLoader.gl.Language;

		Lang lang = new Lang("language", "landing_result_" + language);

		textConfirm.text = lang.getString("ok");

		imageTitle.sprite = spriteTitle[index];
		imageCharacter.sprite = spriteCharacter[index];

		if (index == 0)
		{
			imageCharacter.rectTransform.anchoredPosition = new Vector2(-197.0f, -4.4f);
			// Codes outside the listed failures leave the description text unchanged.
			if (result_type == FlightInfo.OUT_OF_RANGE)
				textDescription.text = lang.getString("out_of_range");
			else if (result_type == FlightInfo.LANDING_SPEED_FAST)
				textDescription.text = lang.getString("landing_speed_fast");
			else if (result_type == FlightInfo.LANDING_SPEED_SLOW)
				textDescription.text = lang.getString("landing_speed_slow");
			else if (result_type == FlightInfo.VERTICAL_SPEED_FAST)
				textDescription.text = lang.getString("vertical_speed_fast");
			else if (result_type == FlightInfo.CRASH)
				textDescription.text = lang.getString("crash");
			else if (result_type == FlightInfo.NOT_LANDING_GEAR)
				textDescription.text = lang.getString("not_landing_gear");
			else if (result_type == FlightInfo.NOT_FLAP)
				textDescription.text = lang.getString("not_flap");
			else if(result_type == FlightInfo.TIME_OUT)
				textDescription.text = lang.getString("time_out");
		}
		else // Sucess
		{
			imageCharacter.rectTransform.anchoredPosition = new Vector2(-212.7f, -4.4f);
			// Each call moves the cash image and text up another 50. FlightInfo calls this only
			// when the panel first becomes active.
			imageCash.rectTransform.anchoredPosition =
				new Vector2(imageCash.rectTransform.anchoredPosition.x, imageCash.rectTransform.anchoredPosition.y + 50.0f);
			textCash.rectTransform.anchoredPosition =
				new Vector2(textCash.rectTransform.anchoredPosition.x, textCash.rectTransform.anchoredPosition.y + 50.0f);
		}
	}

	public void updateReward(int success)
	{
		// 0 shows the penalty in red; any other value shows the success reward in yellow.
		if(success == 0)
		{
			textCash.color = Color.red;
			textCash.text = "-100K";
		}
		else
		{
			textCash.color = Color.yellow;
			textCash.text = "1,000K";
		}
	}

	public void OnConfirm()
	{
		// flightFinish froze time, so it is restored before the scenes change.
		Time.timeScale = 1.0f;

        Application.LoadLevel("GameMain");
		// Airport is loaded additively on top of GameMain.
		Application.LoadLevelAdditive("Airport");
	}
}
