/*
 * Runs an upgrade screen where the player picks one engine upgrade and an optional coating for a
 * plane being bought or one already owned. Engine units are 0 to 2, with unit 2 costing double and
 * granting both effects, and coating is unit 3. init prices each unit at 10% of the model's list
 * price and locks units already fitted to an owned plane. OnSelectItem writes the choice into
 * gl.BuyPlaneEngine and gl.BuyPlaneCoating, and updateView turns those into a credit total. For a
 * purchase, Next hands the total to a confirmation view; in renovation, a confirmed dialog makes
 * Response charge cash, apply stat bonuses and rerun init.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePlane : NetworkObject
{
	private const int Fuel = 0;
	private const int Power = 1;
	private const int Super = 2;
	private const int Coating = 3;

	private enum REQUEST
	{
		UPGRADE_PLANE,
	}

	private Etc.Classes.Lang.Lang lang_mgr;

	public UpgradePlaneUnit[] upgrade_unit;

	public Text textTitle;
	public Text textEngineUpgrade;
	public Text textFuselageUpgrade;
	public Text textTotalCredit;
	public Text textTotalCreditValue;
	public Text textNext;

	public Button buttonNext;
	public Button buttonBack;
	public Button buttonClose;
	public Button buttonHelp;

	private int credit_weight;
	/// <summary>
	/// Set to UPGRADE_PLANE just before Response runs.
	/// </summary>
	private REQUEST request_idx;

	void Start()
    {
        lang_mgr = new Etc.Classes.Lang.Lang("language", "upgrade_plane_" + gl.Language);
		textTitle.text = lang_mgr.getString("upgrade_center");
		textEngineUpgrade.text = lang_mgr.getString("engine_upgrade");
		textFuselageUpgrade.text = lang_mgr.getString("fuselage_upgrade");
		textTotalCredit.text = lang_mgr.getString("total_credit");
		textNext.text = lang_mgr.getString("next");
		init();
		// In the tutorial, back and close are disabled; OnClose also returns early.
		if (gl.TutorialOn)
		{
			SetGui.SetButtonDisable(buttonBack);
			SetGui.SetButtonDisable(buttonClose);
		}
    }

	private void init()
	{
		gl.BuyPlaneTotalCredit = 0;
		for (int i = 0; i < upgrade_unit.Length; i++)
		{
			upgrade_unit[i].index = i;
			upgrade_unit[i].selected = false;
		}

		int price = 0;
		if (gl.IsBuying)
		{
			price = gl.PlaneInfo[gl.BuyPlaneIdx].price;
		}
		else
		{	
			price = gl.PlaneInfo[gl.Plane[0][gl.SelectedPlaneIndex].model].price;
		}
		// One price unit is 10% of the list price, truncated, and is shown with a trailing K. For
		// example, a price of 25000 gives 2500, and 5000 for the combined engine.
		credit_weight = (int)(price * 0.1f);
		if (gl.IsBuying)
		{
			upgrade_unit[2].textCredit.text = string.Format("${0}K", Currency.currency(credit_weight * 2));
		}
		else
		{
			gl.BuyPlaneEngine = gl.Plane[0][gl.SelectedPlaneIndex].engine;
			gl.BuyPlaneCoating = gl.Plane[0][gl.SelectedPlaneIndex].coating;
			// For an owned plane, engine values 1 to 3 map to units 0 to 2. The fitted unit is
			// selected and locked.
			if (gl.Plane[0][gl.SelectedPlaneIndex].engine > 0)
			{
				upgrade_unit[gl.Plane[0][gl.SelectedPlaneIndex].engine - 1].selected = true;
				upgrade_unit[gl.Plane[0][gl.SelectedPlaneIndex].engine - 1].buttonUnit.interactable = false;
			}
			else
			{
				upgrade_unit[2].textCredit.text = string.Format("${0}K", Currency.currency(credit_weight * 2));
			}

			if (gl.Plane[0][gl.SelectedPlaneIndex].coating == 1)
			{
				upgrade_unit[3].selected = true;
				upgrade_unit[3].buttonUnit.interactable = false;
				upgrade_unit[3].textCredit.enabled = false;
			}

			// With one single engine upgrade fitted, the combined unit costs one price unit
			// instead of two. The other single upgrade is locked and both single prices are
			// hidden.
			if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 1)
			{
				upgrade_unit[0].textCredit.enabled = false;
				upgrade_unit[1].textCredit.enabled = false;
				upgrade_unit[1].buttonUnit.interactable = false;
				upgrade_unit[2].textCredit.text = string.Format("${0}K", Currency.currency(credit_weight));
			}
			else if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 2)
			{
				upgrade_unit[0].textCredit.enabled = false;
				upgrade_unit[1].textCredit.enabled = false;
				upgrade_unit[0].buttonUnit.interactable = false;
				upgrade_unit[2].textCredit.text = string.Format("${0}K", Currency.currency(credit_weight));
			}
			else if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 3)
			{
				upgrade_unit[0].buttonUnit.interactable = false;
				upgrade_unit[1].buttonUnit.interactable = false;
				upgrade_unit[0].textCredit.enabled = false;
				upgrade_unit[1].textCredit.enabled = false;
				upgrade_unit[2].textCredit.enabled = false;
			}
		}

		// Units 0, 1 and 3 always get the single price text, even when it is hidden; unit 2 keeps
		// the text set above.
		for (int i = 0; i < 4; i++)
		{
			if (i != 2)
			{
				upgrade_unit[i].textCredit.text = string.Format("${0}K", Currency.currency(credit_weight));
			}
		}
		updateView();
	}

	/// <summary>
	/// Rebuilds the selection and total from gl state, clearing every unit before marking the
	/// chosen ones. Each assignment redraws that tile. For an owned plane, the cost of what is
	/// already fitted is subtracted and the base price is zeroed, so only new work is charged. For
	/// example, with engine 1 fitted, choosing engine 3 plus coating costs 2w + w − w = 2w. Next
	/// stays disabled on an owned plane until that total is above zero.
	/// </summary>
	private void updateView()
	{
		gl.BuyPlaneTotalCredit = 0;
		for (int i = 0; i < 4; i++)
		{
			upgrade_unit[i].selected = false;
		}
		if(gl.BuyPlaneEngine > 0 && gl.BuyPlaneEngine < 3)
		{
			gl.BuyPlaneTotalCredit += credit_weight;
			if(gl.BuyPlaneEngine == 1)
			{
				upgrade_unit[0].selected = true;
			}
			else
			{
				upgrade_unit[1].selected = true;
			}
		}
		if(gl.BuyPlaneEngine == 3)
		{
			gl.BuyPlaneTotalCredit += credit_weight * 2;
			upgrade_unit[2].selected = true;
		}
		if(gl.BuyPlaneCoating == 1)
		{
			gl.BuyPlaneTotalCredit += credit_weight;
			upgrade_unit[3].selected = true;
		}

		if (!gl.IsBuying)
		{
			if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 1 || gl.Plane[0][gl.SelectedPlaneIndex].engine == 2)
			{
				gl.BuyPlaneTotalCredit -= credit_weight;
			}
			if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 3)
			{
				gl.BuyPlaneTotalCredit -= credit_weight * 2;
			}
			if (gl.Plane[0][gl.SelectedPlaneIndex].coating == 1)
			{
				gl.BuyPlaneTotalCredit -= credit_weight;
			}
			gl.BuyPlanePrice = 0;
		}

		textTotalCreditValue.text = string.Format("${0}K", Currency.currency(gl.BuyPlanePrice + gl.BuyPlaneTotalCredit));
		if (!gl.IsBuying && gl.BuyPlaneTotalCredit <= 0)
		{
			SetGui.SetButtonDisable(buttonNext);
		}
		else
		{
			SetGui.SetButtonEnable(buttonNext);
		}
	}

	/// <summary>
	/// Engine units exclude each other and tapping a selected one clears it. Clearing the combined
	/// unit on an owned plane falls back to the engine already fitted, not to 0.
	/// </summary>
	public void OnSelectItem(int item)
	{
		gl.PlaySound_ClickButton();
		if(item == 0)
        {
			upgrade_unit[0].selected = !upgrade_unit[0].selected;
			upgrade_unit[1].selected = false;
			upgrade_unit[2].selected = false;
			gl.BuyPlaneEngine = upgrade_unit[0].selected ? 1 : 0;
		}
        else if(item == 1)
        {
			upgrade_unit[0].selected = false;
			upgrade_unit[1].selected = !upgrade_unit[1].selected;
			upgrade_unit[2].selected = false;
			gl.BuyPlaneEngine = upgrade_unit[1].selected ? 2 : 0;
		}
        else if (item == 2)
        {
			upgrade_unit[0].selected = false;
			upgrade_unit[1].selected = false;
			upgrade_unit[2].selected = !upgrade_unit[2].selected;
			if(upgrade_unit[2].selected)
            {
				gl.BuyPlaneEngine = 3;
			}
            else
            {
                if (gl.IsBuying)
                {
					gl.BuyPlaneEngine = 0;
				}
                else
                {
					gl.BuyPlaneEngine = gl.Plane[0][gl.SelectedPlaneIndex].engine;
				}
			}
		}
        else if (item == 3)
        {
			upgrade_unit[3].selected = !upgrade_unit[3].selected;
			gl.BuyPlaneCoating = upgrade_unit[3].selected ? 1 : 0;
		}

		updateView();
	}

	/// <summary>
	/// In renovation, a yes/no dialog (message 21) leads to Response through closeMessageYes.
	/// Otherwise the tutorial advances at step 12, the total is stored as BuyPlaneCredit, and the
	/// confirmation view opens with this object as its parent.
	/// </summary>
	public void OnNext()
	{
		gl.PlaySound_ClickButton();
		if (gl.IsRenovation)
		{
			showMessageBox(MSGBOX.YESNO, 21);
		}
        else
        {
            if (gl.TutorialOn && gl.TutorialIdx == 12)
			{
				SceneLoader.tutorialMgr.Next();
		    }

		    gl.BuyPlaneCredit = gl.BuyPlaneTotalCredit;

		    GameObject newObj = (GameObject)Resources.Load("SubView/BuyPlane/ConfirmBuyPlaneVC");
		    GameObject result = (GameObject)Instantiate(newObj);
            result.SendMessage("setParent", gameObject, SendMessageOptions.DontRequireReceiver);
        }
	}

	/// <summary>
	/// The back target depends on mode. Cargo planes skip seat configuration and return to the buy
	/// list with a flag set.
	/// </summary>
	public void OnBack()
	{
		gl.PlaySound_BackButton();
		GameObject obj;
		if (gl.IsRenovation)
		{
			obj = (GameObject)Resources.Load("SubView/PlaneList/PlaneDetailVC");
		}
		else if (gl.IsCargo == 1)
		{
			gl.IsBuyPlaneFromSeatOrUpgrade = true;
			obj = (GameObject)Resources.Load("SubView/BuyPlane/BuyPlaneVC");
		}
		else
		{
			obj = (GameObject)Resources.Load("SubView/BuyPlane/SeatConfigurationVC");
		}
		Instantiate(obj);
		Destroy(gameObject);
	}

	public void OnClose()
	{
		if (gl.TutorialOn)
		{
			return;
		}
		showMessageBox(MSGBOX.YESNO, 50);
	}

	public void OnHelp()
	{
		gl.PlaySound_HelpButton();
		gl.HelpNum = 11;
		GameObject newObj = (GameObject)Resources.Load("SubView/HelpVC");
		Instantiate(newObj);
	}

	/// <summary>
	/// Message 50 closes the screen, 58 opens the in-app view and 21 applies the upgrade.
	/// </summary>
	protected override void closeMessageYes()
	{
		base.closeMessageYes();
		if (gl.MessageIndex == 50)
		{
			Destroy(gameObject);
		}
        else if(gl.MessageIndex == 58)
        {
			LoadInAppVC();
		}
        else if(gl.MessageIndex == 21)
        {
			request_idx = REQUEST.UPGRADE_PLANE;
			Response();
		}
	}

	/// <summary>
	/// Message 24 is the result dialog from Response. In renovation, closing it returns to plane
	/// detail.
	/// </summary>
	protected override void ChangeViewByMessageClose()
	{
		base.ChangeViewByMessageClose();
		if (gl.MessageIndex == 24)
		{
			if (gl.IsRenovation)
			{
				GameObject obj = (GameObject)Resources.Load("SubView/PlaneList/PlaneDetailVC");
				Instantiate(obj);
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Charges cash and adds the cost to the plane's value first. It then resets range, fuel
	/// efficiency and speed to the model's base values before adding 10% bonuses, so earlier
	/// bonuses never stack. For example, a base range of 5000 with engine 3 and coating gives 5000
	/// + 500 + 500 = 6000. init then relocks the newly fitted units.
	/// </summary>
	private void Response()
	{
		gl.CompanyCash[0] -= gl.BuyPlaneTotalCredit;
		gl.Plane[0][gl.SelectedPlaneIndex].value += gl.BuyPlaneTotalCredit;
		UpdateMoneyView();
		showDelayMessageBox(MSGBOX.ONLY_OK, 24, 1f);

		gl.Plane[0][gl.SelectedPlaneIndex].engine = gl.BuyPlaneEngine;
		gl.Plane[0][gl.SelectedPlaneIndex].coating = gl.BuyPlaneCoating;
		int range = gl.PlaneInfo[gl.Plane[0][gl.SelectedPlaneIndex].model].flight_range;
		float fuel = gl.PlaneInfo[gl.Plane[0][gl.SelectedPlaneIndex].model].fuel_efficiency;
		float speed = gl.PlaneInfo[gl.Plane[0][gl.SelectedPlaneIndex].model].speed;
		gl.Plane[0][gl.SelectedPlaneIndex].flight_range = range;
		gl.Plane[0][gl.SelectedPlaneIndex].fuel_efficiency = fuel;
		gl.Plane[0][gl.SelectedPlaneIndex].speed = speed;
		if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 1)
		{
			gl.Plane[0][gl.SelectedPlaneIndex].flight_range += (int)(range * 0.1f);
			gl.Plane[0][gl.SelectedPlaneIndex].fuel_efficiency += fuel * 0.1f;
		}
		else if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 2)
		{
			gl.Plane[0][gl.SelectedPlaneIndex].speed += gl.Plane[0][gl.SelectedPlaneIndex].speed * 0.1f;
		}
		else if (gl.Plane[0][gl.SelectedPlaneIndex].engine == 3)
		{
			gl.Plane[0][gl.SelectedPlaneIndex].flight_range += (int)(range * 0.1f);
			gl.Plane[0][gl.SelectedPlaneIndex].fuel_efficiency += fuel * 0.1f;
			gl.Plane[0][gl.SelectedPlaneIndex].speed += gl.Plane[0][gl.SelectedPlaneIndex].speed * 0.1f;
		}
		if (gl.Plane[0][gl.SelectedPlaneIndex].coating == 1)
		{
			gl.Plane[0][gl.SelectedPlaneIndex].flight_range += (int)(range * 0.1f);
			gl.Plane[0][gl.SelectedPlaneIndex].fuel_efficiency += fuel * 0.1f;
		}
		init();
	}
}
