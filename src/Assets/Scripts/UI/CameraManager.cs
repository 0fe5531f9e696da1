/*
 * Turns one-finger drags and two-finger pinches into rotation and zoom of the globe camera,
 * handles taps on city symbols and on the globe, and keeps a pool of city labels placed over the
 * cities on screen. Update drives the work each frame in a fixed order: touch began, moved and
 * ended, then multi-touch, then counting visible cities (CheckCitySymbol), then resizing labels
 * (CheckFieldOfView). The touch handlers share the touch positions, touch_vec and the last raycast
 * hits. Rotation is kept in rotate_X/rotate_Y, and SetCameraRotate must re-sync them after any
 * outside change to the transform. The coroutines animate field of view and rotation; while a
 * rotation plays, is_map_rotating blocks every touch handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CameraManager : MonoBehaviour
{
	/// <summary>
	/// Field-of-view limits in degrees, applied to pinch zoom.
	/// </summary>
	public const float		MinZoom = 3.0f;
	public const float		MaxZoom = 60.0f;
	/// <summary>
	/// Used for two things: the field of view above which labels are hidden, and the pixel distance
	/// within which a lifted finger still counts as a tap on a city.
	/// </summary>
	public const float		LabelShowTreshold = 30f;
	/// <summary>
	/// Every group is shown or hidden together, but only element 0's alpha is read to decide the
	/// current state.
	/// </summary>
	public UnityEngine.CanvasGroup[]	_labelCanvasGroup;
	public PlanetManager				_pmgr;
	public MainButtonManager _mainButtonManager;
	/// <summary>
	/// Indices into _pmgr.cities of the visible cities that get labels, at most _pmgr.LabelNum of
	/// them, in the order the cities array lists them.
	/// </summary>
	List<int>				_indexList;
	Camera					_camera;
	/// <summary>
	/// Where the current tap started on a city symbol; it stays Vector2.zero unless labels were
	/// visible when the touch began.
	/// </summary>
	Vector2					city_touch_start_pos = Vector2.zero;
	Vector2					earth_touch_start_pos = Vector2.zero;
	Vector2 				past_touch_pos;
	Vector2					touch_pos;
	/// <summary>
	/// Last per-frame drag delta in pixels; after release it decays in Update to give the rotation
	/// inertia.
	/// </summary>
	Vector2					touch_vec = Vector2.zero;
	/// <summary>
	/// Label scale per degree of field of view, multiplied by the current field of view in
	/// SetCityLabel.
	/// </summary>
	Vector3					LABEL_SIZE;
	Transform				_tr;
	Ray						_ray;
	RaycastHit[]			_hit_oj;
	const float minPinchDistance = 0f;
	const float perspectiveZoomSpeed = 0.15f;
	const float orthoZoomSpeed = 0.15f;
	/// <summary>
	/// Degrees of rotation per pixel of drag, recalculated every frame in Update.
	/// </summary>
	float					sensitivity;
	float					pinchRatio;
	float					pinchDistance;
	float					pinchDistanceDelta;
	bool					is_planet_move;
	bool					is_start_zoom_touch;
	int						UNICODE_SIZE = 18;
	int						ASCII_SIZE = 20;
	string					prefab_name = "city";
	int						_labelCount;
	float					rotate_X;
	float					rotate_Y;
	float					start_fov = 60f;
	float					past_fov = 60f;
	float					desired_fov;
	/// <summary>
	/// Overwritten to 2 in Start.
	/// </summary>
	float					SENSI_VALUE  = 2.5f;
	/// <summary>
	/// -1 when FovAnimation should shrink the field of view, 1 when it should grow it.
	/// </summary>
	int						fov_direction = -1;
	bool					is_map_rotating;

	public bool IsMapRotating	// 지구본 회전 여부
	{
		get { return is_map_rotating; }
		set { is_map_rotating = value; }
	}

	/// <summary>
	/// Registers itself with SceneLoader so other scripts can call into it.
	/// </summary>
	void Start ()
	{
		SceneLoader.Cmgr = this;

		is_map_rotating = false;
		_indexList = new List<int>();
		_camera = Camera.main;
		_tr = transform;
		LABEL_SIZE = new Vector3(0.00005f, 0.00005f, 0.00008f);
		SENSI_VALUE = 2f;
		pinchRatio = 6f;
	}

	/// <summary>
	/// During the first tutorial steps (index below 15) the camera ignores all input and label
	/// updates.
	/// </summary>
	void Update ()
	{
		if(SceneLoader.gl != null)
		{
			if(SceneLoader.gl.TutorialOn && SceneLoader.gl.TutorialIdx < 15)
				return;
		}
		
		RotateCityTouchMark();

		// Scales rotation by frame time and zoom so a drag turns the globe less when zoomed in;
		// e.g. 2 * 0.016 s * 30/60 = 0.016 degrees per pixel.
		sensitivity = SENSI_VALUE  * Time.deltaTime * (_camera.fieldOfView/60f);

		TouchBegan();
		TouchMoved();
		TouchEnded();
		MultiTouch();

		// CheckCitySymbol must run before CheckFieldOfView, because both compare against past_fov
		// and CheckFieldOfView updates it at its end.
		CheckCitySymbol();
		CheckFieldOfView();

		if(isCameraRotating() == true)
		{
			// Inertia: after the finger lifts, the last delta shrinks by 1.1 each frame. A
			// 10-pixel delta stays above 1 pixel for about 24 frames, and then isCameraRotating
			// reports false.
			if(touch_vec.magnitude != 0)
			{
				touch_vec /= 1.1f;
				cameraRotate(touch_vec);
			}

			// Shows labels once no more than LabelNum cities are visible and hides them once more
			// are; a field of view above 30 forces the hidden case through _labelCount.
			if(_labelCount <= _pmgr.LabelNum && _labelCanvasGroup[0].alpha == 0f)
			{
				for(int i = 0; i < _labelCanvasGroup.Length; i++)
					_labelCanvasGroup[i].alpha = 1f;
			}
			else if(_labelCount > _pmgr.LabelNum && _labelCanvasGroup[0].alpha == 1f)
			{
				for(int i = 0; i < _labelCanvasGroup.Length; i++)
					_labelCanvasGroup[i].alpha = 0f;
			}

			// While zooming, CheckFieldOfView has already refreshed every label, so only the
			// lighter refresh that skips unchanged labels runs here.
			if(SceneLoader.gl != null)
			{
				if(!SceneLoader.gl.IsZooming)
					SetCityLabel(false);
			}
		}
	}
	
	void RotateCityTouchMark()
	{
		for(int i=0; i<_pmgr.city_touch_mark.Length; i++)
		{
			// Maps field of view 3 to scale 1 and 60 to scale 2, so touch marks grow as the camera
			// zooms out.
			float scale = (_camera.fieldOfView - 3)/57f + 1f;
			_pmgr.city_touch_mark[i].localScale = new Vector3(scale,scale,scale);
			// Spins each mark 50 degrees per second around the world Z axis.
			_pmgr.city_touch_mark[i].Rotate(0, 0, Time.deltaTime*50f, Space.World);
		}
	}

	/// <summary>
	/// Decides, from what the first finger lands on, whether the gesture will rotate the globe or
	/// may become a city tap.
	/// </summary>
	void TouchBegan()
	{
		if(is_map_rotating == true)
			return;

		bool check_ui_hit = false;
		if(Input.touchCount != 1)
			return;
		if(Input.GetTouch(0).phase != TouchPhase.Began)
			return;

		// Also stores the touch position, which TouchEnded compares with to tell a tap from a
		// drag.
		_ray = _camera.ScreenPointToRay(Input.GetTouch(0).position);
		touch_pos = Input.GetTouch(0).position;
		// Touches that land on UI return before any state changes, so the previous touch's hits
		// and start positions stay.
		if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			check_ui_hit = true;

		if(check_ui_hit) 
			return;

		// Passes -2 to the main button manager and closes the option panel on any touch outside
		// UI.
		if(_mainButtonManager != null)
		{
			_mainButtonManager.OnTouchButton(-2);
		}
		if(SceneLoader.MoneyVCmgr != null)
		{
			if(SceneLoader.MoneyVCmgr.isOptionShow == true)
			{
				SceneLoader.MoneyVCmgr.OnTouchOption();
			}
		}

		// A new touch cancels any inertia left over from the last drag.
		touch_vec = new Vector2(0f, 0f);
		// Layer mask 1 limits hits to layer 0; sorting puts the nearest hit first.
		_hit_oj = Physics.RaycastAll(_ray, Mathf.Infinity, 1);
		_hit_oj = SortRaycastHitArray(_hit_oj);

		// Touching empty space around the globe still starts a drag, except during the tutorial.
		if(_hit_oj.Length <= 0)
		{
			if (SceneLoader.gl != null)
			{
				if (SceneLoader.gl.TutorialOn)
					return;
			}

			earth_touch_start_pos = touch_pos;
			past_touch_pos = touch_pos;
			is_planet_move = true;
		}
		else
		{
			// 지구를 터치한 경우
			if(_hit_oj[0].collider.CompareTag("Earth"))
			{
				if(SceneLoader.gl != null)
				{
					if(SceneLoader.gl.TutorialOn)
						return;
				}

				earth_touch_start_pos = touch_pos;
				past_touch_pos = touch_pos;
				is_planet_move = true;
			}

			// 도시심볼을 터치한 경우
			if(_hit_oj[0].collider.CompareTag("City"))
			{
				// City selection by tap only works with company index 0 and when IsTurnOverInfo is
				// false.
				if(SceneLoader.gl.CompanyIndex == 0 && SceneLoader.gl.IsTurnOverInfo == false)
				{
					// When several city colliders overlap, picks the one whose screen position is
					// nearest the finger. Hits behind the first Earth hit are ignored, since the
					// loop stops at the globe.
					RaycastHit target_hit = _hit_oj[0];

					// 터치한 도시심볼이 2개 이상일 경우 터치한 위치와 제일 가까운 도시심볼을 터치한것으로 간주 
					if(_hit_oj.Length != 1)
					{
						for(int i=0; i<_hit_oj.Length; i++)
						{
							// Hits are sorted by distance, so anything past the Earth collider
							// lies on the far side of the globe.
							if(_hit_oj[i].collider.CompareTag("Earth"))
								break;

							Vector2 dist_1 = _camera.WorldToScreenPoint(target_hit.transform.position);
							Vector2 dist_2 = _camera.WorldToScreenPoint(_hit_oj[i].transform.position);

							if((dist_1 - touch_pos).magnitude > (dist_2 - touch_pos).magnitude)
								target_hit = _hit_oj[i];
						}
						// Stores the chosen city in slot 0, which is the only slot TouchEnded
						// reads.
						_hit_oj[0] = target_hit;
					}

					// A tap can select a city only if labels were visible when it began; otherwise
					// city_touch_start_pos stays zero.
					if(_labelCanvasGroup[0].alpha == 1f)
						city_touch_start_pos = touch_pos;	
					past_touch_pos = touch_pos;
					is_planet_move = true;
				}
				// 메인 거점이 중복되어 처리되지 않도록 처리
				else if(SceneLoader.gl.CompanyIndex > 0)
				{
					// With another company index, a touch on a city is treated like a touch on the
					// globe and starts a drag.
					if(SceneLoader.gl.TutorialOn)
						return;

					earth_touch_start_pos = touch_pos;
					past_touch_pos = touch_pos;
					is_planet_move = true;
				}
			}
		}
	}

	void TouchMoved()
	{
		if(is_map_rotating == true)
			return;

		if(SceneLoader.gl != null)
		{
			if(SceneLoader.gl.TutorialOn)
				return;
		}

		if(Input.touchCount != 1)
			return;
		if(Input.GetTouch(0).phase != TouchPhase.Moved)
			return;

		touch_pos = Input.GetTouch(0).position;

		if(is_planet_move)
		{
			touch_vec = touch_pos - past_touch_pos;
			if(touch_vec.magnitude == 0)
				return;
			cameraRotate(touch_vec);
			past_touch_pos = touch_pos;
		}
	}

	void TouchEnded()
	{
		if(is_map_rotating == true)
			return;

		bool check_ui_hit = false;
		if(Input.touchCount != 1)
			return;
		if(Input.GetTouch(0).phase != TouchPhase.Ended)
			return;

		// Ends the drag started in TouchBegan; touch_vec keeps its last value, so inertia
		// continues in Update.
		if(is_planet_move)
			is_planet_move = false;

		// A release over UI returns before the start positions are reset.
		touch_pos = Input.GetTouch(0).position;
		if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			check_ui_hit = true;

		if(check_ui_hit) 
			return;

		// 도시를 터치한 경우
		if ((touch_pos - city_touch_start_pos).magnitude <= LabelShowTreshold 
		    && SceneLoader.gl.CompanyIndex == 0 && _hit_oj != null && _hit_oj.Length > 0)
		{
			// Hits come from the last TouchBegan that was not over UI.
			if(_hit_oj[0].collider.CompareTag("City"))
			{
				// City objects are named prefab_name plus their index, e.g. "city12" parses to 12,
				// which indexes _pmgr.cities.
				if(_labelCanvasGroup[0].alpha == 1f)
				{
					int labelNum = int.Parse(_hit_oj[0].collider.gameObject.name.Replace(prefab_name, string.Empty));

					// 튜토리얼 중일때 지정된 도시만 터치 허용
					if(SceneLoader.gl.TutorialOn == true)
					{
						// Before tutorial step 16 only the first main city can be tapped; from
						// step 16 on, only the tutorial's end city.
						if(SceneLoader.gl.TutorialIdx < 16 && labelNum != SceneLoader.gl.MainCity[0])
							return;
						if(SceneLoader.gl.TutorialIdx >= 16 && labelNum != SceneLoader.tutorialMgr.EndIdx)
							return;
					}

					// 도시심볼 선택 애니메이션
					SceneLoader.gl.PlaySound_SelectCity();
					// Resets the scale first so the coroutine's pulse starts from the base scale.
					Transform city_transform = _pmgr.cities[labelNum].transform;
					// 코루틴 애니메이션
					city_transform.localScale = _pmgr.CityScale;
					StartCoroutine(StartleCitySymbol(city_transform));

					// The main-hub selection scene has its own tap handler.
					if (Application.loadedLevelName != "SelectMainHub") {
						_pmgr.TouchCitySymbol (labelNum);		// 도시 터치시 처리 루틴 호출
					} else {
						_pmgr.TouchCitySymbolInSelectMainHubScene (labelNum);		// 메인거점 선택하는 씬에서 도시 터치시 처리 루틴 호출
					}
				}	
			}
		}
		else if((touch_pos - earth_touch_start_pos).magnitude <= 20)
		{
			// 지구를 터치한 경우
			if(SceneLoader.gl != null)
			{
				// A release within 20 pixels of where the drag began counts as a tap on the globe
				// and closes the city info.
				if(SceneLoader.gl.TutorialOn)
					return;
			}

			CloseCityInfoShow();
		}

		// Clears both start positions so the next release cannot match a stale start point.
		is_start_zoom_touch = false;
		city_touch_start_pos = Vector2.zero;
		earth_touch_start_pos = Vector2.zero;
	}

	// 선택한 도시심볼을 잠시 깜박이는 코루틴 처리
	IEnumerator StartleCitySymbol(Transform city_transform)
	{
		// Over three frames, grows the symbol by 0.1, then 0.2, then 0.1 on each axis, then
		// restores the base scale.
		city_transform.localScale = _pmgr.CityScale + Vector3.one/10f;
		yield return null;
		city_transform.localScale = _pmgr.CityScale + Vector3.one/5f;
		yield return null;
		city_transform.localScale = _pmgr.CityScale + Vector3.one/10f;
		yield return null;
		city_transform.localScale = _pmgr.CityScale;
	}

	// Ray에 히트된 오브젝트를 거리순으로 정렬
	RaycastHit[] SortRaycastHitArray(RaycastHit[] arr)
	{
		// Sorts in place, nearest first, by swapping any later hit that is closer than the one at
		// i; O(n²), which suits the few hits a tap returns.
		if(arr.Length <= 1)
			return arr;

		for(int i = 0; i < arr.Length; i++)
		{
			for(int j = i; j < arr.Length; j++)
			{
				if(arr[i].distance > arr[j].distance)
				{
					RaycastHit tmp;
					tmp = arr[i];
					arr[i] = arr[j];
					arr[j] = tmp;
				}
			}
		}
		return arr;
	}

	/// <summary>
	/// is_start_zoom_touch stays true until both pinch fingers end. When the last finger of a pinch
	/// lifts, it reaches here through TouchEnded, and this check stops it from closing the city
	/// info.
	/// </summary>
	void CloseCityInfoShow()
	{
		if(is_start_zoom_touch)
			return;

		if(SceneLoader.gl == null)
			return;

		if(SceneLoader.gl.CityInfoOn)
		{
			// 도시정보 Close
			_pmgr.OnTouchRouteInfoClear(0);				// 화면내에 Route정보와 City 정보 Sliding 효과와 함께 초기화
		}
	}

	/// <summary>
	/// Handles two or more fingers: the pinch distance zooms and the midpoint drag rotates. Only
	/// the first two touches count, and none of it happens if either is over UI.
	/// </summary>
	void MultiTouch()
	{
		if(is_map_rotating == true)
			return;

		if(SceneLoader.gl != null)
		{
			if(SceneLoader.gl.TutorialOn)
				return;
		}

		if(Input.touchCount < 2)
			return;

		// Only the first two touches are read.
		Touch touch1 = Input.touches[0];
		Touch touch2 = Input.touches[1];

		if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch1.fingerId) || UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch2.fingerId))
			return;

		// Records the midpoint and starting field of view so the later checks measure change from
		// the start of the pinch.
		if(touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
		{
			touch_vec = new Vector2(0f, 0f);
			past_touch_pos = (touch1.position + touch2.position)/2;

			start_fov = _camera.fieldOfView;
			is_start_zoom_touch = true;
		}
		
		if(touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
		{
			// Zoom In/Out
			pinchDistance = Vector2.Distance(touch1.position, touch2.position);
			
			// The distance one frame earlier, rebuilt by subtracting each touch's deltaPosition.
			float prevDistance = Vector2.Distance(touch1.position - touch1.deltaPosition, touch2.position - touch2.deltaPosition);
			pinchDistanceDelta = pinchDistance - prevDistance;

			if(Mathf.Abs(pinchDistanceDelta) > 0.0f)
			{
				// Multiplies the change by pinchRatio (6 from Start) to make zoom more responsive.
				pinchDistanceDelta *= pinchRatio;
			}
			else
			{
				pinchDistance = pinchDistanceDelta = 0.0f;
			}

			// perform zooming
			if(Mathf.Abs(pinchDistanceDelta) > 0.0f)
			{
				if(_camera.orthographic)
				{
					_camera.orthographicSize -= pinchDistanceDelta * orthoZoomSpeed;
					_camera.orthographicSize = Mathf.Max(_camera.orthographicSize, 0.1f);
				}
				else
				{
					// Weights the step by sin(fov), so zoom slows as the field of view narrows;
					// e.g. at 30 degrees a 10-pixel spread gives 10 * 6 * 0.15 * 0.5 = 4.5, so fov
					// goes to 25.5.
					_camera.fieldOfView = _camera.fieldOfView - (pinchDistanceDelta * perspectiveZoomSpeed * Mathf.Sin(_camera.fieldOfView * Mathf.Deg2Rad));
					_camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, MinZoom, MaxZoom);
				}
			}

			// Rotate
			touch_vec = ((touch1.position + touch2.position)/2) - past_touch_pos;
			// Midpoint movement rotates the globe the same way a one-finger drag does.
			if(touch_vec.magnitude != 0)
			{
				cameraRotate(touch_vec);
				past_touch_pos = (touch1.position + touch2.position)/2;
			}
		}
		
		if(touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended)
		{
			// Route widths are redrawn only after a change of at least 5% of the start fov, e.g. 2
			// degrees when the pinch started at 40.
			if(Mathf.Abs(start_fov - _camera.fieldOfView) >= (start_fov * 0.05f))
			{
				_pmgr.ReDrawWidth();		// 경로정보 변경(변경된 시야값을 적용)
			}

			is_planet_move = false;
			// Moves past_touch_pos to the finger still down so a later delta is measured from it
			// and does not jump.
			if(touch1.phase == TouchPhase.Ended)
				past_touch_pos = Input.GetTouch(1).position;
			else if(touch2.phase == TouchPhase.Ended)
				past_touch_pos = Input.GetTouch(0).position;
			
			if(touch1.phase == TouchPhase.Ended && touch2.phase == TouchPhase.Ended)
				is_start_zoom_touch = false;
		}
	}

	void CheckCitySymbol()
	{
		if(SceneLoader.gl == null)
			return;
		
		//카메라 위치가 바뀔때만 점검
		if(past_fov != _camera.fieldOfView || isCameraRotating() == true)
		{
			// Runs only on frames where the view changed, and refills _indexList with the cities
			// that will get labels.
			_labelCount = 0;
			_indexList.Clear();
			// Zoomed out past the threshold, the count is set one above LabelNum so callers hide
			// all labels.
			if((int)_camera.fieldOfView > LabelShowTreshold)
			{
				_labelCount = _pmgr.LabelNum+1;
				return;
			}

			for(int i = 0; i < _pmgr.cities.Length; i++)
			{
				Vector3 v = _camera.WorldToScreenPoint(_pmgr.cities[i].transform.position);
				// A city counts when it is active, has a screen z (distance along the view) below
				// 2.5, and lies inside the screen.
				if(_pmgr.cities[i].activeSelf == true && v.z < 2.5f && v.x > 0f && v.y > 0f && v.x < Screen.width && v.y < Screen.height)
				{
					_labelCount++;
					
					// Counting stops at LabelNum + 1: one extra is enough to know there are too
					// many to label.
					if(_labelCount <= _pmgr.LabelNum)
					{
						_indexList.Add(i);
					}
					else
						break;
				}
			}
		}
	}

	void CheckFieldOfView()
	{
		//카메라 시야가 바뀌면 라벨의 크기를 조정
		if(past_fov != _camera.fieldOfView)
		{
			// IsZooming stays true on each frame the field of view changed; Update reads it to
			// skip its own label refresh.
			if(SceneLoader.gl != null)
				SceneLoader.gl.IsZooming = true;

			if(_labelCount <= _pmgr.LabelNum && _labelCanvasGroup[0].alpha == 0f)
			{
				for(int i = 0; i < _labelCanvasGroup.Length; i++)
					_labelCanvasGroup[i].alpha = 1f;
			}
			else if(_labelCount > _pmgr.LabelNum && _labelCanvasGroup[0].alpha == 1f)
			{
				for(int i = 0; i < _labelCanvasGroup.Length; i++)
					_labelCanvasGroup[i].alpha = 0f;
			}

			// Forces every label to be placed again, since scale and offsets depend on the field
			// of view.
			SetCityLabel(true);
		}
		else
		{
			if(SceneLoader.gl != null)
				SceneLoader.gl.IsZooming = false;
		}
		past_fov = _camera.fieldOfView;
	}

	/// <summary>
	/// Sets the city label.
	/// </summary>
	public void SetCityLabel()
	{
		// Public entry that always places every label again.
		SetCityLabel(true);
	}
	
	/// <summary>
	/// Places pooled label i on city _indexList[i]. When update_immediately_flag is false, labels
	/// already named for their city are skipped. Does nothing while labels are hidden.
	/// </summary>
	void SetCityLabel(bool update_immediately_flag)
	{
		if(_labelCanvasGroup[0].alpha != 1f)
			return;

		for(int i = 0; i < _indexList.Count; i++)
		{
			int cityIndex = _indexList[i];
			string cityName = string.Format("{0}{1}", prefab_name, cityIndex);
			// A label's name records which city it shows, e.g. "city7", which lets unchanged
			// labels be skipped.
			if(update_immediately_flag == false && _pmgr.labels[i].name.Equals(cityName) == true)
				continue;

			_pmgr.labels[i].name = cityName;
			Transform label = _pmgr.labels[i].transform;
			Transform city = _pmgr.cities[cityIndex].transform;
			// Copies the city's pose, flips the label 180 degrees about world Y, and pushes it
			// 0.0082 along world Z.
			label.position = city.position;
			label.rotation = city.rotation;
			label.Rotate(0f, 180f, 0f, Space.World);
			label.Translate(0f, 0f, -0.0082f, Space.World);
			// E.g. at fov 20 the scale is (0.001, 0.001, 0.0016).
			label.localScale = LABEL_SIZE * _camera.fieldOfView;
			LabelPointer getLabel = _pmgr.labels[i].GetComponent<LabelPointer>();
			// Languages 0, 2 and 3 use font size 20; every other language uses 18.
			if(SceneLoader.gl.Language == 0 || SceneLoader.gl.Language == 2 || SceneLoader.gl.Language == 3)
			{
				getLabel.cityName.fontSize = ASCII_SIZE;
			}
			else
			{
				getLabel.cityName.fontSize = UNICODE_SIZE;
			}

			getLabel.cityName.color = Color.white;
			// The name is shown only for cities whose CitySelection entry is 1.
			if(SceneLoader.gl.CitySelection[cityIndex] == 1)
				getLabel.cityName.text = SceneLoader.gl.City[cityIndex].name;
			else
				getLabel.cityName.text = string.Empty;

			getLabel.cityName.rectTransform.localPosition = Vector3.zero;
			// The name sits lower the wider the field of view.
			getLabel.cityName.rectTransform.Translate(0f, -0.0025f-_camera.fieldOfView*0.00014f, 0f, Space.World);

			// if exist airport, show slots
			if(SceneLoader.gl.UserAirport[SceneLoader.gl.CompanyIndex, cityIndex].owned_slot > 0)
			{
				// Shows "used/owned" slots for the current company's airport in this city, e.g.
				// "3/5".
				getLabel.airportSlot[0].text = string.Format("{0}/{1}", SceneLoader.gl.UserAirport[SceneLoader.gl.CompanyIndex, cityIndex].used_slot, SceneLoader.gl.UserAirport[SceneLoader.gl.CompanyIndex, cityIndex].owned_slot);
			}
			else
			{
				getLabel.airportSlot[0].text = string.Empty;
			}
			// Aligns the slot text with the left edge of the city name, then moves it down by an
			// amount that grows with the field of view and font size.
			getLabel.airportSlot[0].rectTransform.anchoredPosition = new Vector2(-getLabel.cityName.preferredWidth/2f, 0f);
			getLabel.airportSlot[0].rectTransform.Translate(0f, -0.0020f-_camera.fieldOfView*0.0011f -_camera.fieldOfView*0.0004f * (getLabel.airportSlot[0].fontSize/16f) , 0f, Space.World);
		}

		// Labels beyond the visible count are renamed "Default" and emptied, so later calls cannot
		// skip them as unchanged.
		for(int i = _indexList.Count; i < _pmgr.labels.Length; i++)
		{
			_pmgr.labels[i].name = "Default";
			LabelPointer getLabel = _pmgr.labels[i].GetComponent<LabelPointer>();
			getLabel.cityName.text = string.Empty;
			getLabel.airportSlot[0].text = string.Empty;
			getLabel.airportSlot[1].text = string.Empty;
			getLabel.airportSlot[2].text = string.Empty;
		}
	}
	
	void cameraRotate(Vector2 v)
	{
		// Vertical drag tilts the camera (X) and horizontal drag turns it (Y).
		float degree_X = v.y * sensitivity;
		float degree_Y = v.x * sensitivity;
		// Caps each frame's positive yaw step at 25 degrees.
		if(degree_Y >= 25)
		{
			degree_Y = 25f;
		}

		rotate_X += degree_X;
		rotate_Y += degree_Y;
		// Tilt is wrapped and then clamped to ±65 degrees; yaw is only wrapped.
		rotate_X %= 360;
		rotate_Y %= 360;
		rotate_X = Mathf.Clamp(rotate_X, -65, 65);
		// Tilt is negated when applied, so dragging up gives a negative X angle.
		_tr.eulerAngles = new Vector3(-rotate_X, rotate_Y, 0f);
	}

	bool isCameraRotating()
	{
		// Casting to int means deltas under one pixel count as stopped, which ends the inertia in
		// Update. A rotation animation also counts as rotating.
		if(((int)Mathf.Abs(touch_vec.x) > 0 || (int)Mathf.Abs(touch_vec.y) > 0) || is_map_rotating)
			return true;
		return false;
	}

	/// <summary>
	/// Loads rotate_X/rotate_Y from a transform's Euler angles. Unity reports X in 0..360, so the
	/// value is wrapped back into the ±65 range that cameraRotate uses.
	/// </summary>
	public void SetCameraRotate(Vector3 euler)
	{
		rotate_X = -euler.x;
		rotate_Y = euler.y;
		rotate_X %= 360;
		rotate_Y %= 360;

		// E.g. euler.x 330 gives -330, and adding 360 gives 30; euler.x 30 gives -30 with no
		// change.
		if(rotate_X < -65f && rotate_X + 360 < 65f)
			rotate_X += 360;
		else if(rotate_X > 65f && rotate_X - 360 > -65f)
			rotate_X -= 360;
	}

	/// <summary>
	/// Starts FovAnimation toward des_fov unless the whole-number parts of the current and target
	/// values already match.
	/// </summary>
	public void SetFieldOfViewAnimation(float des_fov, float speed)
	{
		// 값이 같으면 바꾸지 않는다.
		if((int)_camera.fieldOfView == (int)des_fov)
			return;

		if((int)_camera.fieldOfView > (int)des_fov)
			fov_direction = -1;
		else
			fov_direction = 1;

		// The last third of the distance is the slowing section, e.g. going from 60 to 30 gives
		// 10, so speed drops once fov falls below 40. When zooming out the value is negative.
		desired_fov = des_fov;
		StartCoroutine(FovAnimation(speed, (_camera.fieldOfView - des_fov)/3f));
	}

	IEnumerator FovAnimation(float desired_speed, float constant_velocity_section)
	{
		// Speed goes up by 1 per frame until it reaches desired_speed, and down by 1 inside the
		// slowing section. It never goes below 1, so the animation always reaches the target.
		float cur_speed = 0f;

		while(true)
		{
			// Snaps exactly to the target when the next step would reach or pass it.
			if(fov_direction == -1 && _camera.fieldOfView + fov_direction*cur_speed <= desired_fov)
			{
				_camera.fieldOfView = desired_fov;
				break;
			}
			else if(fov_direction == 1 && _camera.fieldOfView + fov_direction*cur_speed >= desired_fov)
			{
				_camera.fieldOfView = desired_fov;
				break;
			}
			else
			{
				_camera.fieldOfView += fov_direction*cur_speed;
			}

			if(fov_direction == 1 && desired_fov + constant_velocity_section < _camera.fieldOfView)
				cur_speed--;
			else if(fov_direction == -1 && desired_fov + constant_velocity_section > _camera.fieldOfView)
				cur_speed--;
			else if(cur_speed < desired_speed)
				cur_speed++;
			cur_speed = Mathf.Clamp(cur_speed, 1.0f, desired_speed);
			yield return null;
		}
		// Waits one frame after the target is reached, then redraws route widths.
		yield return null;

		// 경로정보 변경(변경된 시야값을 적용)
		SceneLoader.Pmgr.ReDrawWidth();
	}

	public void SetRotateAnimation(int dest_idx, float remain_time)
	{
		StartCoroutine(CameraRotateAnimation(dest_idx, remain_time));
	}

	/// <summary>
	/// Turns the camera to face away from the chosen city's position over remain_time seconds.
	/// </summary>
	IEnumerator CameraRotateAnimation(int dest_idx, float remain_time)
	{
		// Blocks all touch handlers and keeps isCameraRotating true, so labels are refreshed while
		// the camera turns.
		is_map_rotating = true;
		Vector3 city_pos = SceneLoader.Pmgr.GetCityPostion(dest_idx);
		iTween.RotateTo(this.gameObject, Quaternion.LookRotation(-city_pos).eulerAngles, remain_time);
		
		// Waits the same time as the iTween rotation before unlocking.
		yield return new WaitForSeconds(remain_time);
		
		is_map_rotating = false;
		// Without this re-sync, the next drag would start from the old angles and snap back.
		SetCameraRotate(_tr.eulerAngles);
	}
}
