using System.Collections;
using UnityEngine;

/// <summary> 첫 씬(CompanyLogo)에서 타이틀을 불러오고, 씬 사이에 공유되는 관리자들을 담습니다. </summary>
public class SceneLoader : MonoBehaviour {

	public static Global gl;
	public static CameraManager Cmgr;
	public static PlanetManager Pmgr;
	public static MainButtonManager MainButtonMgr;
	public static MoneyVC MoneyVCmgr;
	public static AirportObjectManager AirportScene;
	public static GameMainObjectManager GameMainScene;
	public static GameObject WillRemoveSubView;
	public static GameObject WillRemoveSubView2;
	public static FullVersion.FullVerMgr fullVerMgr;
	public static GameCenterMgr gameCenterMgr;
	public static News iNewsVC;
	public static ReportVC iReportVC;
	public static TurnOverVC iTurnOverVC;
	public static Tutorial tutorialMgr;

	/// <summary> 회사 로고를 보여준 뒤 타이틀 씬으로 넘어갑니다. </summary>
	IEnumerator Start() {
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel("Title");
	}
}
