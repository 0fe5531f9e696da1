/*
 * Shows the confirmation panel after a route is made, with localized labels and the route's city
 * names, and advances the tutorial when it is at step 28. Close raises the new-quest flag when the
 * company's route count reaches a threshold not yet completed, refreshes the quest mark, clears
 * route info if city info is shown, then removes the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndMakeRoute : NetworkObject
{
	Etc.Classes.Lang.Lang lang_mgr;

	public Text textTitle;
	public Text textMessage;
	public Text textRoute;
	public Button buttonOK;

	void Start () {
		lang_mgr = new Etc.Classes.Lang.Lang("language", "makeroute_" + gl.Language);

		textTitle.text = lang_mgr.getString("end_make_route");
		textMessage.text = lang_mgr.getString("success");
		buttonOK.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("ok");

		UpdateView();

		Debug.Log("gl.TutorialIdx" + gl.TutorialIdx);
		if (gl.TutorialOn && gl.TutorialIdx == 28) {
			SceneLoader.tutorialMgr.Next();
		}
	}

	void UpdateView() {
		
		// A third entry of -1 means a two-city route; any other value adds a stopover city.
		if(gl.CityForRoute[2] == -1) {
			textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name;
		} else {
			textRoute.text = gl.City[gl.CityForRoute[0]].name + " - " + gl.City[gl.CityForRoute[1]].name + " - " + gl.City[gl.CityForRoute[2]].name;
		}
	}

	public void Close()
	{
		int route_num = gl.RouteNum[gl.CompanyIndex];
		for (int i=0;i<5;i++) {
			// Quest i counts only if i >= QuestComplete[0]; e.g. QuestComplete[0]=2, route_num=5,
			// QuestRouteNum[2]=5 sets the flag at i=2.
			if (route_num >= gl.QuestRouteNum[i] && gl.QuestComplete[0]-1 < i) {
				gl.IsNewQuestComplete = true;
				break;
			}
		}
		SceneLoader.MainButtonMgr.UpdateNewQuestMark ();
		
		if (gl.CityInfoOn) {
			SceneLoader.Pmgr.OnTouchRouteInfoClear(0);
		}

		Object.Destroy(this.gameObject.transform.parent.gameObject);
	}
}
