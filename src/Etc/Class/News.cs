/*
 * Shows the news page's date, traveler index and fuel price, each with how it changed against the
 * previous entry, and closes the page on back. Start registers the instance as
 * SceneLoader.iNewsVC. UpdateText then fills the three localized menu labels, and UpdateView fills
 * the values; both do nothing when gl is null. Showing the values clears gl.NewNewsCount, and
 * OnTouchBack stores the turn under NEWS_TURN before it destroys the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class News : BaseObject
{
    public Text news_date;      //TimeText
    public Text traveler_index; //Traveler RPK
    public Text traveler_index_change;
    public Text fuel_price;
	public Text fuel_price_change;
	public Image image_traveler_index_change;
	public Image image_fuel_price_change;
    public Sprite[] change_image; // 0 : price_up, 1 : price_down, 2 : no_change

    public Text[] language_label;

    void Start()
    {
		SceneLoader.iNewsVC = this;
        UpdateText();
        UpdateView();
    }

    void UpdateText()
    {
        if (gl == null)
            return;

		Etc.Classes.Lang.Lang df = (new Etc.Classes.Lang.Lang ("language", string.Format("news_{0}", gl.Language)));

		language_label [0].text = df.getString ("news_menu_0");
		language_label [1].text = df.getString ("news_menu_1");
		language_label [2].text = df.getString ("news_menu_2");
		df = null;
    }

    void UpdateView()
    {
        if (gl == null)
            return;

        // Turn 0 is January 1960 and each turn adds one month: TurnNum 25 gives 1960 + 2 and 25 %
        // 12 + 1 = 2, so the text is "1962.02".
        news_date.text = string.Format("{0}.{1:00}", 1960 + gl.TurnNum / 12, gl.TurnNum % 12 + 1); ;
        traveler_index.text = string.Format("{0:F1}", gl.TravelerHistory[0]);		
		// Element 0 is compared with element 1. The text shows the size of the gap and the sprite
		// shows its sign, so this branch needs change_image to hold at least five sprites.
		if(gl.TravelerHistory[0] - gl.TravelerHistory[1]>0)
		{
			image_traveler_index_change.sprite=change_image[3];
			traveler_index_change.text = string.Format("{0:F1}", gl.TravelerHistory[0] - gl.TravelerHistory[1]);
		}
		else if(gl.TravelerHistory[0] - gl.TravelerHistory[1]<0)
		{
			image_traveler_index_change.sprite=change_image[4];
			traveler_index_change.text = string.Format("{0:F1}", gl.TravelerHistory[1] - gl.TravelerHistory[0]);
		}
		else
		{
			image_traveler_index_change.sprite=change_image[2];
			traveler_index_change.text = string.Empty;
		}

        // The price is printed with one decimal between "$" and "K": 3.14 gives "$3.1K", and the
        // change text below uses the same form.
        fuel_price.text = string.Format("${0:F1}K", gl.FuelPriceHistory[0]);
		if(gl.FuelPriceHistory[0] - gl.FuelPriceHistory[1]>0)
		{
			image_fuel_price_change.sprite=change_image[0];
			fuel_price_change.text = string.Format("${0:F1}K", gl.FuelPriceHistory[0] - gl.FuelPriceHistory[1]);
		}
		else if(gl.FuelPriceHistory[0] - gl.FuelPriceHistory[1]<0)
		{
			image_fuel_price_change.sprite=change_image[1];
			fuel_price_change.text = string.Format("${0:F1}K", gl.FuelPriceHistory[1] - gl.FuelPriceHistory[0]);
		}
		else
		{
			image_fuel_price_change.sprite=change_image[2];
			fuel_price_change.text = string.Empty;
		}
        gl.NewNewsCount = 0;

    }

    public void OnTouchBack()
    { 
		SceneLoader.MoneyVCmgr.SendMessage("UpdateNewNewsMark", SendMessageOptions.DontRequireReceiver);
		if (gl != null) 
		{
            gl.PlaySound_ClosingPage();
            // Zero is stored instead of the turn when gl is missing.
            PlayerPrefs.SetInt ("NEWS_TURN", gl.TurnNum);
			SceneLoader.iNewsVC = null;
		} 
		else 
		{
			PlayerPrefs.SetInt ("NEWS_TURN",0);
		}
		Destroy (this.gameObject);
    }
}
