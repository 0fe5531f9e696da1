/*
 * Drives a seat-detail panel for the selected cabin class. It lets the player step seat pitch up
 * and down, cycle seat styles and toggle extra options, and writes each choice straight into
 * shared gl arrays indexed by gl.SelectedClass. Awake sets which options and how many styles are
 * offered, based on the in-game year derived from gl.TurnNum. OnEnable then hides the options that
 * are not offered and draws the panel. Every change goes through updateView, which moves the
 * second seat image, refreshes price and buttons, and asks the configuration view two levels up to
 * redraw.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SeatDetail : BaseObject
{
	/// <summary>
	/// Number of option slots. OnEnable hides and clears every slot from active_option up to this
	/// count.
	/// </summary>
	private const int Option_Max = 4;

	private Etc.Classes.Lang.Lang lang_mgr;

	public Text textClass;
	public Image imageClass;
	public Sprite[] spriteClass;
	public Button[] buttonOptions;
	public Text[] textOptions;
	public Image[] imageOptions;
	public Button buttonPitchMinus;
	public Button buttonPitchPlus;
	public Button buttonSeatStyleLeft;
	public Button buttonSeatStyleRight;
	public Image[] imageSeatStyle;
	public Image imageSeatStyleBg;
	public Text textSeatStyle;
	public Text textOptionText;
	public Text textPitch;
	public Text textPitchValue;
	public Text textOk;

	private GameObject SeatConfigurationVC;
	private int active_option;
	private bool btn_repeating;
	private float btn_repeat_inteval;
	/// <summary>
	/// Holds 0 when no button repeats, 1 for pitch minus and 2 for pitch plus; repeatMinusPlus
	/// compares against these values.
	/// </summary>
	private float btn_repeat_type;
	private int max_seat_style;
	private Transform[] trSeatStyle;
	/// <summary>
	/// Gap between the two seat images at minimum pitch, equal to 40% of the first image's width;
	/// updateView scales it by the pitch ratio.
	/// </summary>
	private float seat_image_pitch;

	protected override void Awake()
	{
		base.Awake();
		lang_mgr = new Etc.Classes.Lang.Lang("language", "seat_configuration_" + gl.Language);
		textSeatStyle.text = lang_mgr.getString("seat_style");
		textOptionText.text = lang_mgr.getString("option");
		textPitch.text = lang_mgr.getString("pitch");
		textOk.text = lang_mgr.getString("ok");
		for(int i = 0; i < textOptions.Length; i++)
		{
			textOptions[i].text = lang_mgr.getString("option_" + i);
		}
		// Only the first two seat images are tracked. The first stays where it is and the second
		// is moved by updateView.
		trSeatStyle = new Transform[2];

        // Expects this panel to sit two levels below the configuration view, which receives the
        // updateView and setImageSeatPosition messages.
        SeatConfigurationVC = transform.parent.parent.gameObject;
        // The year is 1960 plus whole twelve-turn steps. For example, TurnNum 250 gives 1960 + 20
        // = 1980, which lands in the third band: two options and three seat styles. Before 1970
        // only one style exists, so both style arrows are disabled.
        if (1960 + gl.TurnNum / 12 < 1970)
        {
			active_option = 0;
			max_seat_style = 1;
			SetGui.SetButtonDisable(buttonSeatStyleLeft);
			SetGui.SetButtonDisable(buttonSeatStyleRight);
		}
        else if (1960 + gl.TurnNum / 12 >= 1970 && 1960 + gl.TurnNum / 12 < 1980)
        {
			active_option = 1;
			max_seat_style = 2;
		}
        else if (1960 + gl.TurnNum / 12 >= 1980 && 1960 + gl.TurnNum / 12 < 1990)
        {
			active_option = 2;
			max_seat_style = 3;
		}
        else if (1960 + gl.TurnNum / 12 >= 1990)
        {
			// From 1990 all four options are offered; active_option equals Option_Max, so OnEnable
			// hides none.
			active_option = 4;
            if (1960 + gl.TurnNum / 12 < 2000)
            {
				max_seat_style = 4;
			}
            else
            {
				max_seat_style = 5;
			}
		}
        else
        {
			active_option = 0;
		}

        trSeatStyle[0] = imageSeatStyle[0].transform;
        trSeatStyle[1] = imageSeatStyle[1].transform;
        seat_image_pitch = imageSeatStyle[0].GetComponent<RectTransform>().sizeDelta.x * 0.4f;
    }

    private void OnEnable()
    {
        // Runs each time the panel is shown. It hides options outside the current year band and
        // forces their flags false for this class, so an option that is not offered cannot stay
        // selected.
        for(int i = active_option; i < Option_Max; i++)
        {
            buttonOptions[i].gameObject.SetActive(false);
			gl.BuyPlaneSeatOption[gl.SelectedClass, i] = false;
		}
		initView();
		updateView();
	}

	private void OnDestory()
	{
		repeatOff();
	}

    private void Update()
    {
        touchBegan();
        touchEnded();
    }

    /// <summary>
    /// Repeating starts only for a single touch that has just begun, and only if the EventSystem's
    /// selected object is one of the pitch buttons at that moment.
    /// </summary>
    private void touchBegan()
    {
        if (Input.touchCount != 1)
        {
            return;
        }

        if (Input.GetTouch(0).phase != TouchPhase.Began)
        {
            return;
        }

        if (buttonPitchMinus.gameObject == EventSystem.current.currentSelectedGameObject)
        {
            btn_repeat_type = 1;
            StartCoroutine("RepeatButton");
        }
        else if (buttonPitchPlus.gameObject == EventSystem.current.currentSelectedGameObject)
        {
            btn_repeat_type = 2;
            StartCoroutine("RepeatButton");
        }
    }

    /// <summary>
    /// Stops repeating whenever the first touch ends, whatever the touch count.
    /// </summary>
    private void touchEnded()
    {
        if (Input.touchCount < 1)
        {
            return;
        }

        if (Input.GetTouch(0).phase != TouchPhase.Ended)
        {
            return;
        }

        repeatOff();
    }

    /// <summary>
    /// The first step fires at once, the next after 0.5 s, then one every 0.05 s until repeatOff
    /// stops the coroutine by name and clears the flag.
    /// </summary>
    private IEnumerator RepeatButton()
    {
        btn_repeating = true;
        btn_repeat_inteval = 0.5f;
        while(btn_repeating)
        {
            repeatMinusPlus();
            yield return new WaitForSeconds(btn_repeat_inteval);
            btn_repeat_inteval = 0.05f;
        }
    }

    private void repeatOff()
    {
        StopCoroutine("RepeatButton");
        btn_repeating = false;
		btn_repeat_type = 0;
    }

    /// <summary>
    /// Keeps pitch between MinSeatPitch and MinSeatPitch × 1.4, rounded to the nearest whole
    /// number. For example, a minimum of 30 gives (int)(42.0 + 0.5) = 42. The sound plays only when
    /// the value changes, but the view is redrawn either way.
    /// </summary>
    private void repeatMinusPlus()
    {
        if (btn_repeat_type == 1)
        {
			if(gl.BuyPlanePitch[gl.SelectedClass] > gl.MinSeatPitch[gl.SelectedClass])
            {
				gl.PlaySound_PlusMinus();
				gl.BuyPlanePitch[gl.SelectedClass]--;
			}
        }
        else if (btn_repeat_type == 2)
        {
			if(gl.BuyPlanePitch[gl.SelectedClass] < (int)(gl.MinSeatPitch[gl.SelectedClass] * 1.4f + 0.5f))
            {
				gl.PlaySound_PlusMinus();
				gl.BuyPlanePitch[gl.SelectedClass]++;
			}
		}
		updateView();
    }

	private void initView()
    {
        textClass.text = lang_mgr.getString("class_" + gl.SelectedClass);
        imageClass.sprite = spriteClass[gl.SelectedClass];
        // Sprite paths number classes from 1, while gl.SelectedClass starts at 0.
        imageSeatStyleBg.sprite = Resources.Load<Sprite>(string.Format("Sprite/BuyPlane/SeatDetail/seat_{0}_bg", gl.SelectedClass + 1));
    }

	private void updateView()
	{
		// Places the second seat at a fixed angle of about 26 degrees from the first. The distance
		// is seat_image_pitch times pitch over minimum pitch, so it runs from 1.0× at minimum to
		// 1.4× at maximum.
		float x = trSeatStyle[0].localPosition.x + seat_image_pitch * Mathf.Cos(0.4537856f) * gl.BuyPlanePitch[gl.SelectedClass] / gl.MinSeatPitch[gl.SelectedClass];
		float y = trSeatStyle[0].localPosition.y + seat_image_pitch * Mathf.Sin(0.4537856f) * gl.BuyPlanePitch[gl.SelectedClass] / gl.MinSeatPitch[gl.SelectedClass];
		trSeatStyle[1].localPosition = new Vector3(x, y, 0);

		// Both seat images share one sprite, chosen by class number from 1 and seat type from 0.
		Sprite sprite = Resources.Load<Sprite>(string.Format("Sprite/BuyPlane/SeatDetail/seat_{0}_{1}",
		                                                     gl.SelectedClass + 1,
		                                                     gl.BuyPlaneSeatType[gl.SelectedClass]));
		for(int i = 0; i < 2;i ++)
		{
			imageSeatStyle[i].sprite = sprite;
		}

		// In renovation, opened from plane detail, the price drops to 40% when the plane has more
		// than 180 lifetime left. Otherwise the price is summed over the player's planes of the
		// selected model that are not on order, have life and value left, have satisfaction at or
		// below SetRenovationPercent × 10, and belong to a model with classes. Each such plane
		// adds 40% of the current price if it has more than 180 lifetime left, else the full
		// price. For example, on price 1000, planes with 200 and 100 left give 400 + 1000 = 1400.
		if (gl.IsRenovation)
		{
			if (gl.IsSeatConfigurationFromPlaneDetail)
			{
				if (gl.Plane[0][gl.SelectedPlaneIndex].lifetime_left > 180)
				{
					gl.BuyPlanePrice = (int)(gl.BuyPlanePrice * 0.4f);
				}
			}
			else
			{
				int price = 0;
				for (int index = 0; index < gl.PlaneNum[0]; index++)
				{
					if (gl.Plane[0][index].model == gl.SelectedModelIndex)
					{
						if (gl.Plane[0][index].order_status == 0)
						{
							if (gl.Plane[0][index].lifetime_left > 0)
							{
								if (gl.Plane[0][index].value > 0)
								{
									if (gl.Plane[0][index].satisfaction <= gl.SetRenovationPercent * 10)
									{
										if (gl.PlaneInfo[gl.Plane[0][index].model].classnum != 0)
										{
											if(gl.Plane[0][index].lifetime_left > 180)
											{
												price += (int)(gl.BuyPlanePrice * 0.4f);
											}
											else
											{
												price += gl.BuyPlanePrice;
											}
										}
									}
								}
							}
						}
					}
				}
				gl.BuyPlanePrice = price;
			}
		}

		// Option tints are refreshed only when this class has seats; otherwise they keep their
		// previous colours.
		if (gl.BuyPlaneSeatNum[gl.SelectedClass] > 0)
		{
			for(int i = 0; i < active_option; i++)
			{
				if(gl.BuyPlaneSeatOption[gl.SelectedClass, i])
				{
					imageOptions[i].color = new Color(1, 1, 1, 1f);
				}
				else
				{
					imageOptions[i].color = Color.gray;
				}
			}
		}
		// Pitch buttons are enabled or disabled using the same two bounds that repeatMinusPlus
		// enforces.
		if(gl.BuyPlanePitch[gl.SelectedClass] <= gl.MinSeatPitch[gl.SelectedClass])
        {
			SetGui.SetButtonDisable(buttonPitchMinus);
			SetGui.SetButtonEnable(buttonPitchPlus);
		}
        else if(gl.BuyPlanePitch[gl.SelectedClass] >= (int)(gl.MinSeatPitch[gl.SelectedClass] * 1.4f + 0.5f))
        {
			SetGui.SetButtonEnable(buttonPitchMinus);
			SetGui.SetButtonDisable(buttonPitchPlus);
		}
        else
        {
			SetGui.SetButtonEnable(buttonPitchMinus);
			SetGui.SetButtonEnable(buttonPitchPlus);
		}
		textPitchValue.text = gl.BuyPlanePitch[gl.SelectedClass].ToString() + " " + lang_mgr.getString("inches");

		// DontRequireReceiver avoids an error if the parent view has no updateView.
		SeatConfigurationVC.SendMessage("updateView", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Passing 0 steps left and any other value steps right. The seat type wraps around within 0 to
	/// max_seat_style − 1, so with one style it stays 0.
	/// </summary>
	public void OnSeatStyle(int right)
	{
		gl.PlaySound_NextButton();
		if(right == 0)
        {
			gl.BuyPlaneSeatType[gl.SelectedClass] --;
			if(gl.BuyPlaneSeatType[gl.SelectedClass] < 0)
            {
				gl.BuyPlaneSeatType[gl.SelectedClass] = max_seat_style - 1;
			}
		}
        else
        {
			gl.BuyPlaneSeatType[gl.SelectedClass] ++;
			if(gl.BuyPlaneSeatType[gl.SelectedClass] >= max_seat_style)
            {
				gl.BuyPlaneSeatType[gl.SelectedClass] = 0;
			}
		}
		updateView();
	}
	
	public void OnSelectOption(int option)
	{
		gl.PlaySound_ClickButton();
		// The option index comes from the button's binding. Only the flag for the selected class
		// flips.
		gl.BuyPlaneSeatOption[gl.SelectedClass, option] = !gl.BuyPlaneSeatOption[gl.SelectedClass, option];
		updateView();
	}
	
	/// <summary>
	/// Choices are already stored in gl, so confirming only asks the configuration view to place
	/// its seat images and then hides this panel.
	/// </summary>
	public void OnConfirm()
	{
		gl.PlaySound_ClosingPage();
        SeatConfigurationVC.SendMessage("setImageSeatPosition", SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive(false);
	}
}
