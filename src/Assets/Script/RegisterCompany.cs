/*
 * Lets the player name a company, pick a logo and tint the parts of a plane model before moving
 * on. Start maps the model's materials to eight part slots plus a logo slot, resets every part to
 * white in gl.CompanyPlaneColor and hides the logo. Toggling part buttons chooses which parts the
 * RGB sliders edit, and OnChangeColor writes the slider color to every selected part and recolors
 * the model. Holding a plus or minus button runs a coroutine that steps a slider until the touch
 * ends. OnNext requires a name and a logo before handing control to the GameManager object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RegisterCompany : NetworkObject
{
    /// <summary>
    /// Number of colorable parts; part_name in Start has one extra entry, the logo, at index
    /// Part_Num.
    /// </summary>
    const int Part_Num = 8;

    Etc.Classes.Lang.Lang lang_mgr;

    public Transform trPlaneModel;
    public Button buttonSelectLogo;
    public Button[] buttonParts;
    public InputField inputCompanyName;
    public Button[] buttonColorMinus;
    public Button[] buttonColorPlus;
    public Slider[] sliderColors;
    public Text textTitle;
    public Text textEnterCompanyname;
    public Text textNext;
    public Text[] textColors;
    public Sprite[] part_on;
    public Sprite[] part_off;

    bool set_company_logo = false;
    bool is_initialized = false;
    bool slider_event_off = false;
    /// <summary>
    /// Ends up 0 or 1 after checkSelectedPart, since its loop stops at the first selected part, so
    /// it works as an "any part selected" flag.
    /// </summary>
    int selected_count;
    /// <summary>
    /// Indexed like part_name, buttonParts, part_on and part_off.
    /// </summary>
    bool[] selected_part;
    Material[] material_parts;
    Material material_logo;

    bool btn_repeating;
    /// <summary>
    /// Values 0 to 2 step the R, G or B slider down and 3 to 5 step it up; -1 means no button is
    /// held.
    /// </summary>
    int btn_repeat_type = -1;
    /// <summary>
    /// Delay before the next repeat step: half a second after the first step, then 0.05 seconds.
    /// </summary>
    float btn_repeat_inteval;

    enum REQUEST
    {
        CHECK_COMPANY_NAME,
        REGISTER_COMPANY,
    }

    PlaneRotate pr;
    REQUEST request_idx;

	// Use this for initialization
	void Start ()
    {
        selected_part = new bool[Part_Num];
        lang_mgr = new Etc.Classes.Lang.Lang("language", "register_company_" + gl.Language);

        textTitle.text = lang_mgr.getString("register_company");
        textEnterCompanyname.text = lang_mgr.getString("enter_company_name");
        textNext.text = lang_mgr.getString("next");

        pr = this.gameObject.GetComponent<PlaneRotate>();
        pr.SendMessage("setModelling", trPlaneModel);

        // Matched against renderer material names, which carry the " (Instance)" suffix because
        // Renderer.materials returns instanced copies.
        string[] part_name = { "body_1 (Instance)",
                               "body_2 (Instance)",
                               "body_3 (Instance)",
                               "wingTop (Instance)",
                               "enginebody (Instance)",
                               "backwing_1 (Instance)",
                               "backwing_2 (Instance)",
                               "body_4 (Instance)",
                               "logo (Instance)",};

        material_parts = new Material[Part_Num];
        Material[] materials = trPlaneModel.gameObject.GetComponent<Renderer>().materials;
        for (int i = 0; i < materials.Length; i++)
        {
            for (int j = 0; j < part_name.Length; j++)
            {
                if (materials[i].name.Equals(part_name[j]))
                {
                    // An index equal to Part_Num is the last name, the logo; any other match fills
                    // the part slot with the same index, and the break stops at the first matching
                    // name.
                    if (j == Part_Num)
                        material_logo = materials[i];
                    else
                        material_parts [j] = materials [i];

                    break;
                }
            }
        }

        // Every part starts white and unselected, with 255, 255, 255 stored as its color in slot 0
        // of gl.CompanyPlaneColor.
        for (int i = 0; i < Part_Num; i++)
        {
            material_parts[i].color = Color.white;
            selected_part[i] = false;

            for (int j = 0; j < 3; j++)
                gl.CompanyPlaneColor[0, i, j] = 255;
        }
        for (int i = 0; i < 3; i++)
            sliderColors[i].value = 255;

        // -1 means no logo is chosen, so UpdateLogo makes the logo transparent and OnNext refuses
        // to continue until one is picked.
        gl.CompanyLogoIndex[0] = -1;

        UpdateLogo();
        // Selecting part 0 takes the selection count from 0 to 1, which loads part 0's stored
        // color into the sliders and enables them.
        OnSelectPart(0);
        updateRGBui();

        // Set last so that slider changes made during Start are ignored by OnChangeColor and
        // OnInputCompanyName.
        is_initialized = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        touchBegan();
        touchEnded();
	}

    void OnDestroy()
    {
        repeatOff();
    }

    /// <summary>
    /// Starts repeating only when exactly one touch has just begun and the EventSystem's selected
    /// object is one of the six plus or minus buttons.
    /// </summary>
    void touchBegan()
    {
        if (Input.touchCount != 1) return;
        if (Input.GetTouch(0).phase != TouchPhase.Began) return;

        for (int i = 0; i < 3; i++)
        {
            if (buttonColorMinus[i].gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject)
            {
                btn_repeat_type = i;
                StartCoroutine("RepeatButton");
                break;
            }
            else if (buttonColorPlus[i].gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject)
            {
                btn_repeat_type = i + 3;
                StartCoroutine("RepeatButton");
                break;
            }
        }
    }

    void touchEnded()
    {
        // Any touch count above zero passes, but only the first touch's phase decides whether to
        // stop.
        if (Input.touchCount < 1) return;
        if (Input.GetTouch(0).phase != TouchPhase.Ended) return;
        repeatOff();
    }

    /// <summary>
    /// Steps once at once, waits 0.5 seconds, then steps every 0.05 seconds until repeatOff clears
    /// btn_repeating or stops the coroutine.
    /// </summary>
    IEnumerator RepeatButton()
    {
        btn_repeating = true;
        btn_repeat_inteval = 0.5f;

        while (btn_repeating)
        {
            gl.PlaySound_PlusMinus();
            repeatMinusPlus();
            yield return new WaitForSeconds(btn_repeat_inteval);
            btn_repeat_inteval = 0.05f;
        }
    }

    void repeatOff()
    {
        // Stopping by the same string name passed to StartCoroutine is what ends the running
        // instance.
        StopCoroutine("RepeatButton");
        btn_repeat_type = -1;
        btn_repeating = false;
    }

    void repeatMinusPlus()
    {
        if (btn_repeat_type < 0) return;

        // Example: type 4 gives 4 / 3 = 1, so the value goes up, and 4 % 3 = 1 picks the green
        // slider.
        if (btn_repeat_type / 3 == 0)
            sliderColors[btn_repeat_type % 3].value--;
        else
            sliderColors[btn_repeat_type % 3].value++;
    }

    /// <summary>
    /// Loads the sprite for gl.CompanyLogoIndex[0] from Resources and shows it both on the logo
    /// button and as the logo material's texture; with no logo, the material's alpha drops to 0 to
    /// hide it.
    /// </summary>
    public void UpdateLogo()
    {
        if (gl == null) return;

        if (gl.CompanyLogoIndex[0] >= 0)
        {
            // This is the only place set_company_logo is set, and OnNext checks it.
            set_company_logo = true;
            buttonSelectLogo.image.sprite = Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0]);
            material_logo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0]).texture);
            material_logo.color = new Color(1, 1, 1, 1);
        }
        else
        {
            material_logo.color = new Color(1, 1, 1, 0);
        }
    }

    public void OnSelectCompanyLogo()
    {
        gl.PlaySound_OpeningPage();
        // Opens the logo picker as a new instance and passes it this object and a localized title
        // by SendMessage; DontRequireReceiver avoids an error if the instance lacks those methods.
        var go = Resources.Load<GameObject>("SubView/Option/SelectCompanyLogoVC");
        var comp = Instantiate(go);

        comp.SendMessage("SetParentVC", this.gameObject, SendMessageOptions.DontRequireReceiver);
        comp.SendMessage("SetTitle", lang_mgr.getString("companylogo"), SendMessageOptions.DontRequireReceiver);
    }

    public void OnSelectPart(int part)
    {
        gl.PlaySound_ClickButton();
        selected_part[part] = !selected_part[part];

        buttonParts[part].image.sprite = selected_part[part] ? part_on[part] : part_off[part];

        int selected_count_save = selected_count;
        checkSelectedPart();
        // When the first part becomes selected, the sliders take that part's stored color; when
        // none remain, they drop to 0. slider_event_off keeps these slider changes from being
        // written back to the parts through OnChangeColor. In other cases the sliders keep their
        // values.
        if (selected_count_save == 0 && selected_count == 1)
        {
            slider_event_off = true;
            for (int i = 0; i < 3; i++)
                sliderColors[i].value = gl.CompanyPlaneColor[0, part, i];
            slider_event_off = false;
            updateRGBui();
        }
        else if (selected_count == 0)
        {
            slider_event_off = true;
            for (int i = 0; i < 3; i++)
                sliderColors[i].value = 0;
            slider_event_off = false;
            updateRGBui();
        }
    }

    void checkSelectedPart()
    {
        selected_count = 0;
        for (int i = 0; i < Part_Num; i++)
        {
            if (selected_part[i]) { selected_count++; break; }
        }

        // With no part selected, the sliders and all six buttons are greyed and disabled, so no
        // edit can run without a target.
        if (selected_count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                sliderColors[i].transition = Selectable.Transition.None;
                sliderColors[i].interactable = false;
                sliderColors[i].image.color = Color.gray;

                SetGui.SetButtonDisable(buttonColorMinus[i]);
                SetGui.SetButtonDisable(buttonColorPlus[i]);
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                sliderColors[i].transition = Selectable.Transition.ColorTint;
                sliderColors[i].interactable = true;
                sliderColors[i].image.color = Color.white;
            }
            // Re-enables the plus and minus buttons according to each slider's current value.
            updateRGBui();
        }
    }

    void changePlaneModelColor()
    {
        for (int i = 0; i < Part_Num; i++)
        {
            if (selected_part[i])
                material_parts[i].color = new Color(sliderColors[0].value/255, sliderColors[1].value/255, sliderColors[2].value/255);
        }
    }

    void updateRGBui()
    {
        for (int i = 0; i < 3; i++)
        {
            textColors[i].text = ((int)sliderColors[i].value).ToString("F0");

            // With nothing selected, the buttons stay disabled as checkSelectedPart left them.
            if (selected_count == 0) continue;

            // Minus is disabled at 0 and plus at 255, the limits these buttons work within.
            if ((int)sliderColors[i].value <= 0)
                SetGui.SetButtonDisable(buttonColorMinus[i]);
            else
                SetGui.SetButtonEnable(buttonColorMinus[i]);

            if ((int)sliderColors[i].value >= 255)
                SetGui.SetButtonDisable(buttonColorPlus[i]);
            else
                SetGui.SetButtonEnable(buttonColorPlus[i]);
        }
    }

    public void OnChangeColor(int rgb)
    {
        // Ignores changes made during Start and while OnSelectPart sets slider values itself.
        if (!is_initialized || slider_event_off) return;

        // Every selected part receives the same three slider values, so editing with several parts
        // selected makes them all one color.
        for (int i = 0; i < Part_Num; i++)
        {
            if (selected_part[i])
            {
                for (int j = 0; j < 3; j++)
                    gl.CompanyPlaneColor [0, i, j] = (int)sliderColors [j].value;
            }
        }
        changePlaneModelColor();
        updateRGBui();
    }

    public void OnInputCompanyName()
    {
        if (!is_initialized)
            return;

        // Empty or invalid names show a message box and leave gl.CompanyName[0] unchanged; only a
        // name that passes both checks is stored.
        if (inputCompanyName.text.Length == 0)
            showMessageBox(2, 11);
        else if (!checkValidString(inputCompanyName.text))
            showMessageBox(2, 152);
        else
            gl.CompanyName[0] = inputCompanyName.text;
    }
    public void OnNext()
    {
        gl.PlaySound_ClickButton();

        // Checks the current input text rather than gl.CompanyName[0], then the logo flag; both
        // must pass before continuing.
        if (inputCompanyName.text.Length == 0)
        {
            showMessageBox(2, 11);
        }
        else if (!set_company_logo)
        {
            showMessageBox(2, 16);
        }
        else
        {
            // Stops plane rotation before leaving; if no GameManager-tagged object exists, nothing
            // further happens.
            pr.enabled = false;
            GameObject gm = GameObject.FindWithTag("GameManager");
            if(gm != null)
                gm.SendMessage("NextFromRegisterCompanyVC", SendMessageOptions.DontRequireReceiver);
        }
    }

    bool checkValidString (string _string)
    {
        // Every character in this string is forbidden in a company name, so "Air`Co" returns
        // false.
        string except = "`";

        for (int i = 0; i < _string.Length; i++)
        {
            for (int j = 0; j < except.Length; j++)
            {
                if (_string[i] == except[j])
                {
                    return false;
                }
            }
        }

        return true;
    }
}
