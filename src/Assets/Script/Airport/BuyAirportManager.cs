/*
 * Prices and buys the airport at gl.SelectedCityforAirport. Start computes the price at once
 * through the GET_AIRPORT_INFO branch of Response, and the buy button is enabled only when
 * gl.CompanyCash[0] covers it. A purchase then needs a yes to a confirmation prompt, which comes
 * back through closeMessageYes.
 */
using UnityEngine;
using UnityEngine.UI;
using Lang = Etc.Classes.Lang.Lang;
using TGNet;

public class BuyAirportManager : NetworkObject
{
	enum REQUEST {
		GET_AIRPORT_INFO,
		BUY_AIRPORT
	}

	private AirportUIManager _AirportUIManager;
	
	public Text textTitle;
	public Image imageAirport;
	public Text textCash;
	public Button buttonBuy;
	/// <summary>
	/// Starts at 0 and is added to only once, in Start. The tiers match the sale price, so level 3
	/// with busi_level 2 and tour_level 1 costs 1,802,000.
	/// </summary>
	private int buyCash;
	private int buyCredit;

	private REQUEST request_idx;

	void Start()
	{
		_AirportUIManager = GameObject.FindWithTag("UICanvas").GetComponent<AirportUIManager>();
		// The sprite name uses level+1, so a level 3 airport loads airport_up4.
		imageAirport.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/airport_up"+(gl.AirportInfo[gl.SelectedCityforAirport].level+1));
		textCash.text = string.Empty;

		updateText();
		request_idx = REQUEST.GET_AIRPORT_INFO;
		Response();
	}

	private void updateView()
	{
		textCash.text = Currency.currency(buyCash)+"K";
		
		if(gl.CompanyCash[0] >= buyCash){
			buttonBuy.interactable = true;
			buttonBuy.image.color = Color.white;
		}
		else{
			buttonBuy.interactable = false;
			buttonBuy.image.color = Color.gray;;
		}
	}

	public void updateText()
	{
		if (gl == null) { return; }
		Lang lang = new Lang ("language", "buyairport_" + gl.Language.ToString());
		textTitle.text = lang.getString ("title");
		buttonBuy.transform.FindChild ("Text").GetComponent<Text> ().text = lang.getString ("buy");
	}

	public void BuyAirport()
	{
		// The cash check is repeated here, so a call with too little cash shows a message instead
		// of the prompt.
		if(gl.CompanyCash[0] < buyCash)
			showMessageBox(2, 44);
		else
		{
			gl.MessageAdd = gl.AirportInfo[gl.SelectedCityforAirport].name;
			showMessageBox(3, 124);
		}
	}

	public void Close()
	{
		gl.PlaySound_ClosingPage();
		gl.IsAirportSubView = false;	// 서브화면 온/오프
		Destroy(transform.parent.gameObject);
	}

	protected override void closeMessageYes()
    {
        base.closeMessageYes();
		
		if (gl.MessageIndex == 124) {
			request_idx = REQUEST.BUY_AIRPORT;
			Response();
		}
    }

	private void Response() {
		if (request_idx == REQUEST.GET_AIRPORT_INFO) {
			int level = gl.AirportInfo[gl.SelectedCityforAirport].level;
			if(level>=7){
				buyCash+=4600000;
			} else if (level>=6) {
				buyCash+=3400000;
			} else if (level == 5) {
				buyCash+=2650000;
			} else if (level == 4) {
				buyCash+=2050000;
			} else if (level == 3) {
				buyCash+=1500000;
			} else if (level == 2) {
				buyCash+=1000000;
			} else if (level == 1) {
				buyCash+=600000;
			} else if (level == 0) {
				buyCash+=300000;
			}
			buyCash+=(int)(gl.City[gl.SelectedCityforAirport].busi_level*2+gl.City[gl.SelectedCityforAirport].tour_level)*400;
			buyCash += 300000;
			updateView();
		} else if (request_idx == REQUEST.BUY_AIRPORT) {
			// Buying takes the full price rather than the 90% paid on a sale, marks the airport
			// owned and closes the panel.
			gl.CompanyCash[0] -= buyCash;
			gl.Credit -= buyCredit;
			gl.AirportInfo[gl.SelectedCityforAirport].own = 1;
			UpdateMoneyView();
			_AirportUIManager.updateTotalView();
			Close();
		}
	}
}
