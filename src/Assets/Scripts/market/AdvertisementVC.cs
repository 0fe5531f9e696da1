/*
 * Shows one advertisement level per continent (six in all) for the current company, along with its
 * monthly cost. Start reads gl from the object tagged Global, computes each continent's base cost
 * from routes, slots and airports, then builds and refreshes the view. The plus and minus handlers
 * change gl.InvestAdv in place within 0 to 7 and redraw. Closing asks the parent view to refresh
 * before destroying this one.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Etc.Classes.Misc;
using Etc.Classes.Lang;

/// <summary>
/// Advertisement vc.
/// </summary>
public class AdvertisementVC : MonoBehaviour {
	public RectTransform frame;
	
	private Global gl;
	
	private Lang lang_mgr;
	
	private GameObject parent_vc;
	
	public GameObject[] controlPanel;
	
	public Text AdvertisementTitle;
	public Text[] continentName;
	public Image[] nameValueCircle;
	public Text[] nameValue;
	public Text[] level;
	public Text[] exp;
	public Text AdvertisementTotalCost;
	public Text totalCost;

	public Button[] advMinusButton;
	public Button[] advPlusButton;

	/// <summary>
	/// Base monthly cost per continent from CalcAdvExpBasic; zero or less marks a continent where
	/// advertising is locked.
	/// </summary>
	private int[] invest_adv_exp_basic;
	/// <summary>
	/// Cost per continent at the current level, rebuilt on every UpdateView.
	/// </summary>
	private long[] invest_adv_exp;
			
	public void SetParentVC(GameObject parent_vc) {
		this.parent_vc = parent_vc;
	}

	// Use this for initialization
	void Start () {
		gl = GameObject.FindWithTag("Global").GetComponent<Global>();
		
		invest_adv_exp_basic = new int[6];
		invest_adv_exp = new long[6];
		
		CalcAdvExpBasic();
		
		InitView();
		UpdateView();

		StartCoroutine(DelayInit());
	}
	
	/// <summary>
	/// Sets the frame position after a short wait following Start.
	/// </summary>
	private IEnumerator DelayInit() {
		yield return new WaitForSeconds(0.01f);
		
		frame.anchoredPosition = new Vector2(0, -26);
	}
	
	/// <summary>
	/// Inits the view.
	/// </summary>
	private void InitView() {
		if (gl == null) return;

		for(int i=0; i<6; ++i) {
			// Continents with no base cost get their controls hidden, and their name, value and
			// circle are drawn at half alpha.
			if(invest_adv_exp_basic[i] <= 0) {
				controlPanel[i].SetActive(false);

				continentName[i].color = new Color(continentName[i].color.r, continentName[i].color.g, continentName[i].color.b, 0.5f);
				nameValue[i].color = new Color(nameValue[i].color.r, nameValue[i].color.g, nameValue[i].color.b, 0.5f);
				nameValueCircle[i].color = new Color(nameValueCircle[i].color.r, nameValueCircle[i].color.g, nameValueCircle[i].color.b, 0.5f);
			}
		}
		
		// Strings come from a table named after the language setting: advertisement_ followed by
		// gl.Language.
		lang_mgr = new Lang("language", "advertisement_" + gl.Language);
		
		for(int i=0; i<continentName.Length; ++i) {
			continentName[i].text = gl.ContinentName[i];
		}
		
		AdvertisementTitle.text = lang_mgr.getString("title");
		AdvertisementTotalCost.text = lang_mgr.getString("expense");
	}
	
	/// <summary>
	/// Updates the view.
	/// </summary>
	private void UpdateView() {
		if (gl == null) return;

		for(int i=0; i < 6; ++i) {
			// Level 0 disables minus and level 7 disables plus; any other level enables both.
			if(gl.InvestAdv[gl.CompanyIndex, i] == 0) {
				SetGui.SetButtonDisable(advMinusButton[i]);
			} else if(gl.InvestAdv[gl.CompanyIndex, i] == 7) {
				SetGui.SetButtonDisable(advPlusButton[i]);
			} else {
				SetGui.SetButtonEnable(advMinusButton[i]);
				SetGui.SetButtonEnable(advPlusButton[i]);
			}
		}

		long totalValue = 0;
		for(int i=0; i<invest_adv_exp.Length; ++i) {
			invest_adv_exp[i] = 0;
		}
		
		for(int i=0; i<6; ++i) {
			// A locked continent is forced back to level 0 here, so its cost below is 0.
			if(invest_adv_exp_basic[i] <= 0) {
				gl.InvestAdv[gl.CompanyIndex, i] = 0;
			}
			
			nameValue[i].text = CustomCurrency("", gl.NameValue[gl.CompanyIndex, i], "");		
			level[i].text = gl.InvestAdv[gl.CompanyIndex, i].ToString();
			
			// The cost is base * level^1.5 * 0.5, truncated. For base 24 at level 4: 4^1.5 = 8,
			// and 24 * 8 * 0.5 = 96. At level 0 the cost is 0.
			invest_adv_exp[i] = (long)(invest_adv_exp_basic[i] * Mathf.Pow(gl.InvestAdv[gl.CompanyIndex, i], 1.5f) * 0.5f);
			exp[i].text = Currency.currencyL(invest_adv_exp[i]) + "/" + lang_mgr.getString("month");
		
			totalValue += invest_adv_exp[i];
		}
		totalCost.text = Currency.currencyL(totalValue) + "/" + lang_mgr.getString("month");
	}
	
	/// <summary>
	/// Calculates the adv exp basic.
	/// </summary>
	private void CalcAdvExpBasic() {
		for(int i = 0; i < invest_adv_exp_basic.Length; i++) {
			invest_adv_exp_basic[i] = 0;
		}
		
		// Each route adds 12 to the continent of each end city, so a route inside one continent
		// adds 24 there. The index chain runs from the route's city to its country to that
		// country's continent.
		for(int i = 0; i < gl.RouteNum[gl.CompanyIndex] ; i++) {
			invest_adv_exp_basic[gl.CountryContinent[gl.City[gl.Route[gl.CompanyIndex][i].city[0]].country]] += 12;
			invest_adv_exp_basic[gl.CountryContinent[gl.City[gl.Route[gl.CompanyIndex][i].city[1]].country]] += 12;
		}

		for(int i = 0; i < Global.CityNum; i++) {
			// Each city where the company owns slots adds 20.
			if (gl.UserAirport[gl.CompanyIndex, i].owned_slot > 0) {
				invest_adv_exp_basic[gl.CountryContinent[gl.City[i].country]] += 20;
			}
		}
		
		for(int i = 0; i < Global.CityNum; i++) {
			// Airports whose own field equals CompanyIndex + 1 add (level + 1) * 30, for example
			// 90 at level 2.
			if ( gl.AirportInfo[i].own == gl.CompanyIndex + 1 ) {
				invest_adv_exp_basic[gl.CountryContinent[gl.City[i].country]] += ((gl.AirportInfo[i].level + 1) * 30 );
			}
		}
	}
	
	/// <summary>
	/// Raises the touch minus button event.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public void OnTouchMinusButton(int index) {
		if (gl == null) return;

		// Already at 0, so it clamps and returns without sound or redraw.
		if(gl.InvestAdv[gl.CompanyIndex, index] <= 0) {
			gl.InvestAdv[gl.CompanyIndex, index] = 0;
			return;
		}
		gl.PlaySound_PlusMinus();
		--gl.InvestAdv[gl.CompanyIndex, index];
		UpdateView();
	}
	
	/// <summary>
	/// Raises the touch plus button event.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public void OnTouchPlusButton(int index) {
		if (gl == null) return;

		// Already at 7, so it clamps and returns without sound or redraw.
		if(gl.InvestAdv[gl.CompanyIndex, index] >= 7) {
			gl.InvestAdv[gl.CompanyIndex, index] = 7;
			return;
		}
		gl.PlaySound_PlusMinus();
		++gl.InvestAdv[gl.CompanyIndex, index];
		UpdateView();
	}
	
	/// <summary>
	/// Raises the touch close event.
	/// </summary>
	public void OnTouchClose() {
		// The parent's UpdateView runs before this view is destroyed, so it sees the changed
		// levels; a parent without that method is ignored.
		if (parent_vc != null) parent_vc.SendMessage("UpdateView", SendMessageOptions.DontRequireReceiver);
		gl.PlaySound_BackButton();
		Destroy(gameObject);
	}
	
	#region Custom string
	private string CustomCurrency(string head, float value, string tail) {
        return string.Format("{0:" + head + ",#,0.00" + tail + "}", value);
    }
    
    /// <summary>
    /// head and tail are inserted into a custom numeric format string, so any format characters in
    /// them take effect. The group separator turns 1234567 into 1,234,567.
    /// </summary>
    private string CustomCurrency(string head, long value, string tail) {
        return string.Format("{0:" + head + "#,0" + tail + "}", value);
    }
    
    private string CustomCurrency(string head, int value, string tail) {
        return string.Format("{0:" + head + "#,0" + tail + "}", value);
    }	
	#endregion

	/// <summary>
	/// Raises the touch debug event.
	/// </summary>
	public void OnTouchDebug() {
		// Logs gl.CompanyCash[0] between marker lines.
		if (gl == null) return;
		
		Debug.Log("#\tD E B U G\t#");
		Debug.Log(string.Empty);
		Debug.Log(gl.CompanyCash[0]);
		Debug.Log(string.Empty);
		Debug.Log("################");
	}
}
