/*
 * Builds a grid of summary tiles, one per running company, five to a row, and lets the player pick
 * a company or cycle the route type on the map. Awake counts running companies to size the frame,
 * tallies each player's routes that started on the previous turn, and then starts init. init
 * builds one tile per running company and names it "Company_" plus the player index so that
 * OnSelectCompany can parse the index back. Both click handlers write to Global and then call
 * SceneLoader.Pmgr.ReDrawCurve.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Vectrosity;

public class TrunOverInfoAllRoute : MonoBehaviour {

	/// <summary>
	/// Horizontal spacing between tile columns and vertical spacing between tile rows, in
	/// anchored-position units.
	/// </summary>
	private const int offset_x = 205;
	private const int offset_y = 42;
	
	private Global gl;
	public RectTransform rectFrame;

	public Sprite[] spriteRouteType = new Sprite[3];
	public Button buttonRouteType;

	public GameObject CompanyUnit;
	private int companyNum;

	/// <summary>
	/// Indexed by player index, the same i used for gl.User, so it covers indices 0 to 29.
	/// </summary>
	private int[] newRouteNum = new int[30];

	void Awake(){
		gl = GameObject.FindWithTag("Global").GetComponent<Global>();

		companyNum = 0;
		// company num
		for(int i=0; i<gl.TotalPlayerNum; i++){
			if(gl.User[i].running == 1){
				companyNum++;
			}
		}

		// 신규 노선 숫자 중기화
		for(int i=0; i<30; i++){
			newRouteNum[i] = 0;
		}

		// 프레임 크기=
		rectFrame.sizeDelta = new Vector2(rectFrame.rect.width, Mathf.CeilToInt((float)companyNum / 5f) * offset_y + 4);

		// The frame height set above is ceil(companyNum/5) rows of offset_y plus 4, so 7 running
		// companies give 2*42+4 = 88. Without a tile prefab the frame is still sized, but no
		// counts or tiles are built.
		if(CompanyUnit == null){
			return;
		}

		// 신규 노선 계산
		getNewRouteNum();

		StartCoroutine(init());
	}

	// 신규 노선 갯수 카운팅
	void getNewRouteNum(){
		
		for(int i=0; i<gl.TotalPlayerNum; i++){
			
			if(gl.User[i].running == 0){
				continue;
			}

			for(int j=0; j<gl.RouteNum[i]; j++){
				
				// 방금 막 신설된 노선
				if(gl.Route[i][j].start_turn == gl.TurnNum-1){
					// A route counts as new when its start_turn is exactly one less than the
					// current TurnNum.
					newRouteNum[i]++;
				}
			}
			
		}
		
	}

	IEnumerator init(){
		yield return new WaitForSeconds(0.1f);

		// count is the tile's place among running companies and is kept apart from i, so stopped
		// players leave no gaps in the grid.
		int count=0;
		for(int i=0; i<gl.TotalPlayerNum; i++){
			if(gl.User[i].running == 0){
				continue;
			}

			GameObject currentUnit = (GameObject)Instantiate(CompanyUnit);
			currentUnit.name = "Company_" + i;
			currentUnit.transform.SetParent(rectFrame.transform);
			currentUnit.transform.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
			// Column is count%5 and row is count/5. For example, count 6 gives column 1, row 1, at
			// (-410+205, -23-42) = (-205, -65).
			currentUnit.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-410 + (count%5) * offset_x, -23 - (count/5) * offset_y);
			currentUnit.transform.GetComponent<Button>().onClick.AddListener(OnSelectCompany);
			currentUnit.SetActive(true);
			TurnOverInfoCompanyUnit unit = currentUnit.GetComponent<TurnOverInfoCompanyUnit>();

			unit.imageLogo.sprite = Resources.Load<Sprite>(string.Format("Sprite/Logo/logo_{0}", gl.CompanyLogoIndex[i]));
			unit.textCompanyName.text = gl.CompanyName[i];
			unit.textNewRoute.text = newRouteNum[i].ToString();
			unit.textTotalRoute.text = gl.RouteNum[i].ToString();

			count++;
		}
	}

	void OnSelectCompany(){
		GameObject tObj = EventSystem.current.currentSelectedGameObject;
		// The clicked button is the selected object, and its name carries the player index set in
		// init.
		gl.CompanyIndex = int.Parse(tObj.transform.name.Replace("Company_", string.Empty));

		Resources.UnloadUnusedAssets();
		SceneLoader.Pmgr.ReDrawCurve();
	}

	// 노선종류 변경
	public void OnRouteType(){
		
		// Returns with no sound and no change when there is no Global or while a zoom is in
		// progress.
		if(gl == null){
			return;
		}
		if(gl.IsZooming){
			return;
		}
		
		gl.PlaySound_NextButton();
		
		// Cycles 0, 1, 2, 0, and the result indexes the three sprites in spriteRouteType.
		gl.ShowCargoRoute = gl.ShowCargoRoute + 1;
		if(gl.ShowCargoRoute >= 3){
			gl.ShowCargoRoute = 0;
		}
		
		buttonRouteType.image.sprite = spriteRouteType[gl.ShowCargoRoute];
		
		Resources.UnloadUnusedAssets();
		SceneLoader.Pmgr.ReDrawCurve();
	}
}
