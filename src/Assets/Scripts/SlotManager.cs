/*
 * Runs the airport slot request panel for the city in gl.SelectedCityforAirport: the player sets
 * how many slots to request, picks optional facilities and confirms. Start loads the current state
 * through viewDidLoad, and updateView redraws the count, total, cost and button states after every
 * change to setNum. Update starts a press-and-hold on the plus or minus button, the OnPlus and
 * OnMinus coroutines repeat the step while _isButtonTouchState stays true, and LateUpdate or
 * stopChangeValue ends the hold. Response writes the request into gl, closes the panel and
 * refreshes the other scene managers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using JalnoTro.Utils;
using TGNet;
using Etc.Classes.Lang;

public class SlotManager : NetworkObject
{
	/// <summary>
	/// Upper limit on setNum + owned_slot - used_slot. For example, with 10 owned slots and 4 used,
	/// setNum can rise to at most 43, because 43 + 10 - 4 = 49 is the last value below 50.
	/// </summary>
	private const int marginSlot = 50;
	private enum REQUEST { REQUEST_SLOT, REQUEST_CANCEL_SLOT, REQUEST_FACILITY};

	private AirportUIManager _AirportUIManager;
	public Text textTitle;
	public Text textRequestSlotText;
	public Text textRequestSlotNum;
	public Button buttonMinus;
	public Button buttonPlus;
	public Button buttonMax;
	public Button buttonClose;
	public Button buttonCloseFrame;
	public Image imageMessage;
	public Text textMessage;
	public GameObject imageRequestSubFrame;
	public Text textRequestSubText;
	public Button[] buttonRequestSub = new Button[3];
	public Text textTotalSlotsText;
	public Text textTotalSlots;
	public Text textMonthlyCostText;
	public Text textMonthlyCost;
	public Button buttonRequest;
	public Sprite spriteCheck;
	public Sprite spriteUnCheck;

	private bool _isButtonTouchState;
	/// <summary>
	/// Local copy of gl.CheckSlotRequestSub. Index 0 is counter, 1 is office and 2 is cargo,
	/// matching the PlayerPrefs keys in updateSubRequest.
	/// </summary>
	private bool[] checkRequestSub = new bool[3];
	private int ownedSlot;
	private int setNum;
	private int facility_idx;
	private float buttonDelayTime;
	private REQUEST request_idx = REQUEST.REQUEST_SLOT;

	void Start()
	{
		_AirportUIManager = GameObject.FindWithTag("UICanvas").GetComponent<AirportUIManager>();

		// viewDidLoad must run before the tutorial override so that the override replaces the
		// pending request count it loads. updateView then draws the forced value of 20.
		viewDidLoad();
		if (gl.TutorialOn)
		{
			setNum = 20;
			gl.CheckSlotRequestSub[0] = true;
			gl.CheckSlotRequestSub[1] = true;
		}
		updateView();
		updateText();

		for (int i=0; i< 3; i++)
			checkRequestSub[i] = gl.CheckSlotRequestSub[i];
		// The facility checkboxes appear only when the player owns no slots here and has no
		// pending request. Response later uses the same visibility to decide whether to apply the
		// checked options.
		if (gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot <= 0)
		{
			if (gl.UserAirport[0, gl.SelectedCityforAirport].request_slot != 0)
				imageRequestSubFrame.SetActive(false);
			else imageRequestSubFrame.SetActive(true);
			for (int i = 0; i < 3; i++)
			{
				if (checkRequestSub[i])
					buttonRequestSub[i].image.sprite = spriteCheck;
				else
					buttonRequestSub[i].image.sprite = spriteUnCheck;
			}
		}
		else imageRequestSubFrame.SetActive(false);
	}

	void Update()
	{
		// A press only counts when the plus or minus button is the EventSystem's selected object.
		// No new press is accepted while a hold is active or while the tutorial is running.
		if(Input.GetButtonDown("Fire1") && !_isButtonTouchState && !gl.TutorialOn)
		{
			Debug.Log("Begin");
			if (buttonMinus.gameObject == EventSystem.current.currentSelectedGameObject)
			{
				// Minus allows setNum to drop below zero, down to used_slot - owned_slot. For
				// example, with owned 5 and used 3, the lowest value is -2.
				if (setNum + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot - gl.UserAirport[0, gl.SelectedCityforAirport].used_slot > 0)
				{
					buttonDelayTime = 0f;
					gl.PlaySound_PlusMinus();
					setNum--;
					updateView();
					_isButtonTouchState = true;
					StartCoroutine(OnMinus());
				}
			}
			else if (buttonPlus.gameObject == EventSystem.current.currentSelectedGameObject)
			{
				// Plus is bounded by the airport's free slots, by 20 and by marginSlot. Reaching
				// the margin ends the hold at once.
				if (setNum < gl.AirportInfo[gl.SelectedCityforAirport].total_slot - gl.AirportInfo[gl.SelectedCityforAirport].used_slot && setNum < 20)
				{
					if (setNum + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot - gl.UserAirport[0, gl.SelectedCityforAirport].used_slot < marginSlot)
					{
						buttonDelayTime = 0f;
						gl.PlaySound_PlusMinus();
						setNum++;
						updateView();
						_isButtonTouchState = true;
						StartCoroutine(OnPlus());
					}
					else stopChangeValue();
				}
			}
		}
	}

	void LateUpdate()
	{
		if (Input.GetButtonUp("Fire1") && _isButtonTouchState)
		{
			stopChangeValue();
		}
	}

    /// <summary>
    /// Clearing _isButtonTouchState is what ends the running repeat loops, because both loops check
    /// it on every tick. Deselecting the button stops Update from seeing the same button again.
    /// </summary>
    void stopChangeValue()
    {
		_isButtonTouchState = false;
		StopCoroutine(OnMinus());
        StopCoroutine(OnPlus());
        EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Ticks every 0.05 s. The first ticks only add to buttonDelayTime, so the repeat starts after
	/// about half a second and then steps once per tick.
	/// </summary>
	IEnumerator OnMinus()
    {
		while (_isButtonTouchState) {
			yield return new WaitForSeconds (0.05f);

			if (buttonDelayTime < 0.5f)
				buttonDelayTime += 0.05f;
			else
			{
				if (setNum + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot - gl.UserAirport[0, gl.SelectedCityforAirport].used_slot > 0)
				{
					gl.PlaySound_PlusMinus();
					setNum -= 1;
					updateView();
				}
			}
		}
	}

	IEnumerator OnPlus()
	{
		while (_isButtonTouchState) {
			yield return new WaitForSeconds (0.05f);

			if (buttonDelayTime < 0.5f)
				buttonDelayTime += 0.05f;
			else
			{
				if (setNum < gl.AirportInfo[gl.SelectedCityforAirport].total_slot - gl.AirportInfo[gl.SelectedCityforAirport].used_slot && setNum < 20)
				{
					if (setNum + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot - gl.UserAirport[0, gl.SelectedCityforAirport].used_slot < marginSlot)
					{
						gl.PlaySound_PlusMinus();
						setNum++;
						updateView();
					}
					else stopChangeValue();
				}
			}
		}
	}

	/// <summary>
	/// A nonzero request_slot means a request is already pending. The confirm button then shows the
	/// "cancel" text and the stepper buttons are hidden.
	/// </summary>
	void viewDidLoad()
	{
		ownedSlot = gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot;
		setNum = gl.UserAirport[0, gl.SelectedCityforAirport].request_slot;
		Lang lang = new Lang("language", "requestslot_" + gl.Language.ToString());

		if (setNum != 0)
		{
			buttonRequest.transform.FindChild("Text").GetComponent<Text>().text = lang.getString("cancel");
			buttonMinus.gameObject.SetActive(false);
			buttonPlus.gameObject.SetActive(false);
			buttonMax.gameObject.SetActive(false);
		}
		else
		{
			buttonRequest.transform.FindChild("Text").GetComponent<Text>().text = lang.getString("request");
			buttonMinus.gameObject.SetActive(true);
			buttonPlus.gameObject.SetActive(true);
			buttonMax.gameObject.SetActive(true);
			SetGui.SetButtonDisable(buttonRequest);
			// Only one of minus or plus is disabled here, because of the else. updateView, which
			// Start calls next, then sets both.
			if (gl.UserAirport[0, gl.SelectedCityforAirport].used_slot - gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot >= setNum)
				SetGui.SetButtonDisable(buttonMinus);
			else if (gl.AirportInfo[gl.SelectedCityforAirport].total_slot - gl.AirportInfo[gl.SelectedCityforAirport].used_slot <= setNum)
			{
				SetGui.SetButtonDisable(buttonPlus);
				SetGui.SetButtonDisable(buttonMax);
			}
		}
	}

	void updateView()
	{
		int surplus =  gl.AirportInfo[gl.SelectedCityforAirport].total_slot - gl.AirportInfo[gl.SelectedCityforAirport].used_slot;
		if (surplus < 0) surplus = 0;

		textRequestSlotNum.text = setNum.ToString();
		// The warning image shows once setNum uses up all the airport's free slots, or when the
		// airport has none free.
		if (gl.AirportInfo[gl.SelectedCityforAirport].total_slot - gl.AirportInfo[gl.SelectedCityforAirport].used_slot - setNum <= 0)
			imageMessage.gameObject.SetActive(true);
		else imageMessage.gameObject.SetActive(false);
		textTotalSlots.text = (ownedSlot + setNum).ToString();
		// The cost covers owned plus requested slots. For example, with 4 owned, setNum 3 and a
		// slot_cost of 1000, Currency.currency is given 7000.
		textMonthlyCost.text = Currency.currency((ownedSlot + setNum) * gl.AirportInfo[gl.SelectedCityforAirport].slot_cost);

		if (setNum == 0)
			SetGui.SetButtonDisable(buttonRequest);
		else SetGui.SetButtonEnable(buttonRequest);

		// Each condition here is one of the plus limits from Update, checked after the value
		// changes. Disabling stops further increases and ends any running hold.
		if (setNum == 20 || setNum == gl.AirportInfo[gl.SelectedCityforAirport].total_slot - gl.AirportInfo[gl.SelectedCityforAirport].used_slot || 
			setNum + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot - gl.UserAirport[0, gl.SelectedCityforAirport].used_slot >= marginSlot)
		{
			SetGui.SetButtonDisable(buttonPlus);
			SetGui.SetButtonDisable(buttonMax);
			stopChangeValue();
		}
		else
		{
			SetGui.SetButtonEnable(buttonPlus);
			SetGui.SetButtonEnable(buttonMax);
		}

		if (setNum + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot - gl.UserAirport[0, gl.SelectedCityforAirport].used_slot == 0)
		{
			SetGui.SetButtonDisable(buttonMinus);
			stopChangeValue();
		}
		else SetGui.SetButtonEnable(buttonMinus);

		// At tutorial step 20, every control except the confirm button is locked, so the player
		// can only confirm.
		if (gl.TutorialOn && gl.TutorialIdx == 20)
		{
			SetGui.SetButtonDisable(buttonMax);
			SetGui.SetButtonDisable(buttonMax);
			SetGui.SetButtonDisable(buttonMinus);
			SetGui.SetButtonDisable(buttonPlus);
			SetGui.SetButtonDisable(buttonClose);
			for (int i=0; i<3; i++)
				SetGui.SetButtonDisable(buttonRequestSub[i]);
			buttonCloseFrame.interactable = false;
		}
	}

	/// <summary>
	/// button must be 0 to 2 because it indexes three-element arrays. Each toggle is saved to
	/// PlayerPrefs as 1 or 0.
	/// </summary>
	public void updateSubRequest(int button)
	{
		checkRequestSub[button] = !checkRequestSub[button];
		gl.CheckSlotRequestSub[button] = checkRequestSub[button];
		if (button == 0)
		{
			if (gl.CheckSlotRequestSub[button])
				PlayerPrefs.SetInt("SLOT_SUB_COUNTER", 1);
			else PlayerPrefs.SetInt("SLOT_SUB_COUNTER", 0);
		}
		else if (button == 1)
		{
			if (gl.CheckSlotRequestSub[button])
				PlayerPrefs.SetInt("SLOT_SUB_OFFICE", 1);
			else PlayerPrefs.SetInt("SLOT_SUB_OFFICE", 0);
		}
		else
		{
			if (gl.CheckSlotRequestSub[button])
				PlayerPrefs.SetInt("SLOT_SUB_CARGO", 1);
			else PlayerPrefs.SetInt("SLOT_SUB_CARGO", 0);
		}
		if (checkRequestSub[button])
			buttonRequestSub[button].image.sprite = spriteCheck;
		else buttonRequestSub[button].image.sprite = spriteUnCheck;
	}

	public void updateText()
	{
		if (gl == null) return;
		Lang lang = new Lang("language", "requestslot_" + gl.Language.ToString());

		textTitle.text = lang.getString("title");
		textRequestSlotText.text = lang.getString("requestslottext");
		textMessage.text = lang.getString("message");
		textTotalSlotsText.text = lang.getString("totalslot");
		textMonthlyCostText.text = lang.getString("totalcost");
	}

	/// <summary>
	/// Counts candidate values from 0 up and stops at the first one that breaks a plus limit. For
	/// example, with 3 free airport slots, i = 0, 1 and 2 pass, so setNum becomes 3. If i = 0
	/// already fails, setNum is left unchanged.
	/// </summary>
	public void MaxSlot()
	{
		int index = 0;
		for (int i=0; i<20; i++)
		{
			if (i < gl.AirportInfo[gl.SelectedCityforAirport].total_slot - gl.AirportInfo[gl.SelectedCityforAirport].used_slot && i < 20)
			{
				if (i + gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot - gl.UserAirport[0, gl.SelectedCityforAirport].used_slot < marginSlot)
					index++;
				else break;
			}
			else break;
			setNum = index;
		}
		gl.PlaySound_ClickButton();
		updateView();
	}

	public void RequestSlot()
	{
		request_idx = REQUEST.REQUEST_SLOT;
		Response();
	}

	public void Close()
	{
		gl.PlaySound_ClosingPage();
		stopChangeValue();
		gl.IsAirportSubView = false;
		Destroy(transform.parent.gameObject);
	}

	bool isRequestSub()
	{
		for (int i=0; i<3; i++)
		{
			if (checkRequestSub[i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// Only the first checked option is used, mapped to 1, 2 or 4. When nothing is checked,
	/// facility_idx stays 0 and no request is made.
	/// </summary>
	void requestFacility()
	{
		int[] idxArray = { 1, 2, 4 };
		facility_idx = 0;
		for (int i = 0; i < 3; i++)
		{
			if (checkRequestSub[i])
			{
				facility_idx = idxArray[i];
				break;
			}
		}
		if (facility_idx > 0)
		{
			request_idx = REQUEST.REQUEST_FACILITY;
			Response();
		}
	}

	protected override void closeMessageYes()
	{
		base.closeMessageYes();
		// When gl.MessageIndex is 58, the in-app view is loaded after the base handling.
		if (gl.MessageIndex == 58)
			LoadInAppVC();
	}

	void Response()
	{
		if (request_idx == REQUEST.REQUEST_SLOT)
		{
			// Adding setNum to the airport's used_slot reserves the slots. A negative setNum
			// lowers the airport's used_slot.
			gl.UserAirport[0, gl.SelectedCityforAirport].request_slot = setNum;
			gl.AirportInfo[gl.SelectedCityforAirport].used_slot += setNum;
			UpdateMoneyView();
			// A visible facility frame means the player had no slots here before this request.
			// Only then are the checked facilities granted.
			if (imageRequestSubFrame.activeSelf)
			{
				if (gl.CheckSlotRequestSub[0])
				{
					gl.UserAirport[0, gl.SelectedCityforAirport].counter = 1;
					gl.UserAirport[0, gl.SelectedCityforAirport].counter_usage = 0f;
				}
				if (gl.CheckSlotRequestSub[1])
				{
					gl.UserAirport[0, gl.SelectedCityforAirport].office = 1;
					gl.UserAirport[0, gl.SelectedCityforAirport].office_usage = 0f;
				}
				if (gl.CheckSlotRequestSub[2])
				{
					gl.UserAirport[0, gl.SelectedCityforAirport].warehouse = 1;
				}
			}
			if (gl.TutorialOn && gl.TutorialIdx == 20)
			{
				gl.TutorialIdx = 21;
				SceneLoader.tutorialMgr.Next();
			}
			_AirportUIManager.updateTotalView();
			// Close destroys the panel's parent. Unity defers Destroy to the end of the frame, so
			// the rest of this method still runs.
			Close();

			SceneLoader.Cmgr.SetCityLabel();
			if (gl.CityInfoOn && gl.SelectedCity >= 0)
			{
				int sel = -1;
				// UpdateCityInfo can reset the info background. The third sprite is remembered
				// beforehand and put back afterward, along with a white slot symbol.
				if (SceneLoader.Pmgr.airport_info_background.sprite == SceneLoader.Pmgr.airport_info_background_sprite[2])
					sel = 0;
				SceneLoader.Pmgr.UpdateCityInfo(gl.SelectedCity);
				if (sel > -1)
				{
					SceneLoader.Pmgr.airport_info_background.sprite = SceneLoader.Pmgr.airport_info_background_sprite[2];
					SceneLoader.Pmgr.airport_info_slot_symbol.color = Color.white;
				}
			}
		
			gl.MessageAdd = string.Format("{0}, {1}({2})",
				gl.AirportInfo[gl.SelectedCityforAirport].name,
				gl.City[gl.SelectedCityforAirport].name,
				gl.CountryName[gl.City[gl.SelectedCityforAirport].country]);
			// The pending request is moved straight into owned_slot. For example, with owned 5 and
			// setNum 3, owned becomes 8 and request_slot goes back to 0.
			gl.UserAirport[0, gl.SelectedCityforAirport].owned_slot += gl.UserAirport[0, gl.SelectedCityforAirport].request_slot;
			gl.UserAirport[0, gl.SelectedCityforAirport].request_slot = 0;

			if (Application.loadedLevelName.Equals("GameMain"))
			{
				SceneLoader.Cmgr.SetCityLabel();
				if (SceneLoader.AirportScene != null && SceneLoader.AirportScene.gameObject.activeSelf)
				{
					SceneLoader.AirportScene._AirportUIManager.updateTotalView();
				}

				GameObject gameobj = GameObject.FindGameObjectWithTag("MakeRoute");
				if (gameobj != null)
				{
					// gl.CityForRoute[2] being -1 selects the plain MakeRoute child, and any other
					// value selects MakeRouteStopOver. DontRequireReceiver keeps SendMessage from
					// raising an error when no UpdateView method exists.
					if (gl.CityForRoute[2] == -1)
						gameobj.transform.FindChild("MakeRoute").SendMessage("UpdateView", SendMessageOptions.DontRequireReceiver);
					else gameobj.transform.FindChild("MakeRouteStopOver").SendMessage("UpdateView", SendMessageOptions.DontRequireReceiver);
				}
			}            
		}
	}
}
