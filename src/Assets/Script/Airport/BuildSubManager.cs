/*
 * Shows and toggles one of three airport facilities, chosen by gl.SelectedFacility: 4 is the
 * warehouse, 5 the maintenance depot and 6 the lounge. updateView picks the sprite, monthly cost
 * and current state from the player's airport record, and setFacilityInfo turns that state into a
 * build or remove button and sets isBuild. Build then runs Response, which flips the stored state
 * and closes the panel. Removing a warehouse is refused while a matching route uses this airport.
 */
using UnityEngine;
using UnityEngine.UI;
using Lang = Etc.Classes.Lang.Lang;
using TGNet;

public class BuildSubManager : NetworkObject
{
	enum REQUEST
	{
		REQUEST_FACILITY
	}

	private AirportUIManager _AirportUIManager;

	public Image imageTitle;		// 서브 화면 상단 이미지
	public Sprite spriteCargo;
	public Sprite spriteMaintenance;
	public Sprite spriteLounge;

	public Text textTitle;
	public Image imageIcon1;
	public Text textMonthlyCostText;
	public Text textMonthlyCost;
	public Text textBuildCost;
	public Button buttonBuild;
	public Sprite spriteBuild;
	public Sprite spriteRemove;

	/// <summary>
	/// True when the facility is running; Response writes the opposite state, so one button both
	/// builds and removes.
	/// </summary>
	private bool isBuild;

	private REQUEST request_idx;

	void Start()
	{
		_AirportUIManager = GameObject.FindWithTag("UICanvas").GetComponent<AirportUIManager>();
		updateView();
		updateText();
	}

	private void updateView()
	{
		// Any other SelectedFacility value leaves the view untouched.
		if (gl.SelectedFacility == 4)
		{ //창고
			imageTitle.sprite = spriteCargo;
			textMonthlyCost.text = Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].warehouse_cost) + "K";
			setFacilityInfo(gl.UserAirport[0, gl.SelectedCityforAirport].warehouse);
		}
		else if (gl.SelectedFacility == 5)
		{ //정비
			imageTitle.sprite = spriteMaintenance;
			textMonthlyCost.text = Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].mnt_depot_cost) + "K";
			setFacilityInfo(gl.UserAirport[0, gl.SelectedCityforAirport].mnt_depot);
		}
		else if (gl.SelectedFacility == 6)
		{ //라운지
			imageTitle.sprite = spriteLounge;
			textMonthlyCost.text = Currency.currency(gl.AirportInfo[gl.SelectedCityforAirport].lounge_cost) + "K";
			setFacilityInfo(gl.UserAirport[0, gl.SelectedCityforAirport].lounge);
		}
	}

	public void updateText()
	{
		if (gl == null) { return; }
		Lang lang = new Lang ("language", "buildsub_" + gl.Language.ToString());
		textTitle.text = lang.getString ("title_" + gl.SelectedFacility.ToString());
		textMonthlyCostText.text = lang.getString ("monthlycost");
	}

	private void setFacilityInfo(int _state)
	{
		Lang lang = new Lang ("language", "buildsub_" + gl.Language.ToString());
		// Any positive state counts as running; zero or below counts as not built.
		if (_state > 0)
		{ //운영 중
			textBuildCost.text = lang.getString("running");
			buttonBuild.image.sprite = spriteRemove;			// 버튼 '제거' 설정
			buttonBuild.transform.FindChild ("Text").GetComponent<Text> ().text = lang.getString ("remove");
			isBuild = true;
		}
		else
		{ //미건설
			textBuildCost.text = lang.getString("none");		
			buttonBuild.image.sprite = spriteBuild;				// 버튼 '건설' 설정
			buttonBuild.transform.FindChild ("Text").GetComponent<Text> ().text = lang.getString ("build");
			isBuild = false;
		}
	}

	public void Build()
	{
		gl.PlaySound_ClickButton();

		//창고 제거 시 노선 확인하여 건설/제거 처리
		request_idx = REQUEST.REQUEST_FACILITY;
		// Only warehouse removal needs a route check; building a warehouse, or any maintenance or
		// lounge change, goes straight to Response.
		if (gl.SelectedFacility == 4)
		{ //창고라면 노선 체크
			if (gl.UserAirport[0, gl.SelectedCityforAirport].warehouse > 0)
			{
				int iChk = 0;
				// Scans player 0's routes with classify 1; a route blocks removal when either
				// endpoint matches both the selected city and the selected airport.
				for (int i = 0; i < gl.RouteNum[0]; i++)
				{
					if (gl.Route[0][i].classify == 1)
					{
						if ((gl.Route[0][i].city[0] == gl.SelectedCityforAirport && gl.Route[0][i].airport[0] == gl.SelectedAirportforAirport) ||
							(gl.Route[0][i].city[1] == gl.SelectedCityforAirport && gl.Route[0][i].airport[1] == gl.SelectedAirportforAirport))
						{
							iChk = 1;
							break;
						}
					}
				}
				if (iChk == 1)
				{ //현재 공항 사용 노선이 있으면 제거 안된다는 팝업.
					showMessageBox(2, 59);
				}
				else
				{
					Response();
				}
			}
			else
			{ //현 공항 미건설 상태면 건설만 되니 확인 안함
				Response();
			}
		}
		else
		{ //라운지나 정비소일 경우 확인할 필요 없이 진행
			Response();
		}
	}

	public void Close()
	{
		gl.PlaySound_ClosingPage();
		gl.IsAirportSubView = false;	// 서브화면 온/오프
		Destroy(transform.parent.gameObject);
	}

	private void Response() {
		if (request_idx == REQUEST.REQUEST_FACILITY) {
			// A running facility (isBuild true) becomes 0, and an unbuilt one becomes 1.
			int _state = isBuild ? 0 : 1;
			if (gl.SelectedFacility == 4)
			{//창고 건설/제거
				gl.UserAirport[0, gl.SelectedCityforAirport].warehouse = _state;
			}
			else if (gl.SelectedFacility == 5)
			{ //정비소 건설/제거
				gl.UserAirport[0, gl.SelectedCityforAirport].mnt_depot = _state;
				// The money view is refreshed only when a maintenance depot or lounge is built; a
				// warehouse change or any removal skips it.
				if(_state > 0) UpdateMoneyView();
			}
			else if (gl.SelectedFacility == 6)
			{ //라운지 건설/제거
				gl.UserAirport[0, gl.SelectedCityforAirport].lounge = _state;
				if(_state > 0) UpdateMoneyView();
			}
			// The airport view is refreshed before Close destroys this panel.
			_AirportUIManager.updateTotalView();
			Close();
		}
	}
}
