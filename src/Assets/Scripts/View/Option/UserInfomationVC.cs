/*
 * Lets the player recolor eight parts of a 3D airplane model shown in the UI and pick a company
 * logo, then reports any change when the view closes. Start loads the model and snapshots the
 * stored colors and logo index from the Global component. It then calls InitModel, which must run
 * before InitView, UpdateLogo and UpdateView because they read the materials and selection flags
 * it creates. Part buttons toggle entries in select_part, and the three RGB sliders write their
 * values into gl.CompanyPlaneColor for every selected part. On close, the snapshot is compared
 * with the current values to decide whether the money view must refresh company info.
 */
using UnityEngine;
using System.Collections;
using TGNetwork;
using Etc.Classes.Lang;
using UnityEngine.UI;
using DG.Tweening;
using TGLib.Protocol;

public class UserInfomationVC : NetworkObject 
{
	public RectTransform frame;

	public GameObject planeModel;
	/// <summary>
	/// Instance of the airplane prefab created in Start, parented under planeModel.
	/// </summary>
	private GameObject modelling; 

	private Lang lang_mgr;
	public Text userinfoCompanyLogo;
    public Text userinfoCompanyName;
    public Text userinfoNickname;
    public Text userinfoPainting;

    public Button buttonSelectLogo;     //회사 로고 선택 버튼
    public Text companyName;            //회사 이름 선택 버튼
    public Text nickName;
    public Button[] partButton;         //비행기 부위 선택 버튼
	public Sprite[] partOn;				//비행기 부위 선택 Sprite On
	public Sprite[] partOff;			//비행기 부위 선택 Sprite Off
	public Slider[] colorSlider;		//비행기 색상값 선택 슬라이더
	public Image[] colorSliderHandle;	//슬라이더 핸들 색 지정
	public Button[] colorMinusButton;	//비행기 색상값 감소 버튼
	public Button[] colorPlusButton;	//비행기 색상값 증가 버튼
	public Text[] colorValue;			//비행기 색상 텍스트

	/// <summary>
	/// Eight color slots, filled by material name in InitModel; a slot stays null if the model has
	/// no material with that name.
	/// </summary>
	private Material[] partMaterial;	//비행기 실제 텍스쳐 부위
	private Material modelLogo;			//비행기 로고 부위
	/// <summary>
	/// One flag per part: 1 means the part is selected and takes slider changes, 0 means it is not.
	/// </summary>
	private int[] select_part;			//색상 변경중인 비행기 부위 체크
	private Slider.SliderEvent slider_event;	//슬라이더 색상 변경 이벤트
	private UnityEngine.Events.UnityEventCallState call_state;	//슬라이더 이벤트 상태
	private float rot_y;				//비행기 회전각
	private float rot_x;				

	/// <summary>
	/// Copy of gl.CompanyPlaneColor[0, part, channel] taken in Start, compared in OnTouchClose to
	/// detect edits.
	/// </summary>
	private int[,] pre_plane_color;		//이전 색상값 체크
	private int pre_logo;				//이전 로고값 체크

	/// <summary>
	/// Tags which action Response should finish.
	/// </summary>
	private REQUEST request_idx;		//response 구분을 위한 index

	/// <summary>
	/// 이 스크립트의 VC 생성시 동작
	/// </summary>
	void Start()
	{
		Debug.Log("User Infomation VC Started ");

		gl = GameObject.FindWithTag("Global").GetComponent<Global>();

		//비행기 모델링 로드
		modelling = Instantiate(Resources.Load<GameObject>("Airplane/Modelling/B707-120"));
		modelling.transform.SetParent(planeModel.transform);
		modelling.transform.localPosition = Vector3.zero;
		modelling.transform.localEulerAngles = Vector3.zero;
		// The model is scaled up by 12 and put on the UI layer so it shows inside the panel.
		modelling.transform.localScale = new Vector3(12, 12, 12);
		modelling.layer = LayerMask.NameToLayer("UI");

		PlaneRotate plane = GetComponent<PlaneRotate>();
        plane.SendMessage("setModelling", modelling.transform);

		//변경 색상 체크 데이터 초기화
		pre_plane_color = new int[8, 3];
		for(int i=0; i<8; i++)
		{
			for(int j=0; j<3; j++)
			{
				// Only the first index of CompanyPlaneColor is read and written anywhere in this
				// class.
				pre_plane_color[i, j] = gl.CompanyPlaneColor[0, i, j];
			}
		}

		//변경 로고 체크 데이터 초기화
		pre_logo = gl.CompanyLogoIndex[0];
		
		InitModel();
		UpdateInfo();
		UpdateLogo();
		InitView();
		UpdateView();

		StartCoroutine(DelayInit());
    }

	IEnumerator DelayInit()
	{
		yield return new WaitForSeconds(0.01f);
		// The frame position is set after a 0.01 second wait rather than directly in Start.
		frame.anchoredPosition = new Vector2(0, -60);
	}

	//VC 객체 초기화
	void InitView()
	{
		lang_mgr = new Lang("language", string.Format("user_infomation_{0}", gl.Language.ToString()));

        userinfoCompanyLogo.text = lang_mgr.getString("companylogo");
        userinfoCompanyName.text = lang_mgr.getString("companyname");
        userinfoNickname.text = lang_mgr.getString("nickname");
        userinfoPainting.text = lang_mgr.getString("painting");

		//텍스쳐 변경 및 슬라이더 핸들 잠금
		select_part [0] = 1;
		// The first persistent listener of slider 0's event is switched off while the sliders are
		// set from code. The same event object is then assigned to all three sliders, so setting
		// their values here does not call that listener.
		call_state = UnityEngine.Events.UnityEventCallState.Off;
		slider_event = colorSlider[0].onValueChanged;
		slider_event.SetPersistentListenerState(0, call_state);
		for(int i=0; i<3; i++)
		{
			colorSlider[i].onValueChanged = slider_event;	
		}

		// Channels are turned from 0..1 floats into 0..255 integers by truncation, e.g. r = 0.5
		// gives (int)127.5 = 127.
		colorSlider[0].value = (int)(partMaterial[0].color.r * 255);
		colorSlider[1].value = (int)(partMaterial[0].color.g * 255);
		colorSlider[2].value = (int)(partMaterial[0].color.b * 255);
		
		for(int i=0; i<3; i++)
		{
			colorValue[i].text = colorSlider[i].value.ToString();
		}
		// The listener is turned back on (RuntimeOnly) once the programmatic values are in place,
		// so later user drags fire it again.
		call_state = UnityEngine.Events.UnityEventCallState.RuntimeOnly;
		slider_event = colorSlider[0].onValueChanged;
		slider_event.SetPersistentListenerState(0, call_state);
		for(int i=0; i<3; i++)
		{
			colorSlider[i].onValueChanged = slider_event;	
		}
		for(int i=0; i<3; i++)
		{
			colorSlider[i].transition = Selectable.Transition.ColorTint;
			colorSlider[i].interactable = true;
			colorSliderHandle[i].color = Color.white; //색 통일이 안되서 따로
			SetGui.SetButtonEnable(colorMinusButton[i]);
			SetGui.SetButtonEnable(colorPlusButton[i]);
		}
	}

	//비행기 모델링 초기화
	void InitModel()
	{
		partMaterial = new Material[8];
		for(int i=0; i<8; i++)
		{
			partMaterial[i] = null;
		}

		// Materials are matched by the " (Instance)" names that Renderer.materials gives to its
		// per-renderer copies. Only these copies are recolored, and slot order 0..7 matches the
		// indices of CompanyPlaneColor and partButton.
		Material[] mat_all = modelling.GetComponent<Renderer>().materials;
		for(int i=0; i<mat_all.Length; i++)
		{
			if(mat_all[i].name.Equals("body_1 (Instance)"))
			{
				partMaterial[0] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("body_2 (Instance)"))
			{
				partMaterial[1] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("body_3 (Instance)"))
			{
				partMaterial[2] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("wingTop (Instance)"))
			{
				partMaterial[3] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("enginebody (Instance)"))
			{
				partMaterial[4] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("backwing_1 (Instance)"))
			{
				partMaterial[5] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("backwing_2 (Instance)"))
			{
				partMaterial[6] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("body_4 (Instance)"))
			{
				partMaterial[7] = mat_all[i];
			}
			else if(mat_all[i].name.Equals("logo (Instance)"))
			{
				modelLogo = mat_all[i];
			}
		}
			
		for(int i=0; i<8; i++)
		{
			if(partMaterial[i] != null)
			{
				// Stored 0..255 values are scaled back to 0..1, e.g. 255 becomes 1.0 and 51
				// becomes 0.2.
				partMaterial[i].color = new Color((float)gl.CompanyPlaneColor[0, i, 0] / 255, (float)gl.CompanyPlaneColor[0, i, 1] / 255, (float)gl.CompanyPlaneColor[0, i, 2] / 255);
			}
		}
		
		// select_part is allocated here, so InitView, which sets element 0, must run after
		// InitModel.
		select_part = new int[8];
		for(int i=0; i<8; i++)
		{
			select_part[i] = 0;
		}
	}

	//회사 로고 값 갱신
	public void UpdateLogo()
	{
		if(gl == null)
		{
			return;
		}

		// A negative index means no logo: the placeholder sprite is shown on the button and the
		// logo material's alpha is set to 0 to hide it on the model. Any index of 0 or more loads
		// "logo_" plus the index, e.g. 3 loads Sprite/Logo/logo_3.
		if(gl.CompanyLogoIndex[0] < 0)
		{
			buttonSelectLogo.image.sprite = Resources.Load<Sprite>("Sprite/Logo/no_logo");
			modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
			Color c = modelLogo.color;
			c.a = 0;
			modelLogo.color = c;
		}
		else if(gl.CompanyLogoIndex[0] >= 0)
		{
			Debug.Log("not null");
			buttonSelectLogo.image.sprite = Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0].ToString());
			modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0].ToString()).texture);
			Color c = modelLogo.color;
			c.a = 1;
			modelLogo.color = c;
		}
		UpdateView();
	}

	//경고 메시지(GameObject)에서 입력받아 Info 값 갱신
	public void UpdateInfo()
	{
        if (gl == null)
        {
            return;
        }
        // Refills the company name label from gl.CompanyName[0]; the label keeps this text until
        // UpdateInfo runs again.
        companyName.text = gl.CompanyName[0];
    }

	//기체 정보가 화면에 보이는 동안 가능
	public void LongClickOn()
	{
		// Turns on the UserInfomationLongClick component; OnTouchChangeInfo turns it off again
		// before opening the change-info view.
		gameObject.GetComponent<UserInfomationLongClick>().enabled = true;
	}

    //객체 상태 처리
    public void UpdateView()
    {
		if(gl == null)
		{
			return;
		}
        // part_on counts the selected parts; when it is 0, both plus and minus buttons are
        // disabled for every channel.
        int part_on = 0;
		for(int i=0; i<8; i++)
        {
			if(select_part [i] == 1)
			{
				part_on++;
			}
        }

		for(int i=0; i<8; i++)
        {
			if(select_part[i] == 1)
            {
                partButton[i].image.sprite = partOn[i];
            }
            else
            {
                partButton[i].image.sprite = partOff[i];
            }
        }

		for(int i=0; i<3; i++)
		{
			if(part_on == 0)
			{
				SetGui.SetButtonDisable(colorMinusButton[i]);
				SetGui.SetButtonDisable(colorPlusButton[i]);
			}
			else if(colorSlider[i].value <= 0)
			{
				SetGui.SetButtonDisable(colorMinusButton[i]);
                SetGui.SetButtonEnable(colorPlusButton[i]);
            }
			else if(colorSlider[i].value >= 255)
			{
				SetGui.SetButtonEnable(colorMinusButton[i]);
                SetGui.SetButtonDisable(colorPlusButton[i]);
            }
			else
			{
				SetGui.SetButtonEnable(colorMinusButton[i]);
                SetGui.SetButtonEnable(colorPlusButton[i]);
            }
		}
    }

    //기체 정보 개인 정보 입력 VC 띄움
    public void OnTouchChangeInfo()
    {
        // Long-click handling is turned off before the change-info view opens. The new view gets
        // this GameObject through SetParentVC so it can reach back to this view.
        gameObject.GetComponent<UserInfomationLongClick>().enabled = false;
        gl.PlaySound_OpeningPage();

        GameObject changeInfo = Instantiate(Resources.Load("SubView/Option/ChangeInfoVC")) as GameObject;
        changeInfo.SendMessage("SetParentVC", gameObject, SendMessageOptions.DontRequireReceiver);
    }

    //개인정보 변경 버튼의 경고(GameObject) 메시지 처리
    protected override void closeMessageYes()
    {
        base.closeMessageYes();
        // Only the confirmation with message index 58 leads on to LoadInAppVC; other confirmations
        // just run the base handling.
        if (gl.MessageIndex == 58)
        {
            LoadInAppVC();
        }
    }

    //회사 로고 버튼
    public void OnSelectCompanyLogo()
    {
        gl.PlaySound_OpeningPage();

        GameObject selectLogo = Instantiate(Resources.Load("SubView/Option/SelectCompanyLogoVC")) as GameObject;
        selectLogo.SendMessage("SetParentVC", gameObject, SendMessageOptions.DontRequireReceiver);
        // The logo picker gets this view as its parent and the localized "companylogo" string as
        // its title.
        selectLogo.SendMessage("SetTitle", lang_mgr.getString("companylogo"), SendMessageOptions.DontRequireReceiver);
    }

	//색상 변경중인 비행기 부위 선택
	public void OnTouchSelectPart(int part)
	{
		int part_on = 0;
		gl.PlaySound_ClickButton();
        for (int i = 0; i < 8; i++)
        {
			if(select_part [i] == 1)
			{
				part_on++;
			}
        }
		// Case 1, nothing selected yet: select the part and load its current color into the
		// sliders with the listener muted, so the part's color isn't rewritten just by selecting
		// it.
		if(part_on == 0)
		{
			select_part [part] = 1;

			//텍스쳐 변경 및 슬라이더 핸들 잠금
			call_state = UnityEngine.Events.UnityEventCallState.Off;
			slider_event = colorSlider[0].onValueChanged;
			slider_event.SetPersistentListenerState(0, call_state);
			for(int i=0; i<3; i++)
			{
				colorSlider[i].onValueChanged = slider_event;	
			}

			colorSlider[0].value = (int)(partMaterial[part].color.r * 255);
			colorSlider[1].value = (int)(partMaterial[part].color.g * 255);
			colorSlider[2].value = (int)(partMaterial[part].color.b * 255);
			
			for(int i=0; i<3; i++)
			{
				colorValue[i].text = colorSlider[i].value.ToString();
			}
			call_state = UnityEngine.Events.UnityEventCallState.RuntimeOnly;
			slider_event = colorSlider[0].onValueChanged;
			slider_event.SetPersistentListenerState(0, call_state);
			for(int i=0; i<3; i++)
			{
				colorSlider[i].onValueChanged = slider_event;	
			}
			for(int i=0; i<3; i++)
			{
                colorSlider[i].transition = Selectable.Transition.ColorTint;
                colorSlider[i].interactable = true;
                colorSliderHandle[i].color = Color.white; //색 통일이 안되서 따로
                SetGui.SetButtonEnable(colorMinusButton[i]);
				SetGui.SetButtonEnable(colorPlusButton[i]);
			}

			UpdateView();
			return;
		}

		// Case 2, the part is already selected: deselect it. If that leaves nothing selected, the
		// sliders are zeroed with the listener muted, then greyed out and made non-interactive.
		if(select_part [part] == 1)
		{
			select_part [part] = 0;
			
			part_on = 0;
			for(int i=0; i<8; i++)
			{
				if(select_part [i] == 1)
				{
					part_on++;
				}
			}

			if(part_on == 0)
			{
				//텍스쳐 변경 및 슬라이더 핸들 잠금
				call_state = UnityEngine.Events.UnityEventCallState.Off;
				slider_event = colorSlider[0].onValueChanged;
				slider_event.SetPersistentListenerState(0, call_state);
				for(int i=0; i<3; i++)
				{
					colorSlider[i].onValueChanged = slider_event;	
				}
				colorSlider[0].value = 0;
				colorSlider[1].value = 0;
				colorSlider[2].value = 0;
				colorValue[0].text = colorSlider[0].value.ToString();
				colorValue[1].text = colorSlider[1].value.ToString();
				colorValue[2].text = colorSlider[2].value.ToString();
				for(int i=0; i<3; i++)
				{
					colorSlider[i].transition = Selectable.Transition.None;
					colorSlider[i].interactable = false;
                    colorSliderHandle[i].color = Color.gray; //색 통일이 안되서 따로
                    SetGui.SetButtonDisable(colorMinusButton[i]);
					SetGui.SetButtonDisable(colorPlusButton[i]);
				}
				call_state = UnityEngine.Events.UnityEventCallState.RuntimeOnly;
				slider_event = colorSlider[0].onValueChanged;
				slider_event.SetPersistentListenerState(0, call_state);
				for(int i=0; i<3; i++)
				{
					colorSlider[i].onValueChanged = slider_event;	
				}
			}

			UpdateView();
			return;
		}
		else
		{
			// Case 3, other parts are already selected: add this part without changing the
			// sliders. It takes the shared slider color only on the next slider change, when
			// OnValueChanged writes the same RGB to every selected part.
			select_part [part] = 1;
			UpdateView();
		}
	}

	//슬라이드 RGB 수치 변경시
	public void OnValueChanged()
	{
		if(gl == null)
		{
			return;
		}

		for(int i=0; i<3; i++)
		{
			colorValue[i].text = colorSlider[i].value.ToString();
		}
        for (int i = 0; i < 8; i++)
        {
			if(select_part [i] == 1)
			{
				for(int j=0; j<3; j++)
				{
					// Every selected part receives the same three slider values, e.g. sliders
					// (200, 10, 10) with parts 0 and 3 selected set both to that red. The stored
					// values are then applied to the material as 0..1 colors.
					gl.CompanyPlaneColor[0, i, j] = (int)colorSlider[j].value;
				}
				partMaterial[i].color = new Color((float)gl.CompanyPlaneColor[0, i, 0] / 255, (float)gl.CompanyPlaneColor[0, i, 1] / 255, (float)gl.CompanyPlaneColor[0, i, 2] / 255);
			}
        }
		UpdateView();
	}

	//비행기 색상값 수치 증감
	public void OnValuePlus(int pos)
	{
		// The bound check and the interactable check both stop the step at the range ends or while
		// no part is selected. Only the slider value changes here; the part colors are written by
		// the slider's value-changed listener.
		if(colorSlider[pos].value >= 255)
		{
			return;
		}

		if(!colorPlusButton[pos].interactable)
		{
			return;
		}
		gl.PlaySound_PlusMinus();
		colorSlider[pos].value++;
		UpdateView();
	}
	/// <summary>
	/// Mirror of OnValuePlus: it steps the slider down by one, never below 0, and only while the
	/// minus button is interactable.
	/// </summary>
	public void OnValueMinus(int pos)
	{
		if(colorSlider[pos].value <= 0)
		{
			return;
		}

		if(!colorMinusButton[pos].interactable)
		{
			return;
		}
		gl.PlaySound_PlusMinus();
		colorSlider[pos].value--;
		UpdateView();
	}

	//VC 닫기
	public void OnTouchClose()
	{
		Debug.Log("UserInfomation VC Closed ");
		StopCoroutine("SetNormalSpeed");

		int[] plane_color = new int[8];
		bool check = false;
	    for (int i = 0; i < 8; i++)
		{
			plane_color[i] = 0;
	        for (int j = 0; j < 3; j++)
			{
				if(pre_plane_color[i, j] != gl.CompanyPlaneColor[0, i, j])
				{
					check = true;
				}
				Debug.Log((int)Mathf.Pow(256, j));
				// Packs each part's RGB into one int as r + g*256 + b*65536, e.g. (10, 20, 30)
				// gives 10 + 5120 + 1966080 = 1971210.
				plane_color[i] += gl.CompanyPlaneColor[0, i, j] * (int)Mathf.Pow(256, j);
	        }
		}

		// A changed logo or any changed channel on any of the eight parts counts as an edit. Edits
		// go through Response so the money view refreshes; otherwise the view just closes.
		if(pre_logo != gl.CompanyLogoIndex[0] || check)
		{
			request_idx = REQUEST.CHANGE_COMPANY_INFO;
			Response();
		}
		else
		{
			gl.PlaySound_ClosingPage();
        	Destroy(gameObject);
		}
	}

	void Response()
	{
		// After requesting UpdateCompanyInfo on the money view manager, this view plays the
		// closing sound and destroys itself.
		if(request_idx == REQUEST.CHANGE_COMPANY_INFO)
		{
			SceneLoader.MoneyVCmgr.SendMessage("UpdateCompanyInfo", SendMessageOptions.DontRequireReceiver);
			gl.PlaySound_ClosingPage();
			Destroy(gameObject);
		}
	}

	protected override void ResponseFromServer(string content)
	{
	}

	/// <summary>
	/// Names the pending action that Response checks; CHANGE_COMPANY_INFO is its only value.
	/// </summary>
	private enum REQUEST
	{
		CHANGE_COMPANY_INFO
	}
}
