/*
 * Runs the airport window for three side businesses in the selected city: hotel, limousine and
 * travel agency. Start caches the AirportUIManager and fills the panels. Each button handler
 * records which business was pressed and whether it is already owned, then SelectItem opens a
 * priced confirmation box. When the player confirms, closeMessageYes picks a buy or sell request,
 * and response changes the ownership flag and company cash in gl, then redraws this window, the
 * money display and the AirportUIManager totals. Buying costs the city's full price; selling
 * returns 90% of that same price, truncated to an integer.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.TGlib.XmlLib;
using Etc.Classes.Lang;

//================================
// 부대사업 관리자
//================================
public class SubBusinessManager : NetworkObject
{
	/// <summary>
	/// Chosen in closeMessageYes from sub_biz_sell and read back by response to decide whether
	/// ownership is set or cleared.
	/// </summary>
	private enum REQUEST { BUY_SUBBIZ, SELL_SUBBIZ }

	/// <summary>
	/// Found in Start through the object tagged UICanvas; response calls its updateTotalView after
	/// every purchase or sale, so that tagged object must exist when this window starts.
	/// </summary>
	private AirportUIManager _AirportUIManager;

	//윈도우 오브젝트
	public Text textTitle;
	public Image imageHotelFrame;
	public Image imageLimousineFrame;
	public Image imageTravelFrame;
	public Button buttonHotel;
	public Button buttonLimousine;
	public Button buttonTravel;


	// 버튼이미지 스프라이트 모음
	public Sprite spriteBuyFrame;
	public Sprite spriteSellFrame;
	public Sprite spriteIconCash;
	public Sprite spriteIconArrowUp;
	public Sprite spriteIconBar;
	public Sprite spriteIconArrowDown;
	/// <summary>
	/// spriteSell and spriteBuy become the button image for owned and unowned businesses; the
	/// arrow-up, bar and arrow-down icons follow the sign of the monthly profit.
	/// </summary>
	public Sprite spriteBuy;
	public Sprite spriteSell;

	/// <summary>
	/// Localized price label, filled by updateText and used as the prefix of every confirmation
	/// message SelectItem builds; it stays null until updateText has run.
	/// </summary>
	private string text_price;
	/// <summary>
	/// 0 is the hotel, 1 the limousine and 2 the travel agency; set by the button handlers and read
	/// by SelectItem and response.
	/// </summary>
	private int selected_sub_biz;
	/// <summary>
	/// True when the pressed business was already owned at click time, so confirming sells it;
	/// false means confirming buys it.
	/// </summary>
	private bool sub_biz_sell;

	REQUEST request_idx;

	void Start()
	{
		_AirportUIManager = GameObject.FindWithTag("UICanvas").GetComponent<AirportUIManager>();
		updateView();
		updateText();
	}


	//================================
	// 가지고 있는지 여부(판매/구매) 에 따른 뷰 셋팅
	//================================
	void updateView()
	{
		// Built from the current gl.Language on every call, and response reruns updateView after
		// each trade, so the panels are redrawn in the current language.
		Lang language =  new Lang("language","subbusiness_" + gl.Language);	

		//호텔
		if(gl.UserAirport[0,gl.SelectedCityforAirport].hotel > 0)
		{
			// Any positive hotel value counts as owned: the panel shows the monthly profit instead
			// of a price, and the button switches to selling.
			imageHotelFrame.sprite = spriteBuyFrame;
			imageHotelFrame.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/buy_busi1");
			imageHotelFrame.transform.FindChild("TextCost").GetComponent<Text>().text = "$" + Currency.currency(gl.UserAirport[0,gl.SelectedCityforAirport].hotel_profit) + "K/" + language.getString("month");
			
			// The icon follows the profit's sign: above zero an up arrow, below zero a down arrow,
			// exactly zero a bar.
			if(gl.UserAirport[0,gl.SelectedCityforAirport].hotel_profit > 0)
				imageHotelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconArrowUp;
			else if(gl.UserAirport[0,gl.SelectedCityforAirport].hotel_profit < 0)
				imageHotelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconArrowDown;
			else
				imageHotelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconBar;
				
			buttonHotel.image.sprite = spriteSell;
			buttonHotel.transform.FindChild("Text").GetComponent<Text>().text = language.getString("sell");	
		}
		else
		{
			// Not owned: the panel shows the city's purchase price with the cash icon, the _off
			// artwork and a buy button.
			imageHotelFrame.sprite = spriteSellFrame;
			imageHotelFrame.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/buy_busi1_off");
			imageHotelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconCash;
			imageHotelFrame.transform.FindChild("TextCost").GetComponent<Text>().text = "$" + Currency.currency(gl.City[gl.SelectedCityforAirport].hotel_price) + "K";		
			buttonHotel.image.sprite = spriteBuy;
			buttonHotel.transform.FindChild("Text").GetComponent<Text>().text = language.getString("buy");			
		}

		//리무진
		if(gl.UserAirport[0,gl.SelectedCityforAirport].limousine > 0)
		{
			// The limousine and travel agency panels repeat the hotel logic field for field, so a
			// change to one block usually needs the same change in the other two.
			imageLimousineFrame.sprite = spriteBuyFrame;
			imageLimousineFrame.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/buy_busi2");		
			imageLimousineFrame.transform.FindChild("TextCost").GetComponent<Text>().text = "$" + Currency.currency(gl.UserAirport[0,gl.SelectedCityforAirport].limousine_profit) + "K/" + language.getString("month");
			
			if(gl.UserAirport[0,gl.SelectedCityforAirport].limousine_profit > 0)
				imageLimousineFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconArrowUp;
			else if(gl.UserAirport[0,gl.SelectedCityforAirport].limousine_profit < 0)
				imageLimousineFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconArrowDown;
			else
				imageLimousineFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconBar;
				
			buttonLimousine.image.sprite = spriteSell;
			buttonLimousine.transform.FindChild("Text").GetComponent<Text>().text = language.getString("sell");	
		}
		else 
		{
			imageLimousineFrame.sprite = spriteSellFrame;
			imageLimousineFrame.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/buy_busi2_off");	
			imageLimousineFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconCash;
			imageLimousineFrame.transform.FindChild("TextCost").GetComponent<Text>().text = "$" + Currency.currency(gl.City[gl.SelectedCityforAirport].limousine_price) + "K";
			buttonLimousine.image.sprite = spriteBuy;
			buttonLimousine.transform.FindChild("Text").GetComponent<Text>().text = language.getString("buy");
		}

		//트레블
		if(gl.UserAirport[0,gl.SelectedCityforAirport].travel_agency > 0)
		{
			imageTravelFrame.sprite = spriteBuyFrame;
			imageTravelFrame.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/buy_busi3");	
			imageTravelFrame.transform.FindChild("TextCost").GetComponent<Text>().text = "$" + Currency.currency(gl.UserAirport[0,gl.SelectedCityforAirport].travel_agency_profit) + "K/" + language.getString("month");
			
			if(gl.UserAirport[0,gl.SelectedCityforAirport].travel_agency_profit > 0)
				imageTravelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconArrowUp;
			else if(gl.UserAirport[0,gl.SelectedCityforAirport].travel_agency_profit < 0)
				imageTravelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconArrowDown;
			else
				imageTravelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconBar;
				
			buttonTravel.image.sprite = spriteSell;
			buttonTravel.transform.FindChild("Text").GetComponent<Text>().text = language.getString("sell");	
		}
		else
		{
			imageTravelFrame.sprite = spriteSellFrame;			
			imageTravelFrame.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/buy_busi3_off");	
			imageTravelFrame.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = spriteIconCash;
			imageTravelFrame.transform.FindChild("TextCost").GetComponent<Text>().text = "$" + Currency.currency(gl.City[gl.SelectedCityforAirport].travel_agency_price) + "K";
			buttonTravel.image.sprite = spriteBuy;
			buttonTravel.transform.FindChild("Text").GetComponent<Text>().text = language.getString("buy");	
		}
	}




	//==================================
	// 텍스트 업데이트
	//==================================
	public void updateText() 
	{
		// Returns before touching any text when gl is null; updateView has no such check.
		if(gl == null)
			return;

		// 언어 xml 필요한 텍스트 가져오기
		Lang language =  new Lang("language","subbusiness_" + gl.Language);		
			
		textTitle.text = language.getString("title");
		imageHotelFrame.transform.FindChild("Text").GetComponent<Text>().text = language.getString("hotel");
		imageLimousineFrame.transform.FindChild("Text").GetComponent<Text>().text = language.getString("limousine");
		imageTravelFrame.transform.FindChild("Text").GetComponent<Text>().text = language.getString("travel");

		// Cached here because SelectItem formats its messages without building its own Lang.
		text_price = language.getString("price");
	}


	//==================================
	//각종 버튼 눌렀을 때 
	//==================================
	public void SetHotel()
	{		
		// Ownership is read at click time and stored; closeMessageYes later acts on this stored
		// choice, not on a fresh read.
		selected_sub_biz = 0;

		if(gl.UserAirport[0,gl.SelectedCityforAirport].hotel > 0)
			sub_biz_sell = true;
		else 
			sub_biz_sell = false;

		SelectItem();
	}

	public void SetLimousine()
	{
		selected_sub_biz = 1;

		if(gl.UserAirport[0,gl.SelectedCityforAirport].limousine > 0)
			sub_biz_sell = true;
		else 
			sub_biz_sell = false;

		SelectItem();
	}

	public void SetTravel()
	{
		selected_sub_biz = 2;
		if(gl.UserAirport[0,gl.SelectedCityforAirport].travel_agency > 0)
			sub_biz_sell = true;
		else 
			sub_biz_sell = false;

		SelectItem();
	}


	//================================
	// 사업 구매 , 사업 판매 
	//================================

	void SelectItem()
	{
		// 해당 도시 가격으로 설정하기
		int sub_biz_cost=0;
		// Reads the full city price for the chosen business; an index outside 0 to 2 leaves the
		// cost at 0.
		if(selected_sub_biz == 0) 
		{
			sub_biz_cost = gl.City[gl.SelectedCityforAirport].hotel_price;
			
		}
		else if(selected_sub_biz == 1) 
		{
			sub_biz_cost = gl.City[gl.SelectedCityforAirport].limousine_price;
			
		}
		else if(selected_sub_biz == 2) 
		{
			sub_biz_cost = gl.City[gl.SelectedCityforAirport].travel_agency_price;
		}

		// Selling shows 90% of the price. The cast truncates the float product, so a price of 15
		// gives 13.5 and then 13. response repeats the same expression, so the figure shown
		// matches the cash credited.
		if(sub_biz_sell) 
		{
			//판매금액 90%
			sub_biz_cost = (int) (sub_biz_cost * 0.9f);
			// The amount goes through Currency.currency and is framed as the price label, a dollar
			// sign, the amount and a K suffix, the same suffix updateView uses.
			gl.MessageAdd = string.Format("{0} ${1}K", text_price, Currency.currency(sub_biz_cost));
			showMessageBox(gl.MSG_TYPE_YESNO, 105);

		}
		else 
		{
			//금액부족 체크
			if(sub_biz_cost > gl.CompanyCash[0])
			{				
				// Only a price strictly above the cash is refused, so cash exactly equal to the
				// price still reaches the purchase prompt.
				showMessageBox(gl.MSG_TYPE_ERROR, 44);
			}
			else 
			{
				gl.MessageAdd = string.Format("{0} ${1}K", text_price, Currency.currency(sub_biz_cost));
				showMessageBox(gl.MSG_TYPE_YESNO, 30);
			}
		}
	}


	//================================
	// 닫기 
	//================================
	public void Close()
	{	
		gl.PlaySound_ClosingPage();	
		
		gl.IsAirportSubView = false;
		// Destroys the parent object, so the whole window goes, not only this component;
		// IsAirportSubView is cleared before that.
		Destroy(transform.parent.gameObject);
	}



	//================================
	// 예를 눌렀을때 
	//================================	
	protected override void closeMessageYes()
	{
		// After the base handling, the stored sub_biz_sell alone decides whether this confirmation
		// becomes a sell or a buy.
		base.closeMessageYes();

		if(sub_biz_sell)
			request_idx = REQUEST.SELL_SUBBIZ;
		else 
			request_idx = REQUEST.BUY_SUBBIZ;

		response();
	}


	//================================
	// 응답
	//================================
	void response()
	{
		if(request_idx == REQUEST.BUY_SUBBIZ) 
		{		
			showDelayMessageBox(gl.MSG_TYPE_INFO, 26);

			if(selected_sub_biz == 0)
			{
				// Ownership is stored as 1 when bought and 0 when sold, which matches the
				// greater-than-zero tests in updateView and the Set handlers; buying debits the
				// full city price.
				gl.UserAirport[0,gl.SelectedCityforAirport].hotel = 1;
				gl.CompanyCash[0] -= gl.City[gl.SelectedCityforAirport].hotel_price;
			}
			else if(selected_sub_biz == 1)
		   	{
		   		gl.UserAirport[0,gl.SelectedCityforAirport].limousine = 1;		   		
				gl.CompanyCash[0] -= gl.City[gl.SelectedCityforAirport].limousine_price;
			}
			else if(selected_sub_biz == 2) 
			{
				gl.UserAirport[0,gl.SelectedCityforAirport].travel_agency = 1;
				gl.CompanyCash[0] -= gl.City[gl.SelectedCityforAirport].travel_agency_price;
			}

			// These three refreshes bring this window, the money display and the AirportUIManager
			// totals in line with the new gl values; the sell branch ends the same way.
			updateView();	
			UpdateMoneyView();
			_AirportUIManager.updateTotalView();		

		}
		else if(request_idx == REQUEST.SELL_SUBBIZ) 
		{
			showDelayMessageBox(gl.MSG_TYPE_INFO, 26);

			if(selected_sub_biz == 0)
			{
				gl.UserAirport[0,gl.SelectedCityforAirport].hotel = 0;
				// Credits (int)(price * 0.9f), the same truncated figure the confirmation box
				// showed.
				gl.CompanyCash[0] += (int)(gl.City[gl.SelectedCityforAirport].hotel_price * 0.9f);
			}
			else if(selected_sub_biz == 1)
		   	{
		   		gl.UserAirport[0,gl.SelectedCityforAirport].limousine = 0;
				gl.CompanyCash[0] += (int)(gl.City[gl.SelectedCityforAirport].limousine_price * 0.9f);
			}
			else if(selected_sub_biz == 2) 
			{
				gl.UserAirport[0,gl.SelectedCityforAirport].travel_agency = 0;
				gl.CompanyCash[0] += (int)(gl.City[gl.SelectedCityforAirport].travel_agency_price * 0.9f);
			}
			updateView();	
			UpdateMoneyView();
			_AirportUIManager.updateTotalView();			
		}		
	}
}
