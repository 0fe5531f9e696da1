/*
 * Shows the price and result of upgrading the selected city's airport, and carries out the
 * upgrade. Start fills the fixed texts, then runs Response with GET_AIRPORT_INFO to price the next
 * level and show its total slots; updateCost then enables the button only when cash covers that
 * price. UpgradeAirport asks for confirmation, closeMessageYes reacts only to box 115, and
 * Response with UPGRADE_AIRPORT marks the order, debits the cash, sets the finishing turn three
 * turns ahead, refreshes the money and totals views, and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.TGlib.XmlLib;
using Etc.Classes.Lang;

//================================
// 공항 업그레이드 관리자
//================================
public class UpgradeAirportManager : NetworkObject 
{	
	const int UpgradeAirportTime = 7200;
	enum REQUEST { GET_AIRPORT_INFO, UPGRADE_AIRPORT }

	//윈도우 오브젝트
	public Text textTitle;	
	public Image imageAirport;
	public Text textUpgradeLevel;
	public Text textUpgradeSlot;	
	public Text textUpgradeTime;
	public Text textUpgradeCost;
	public Button buttonUpgrade;	

	/// <summary>
	/// Computed in the GET_AIRPORT_INFO branch from the current level, then reused by updateCost,
	/// UpgradeAirport and the debit, so that branch must run first, as Start makes it do.
	/// </summary>
	int upgradeCost;		

	REQUEST request_idx;

	void Start()
	{
		//텍스트 갱신
		updateView();	
		request_idx = REQUEST.GET_AIRPORT_INFO;
		Response();		
	}



	//==================================
	// 텍스트 업데이트
	//==================================
	void updateView() 
	{	
		// 언어 xml 필요한 텍스트 가져오기
		Lang language =  new Lang("language","upgradeairport_" + gl.Language);		
		textTitle.text = language.getString("title");
		// The image and the label both use level + 2, the same offset the slot formula in Response
		// uses.
		imageAirport.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Airport/airport_up" + (gl.AirportInfo[gl.SelectedCityforAirport].level+2).ToString());
		textUpgradeLevel.text = language.getString("level") + (gl.AirportInfo[gl.SelectedCityforAirport].level+2).ToString();		
		textUpgradeTime.text = "3 " + language.getString("month");
		textUpgradeSlot.text = string.Empty;
		textUpgradeCost.text = string.Empty;

		buttonUpgrade.transform.FindChild("Text").GetComponent<Text>().text = language.getString("upgrade");
	}


	void updateCost() 
	{		
		textUpgradeCost.text = Currency.currency(upgradeCost) + "K";

		// Cash equal to the cost counts as enough; otherwise the button is grayed and made
		// non-interactable.
		if(gl.CompanyCash[0] >= upgradeCost) 
		{
			buttonUpgrade.interactable = true;
			buttonUpgrade.image.color = Color.white;
		}
		else 
		{
			buttonUpgrade.interactable = false;
			buttonUpgrade.image.color = Color.gray;
		}		
	}

	


	//================================
	// 공항 업그레이드 
	//================================	
	public void UpgradeAirport() 
	{		
		if(gl.CompanyCash[gl.CompanyIndex] < upgradeCost)
		{
			showMessageBox(gl.MSG_TYPE_ERROR, 44);
		}	
		else 
		{
			showMessageBox(gl.MSG_TYPE_YESNO, 115);
		}	
	}



	//================================
	// 닫기 
	//================================
	public void Close()
	{	
		gl.PlaySound_ClosingPage();
		
		gl.IsAirportSubView = false;
		Destroy(transform.parent.gameObject);
	}



	//================================
	// 예를 눌렀을때 
	//================================	
	protected override void closeMessageYes()
	{
		base.closeMessageYes();

		if(gl.MessageIndex == 115) 
		{
			request_idx = REQUEST.UPGRADE_AIRPORT;
			Response();
		}
	}



	//================================
	// 응답
	//================================	
	void Response() 
	{
		if(request_idx == REQUEST.GET_AIRPORT_INFO) 
		{						
			// 지불 비용 계산

			upgradeCost = 0;
			// Levels 0 to 6 each have a fixed price; any other level leaves upgradeCost at 0.
			int level = gl.AirportInfo[gl.SelectedCityforAirport].level;

			if(level == 6) 
			{
				upgradeCost += 1200000;
			}
			else if(level == 5) 
			{
				upgradeCost += 750000;
			}
			else if(level == 4) 
			{
				upgradeCost += 600000;
			}
			else if(level == 3) 
			{
				upgradeCost += 550000;
			}
			else if(level == 2) 
			{
				upgradeCost += 500000;
			}
			else if(level == 1) 
			{
				upgradeCost += 400000;
			}
			else if(level == 0) 
			{
				upgradeCost += 300000;
			}



			//공항 총 슬롯 갯수
			int max_slot = (int) (Mathf.Pow((level+2),1.2f) * 2) * 100;
			// max_slot above is (int)(pow(level + 2, 1.2) * 2) * 100, so level 0 gives about 2.30
			// * 2 = 4.59, truncated to 4, for 400 slots; level 6 replaces the formula's result
			// with 2600.
			if(level == 6) 
				max_slot = 2600;

			Lang language =  new Lang("language","upgradeairport_" + gl.Language);
			textUpgradeSlot.text = language.getString("totalslot") + Currency.currency(max_slot);
			updateCost();
		}
		else if(request_idx == REQUEST.UPGRADE_AIRPORT) 
		{			
			gl.AirportInfo[gl.SelectedCityforAirport].order_status = 3;
			gl.CompanyCash[gl.CompanyIndex] -= upgradeCost;
			// Finishes three turns after the current one, matching the three-month text set in
			// updateView.
			gl.AirportInfo[gl.SelectedCityforAirport].upgrade_turn = gl.TurnNum + 3;
			UpdateMoneyView();
			SceneLoader.AirportScene._AirportUIManager.updateTotalView();

			// Close destroys the window's parent, but Unity's Destroy takes effect at the end of
			// the frame, so the info box call after it still runs.
			Close();
			showMessageBox(gl.MSG_TYPE_INFO, 116);
		}		
	}
}
