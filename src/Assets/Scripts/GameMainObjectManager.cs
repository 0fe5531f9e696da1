/*
 * Registers itself as the main game scene, opens overlays on arrival, and shows or hides the scene
 * around subviews. Start opens the tutorial, or, when not arriving from "LandingSimulator", the
 * turn-over view and possibly the news view. It then records this scene as the previous one and
 * starts a random music track. Subviews pass themselves to the SetGameMainObject overloads, which
 * park them in SceneLoader and hide the scene. A later SetGameMainObject(true, true) destroys
 * them, while (true, false) only drops the references.
 */
using UnityEngine;

public class GameMainObjectManager : MonoBehaviour 
{
    private bool redraw_route_holder;

    public bool RedrawRouteHolder
    {
        get { return redraw_route_holder; }
        set { redraw_route_holder = value; }
    }

    public GameObject _MoneyVC;
    public GameObject _MoneyVC2;
    public GameObject _MainUI;

    void Start()
    {
        SceneLoader.GameMainScene = this;

        // For Debuging
        if (SceneLoader.gl == null)
        {
            return;
        }

        if (!SceneLoader.gl.TutorialOn)
        {
            if (!SceneLoader.gl.PrevSceneName.Equals("LandingSimulator"))
            {
                // The turn counts as over once TurnNum reaches EndTurnNum.
                if (SceneLoader.gl.TurnNum < SceneLoader.gl.EndTurnNum)
                    SceneLoader.gl.IsEndTurn = false;
                else
                    SceneLoader.gl.IsEndTurn = true;

                Instantiate(Resources.Load<GameObject>("SubView/Misc/TurnOverVC"));
                // News opens only if the NEWS_TURN preference differs from this turn, there is new
                // news, and the last turn is not reached.
                if (PlayerPrefs.GetInt("NEWS_TURN", 0) != SceneLoader.gl.TurnNum && SceneLoader.gl.NewNewsCount > 0 && !SceneLoader.gl.IsEndTurn)
                    Instantiate(Resources.Load<GameObject>("SubView/NewsVC"));
            }
        }
        else
        {
            Instantiate(Resources.Load<GameObject>("SubView/TutorialVC"));
        }
        // The LandingSimulator check above reads this value on the next visit.
        SceneLoader.gl.PrevSceneName = Application.loadedLevelName;
        SceneLoader.gl.Speaker_Music.clip = null;

        // With ints, Random.Range excludes the upper bound, so the index is 1 to 4.
        SceneLoader.gl.BgmIdx = Random.Range(1, 5);
        SceneLoader.gl.PlayMusic();
    }

    public void SetGameMainObject(bool state, bool clean_up_subview)
    {
        this.gameObject.SetActive(state);
        if (SceneLoader.MoneyVCmgr != null)
            SceneLoader.MoneyVCmgr.money_vc2.gameObject.SetActive(state);
        if (state)
        {
            if (clean_up_subview == true && SceneLoader.WillRemoveSubView != null)
                GameObject.Destroy(SceneLoader.WillRemoveSubView);
            if (clean_up_subview == true && SceneLoader.WillRemoveSubView2 != null)
                GameObject.Destroy(SceneLoader.WillRemoveSubView2);
            // Cleared even when not destroyed, so a later call cannot destroy these objects.
            SceneLoader.WillRemoveSubView = null;
            SceneLoader.WillRemoveSubView2 = null;
            if (redraw_route_holder == true)
            {
                SceneLoader.Pmgr.ReDrawCurve();
                redraw_route_holder = false;

            }
            if (SceneLoader.MainButtonMgr != null)
            {
                for (int i = 0; i < SceneLoader.MainButtonMgr.main_group.Length; i++)
                {
                    if (SceneLoader.MainButtonMgr.main_group_show[i])
                    {
                        // Clearing both triggers first stops a queued MenuShow or MenuClose from
                        // firing after the new MenuShow.
                        SceneLoader.MainButtonMgr.main_group [i].GetComponent<Animator> ().ResetTrigger ("MenuShow");
						SceneLoader.MainButtonMgr.main_group [i].GetComponent<Animator> ().ResetTrigger ("MenuClose");
                        SceneLoader.MainButtonMgr.main_group[i].GetComponent<Animator>().SetTrigger("MenuShow");
                    }
                }
            }
        }
        else
        {
            if (SceneLoader.Cmgr != null)
                SceneLoader.Cmgr.IsMapRotating = false;

            SceneLoader.gl.UnloadAssets();
        }
    }

    public void SetGameMainObject(GameObject will_remove_object)
    {
        SceneLoader.WillRemoveSubView = will_remove_object;
        SetGameMainObject(false, false);
    }

    public void SetGameMainObject(GameObject will_remove_object1, GameObject will_remove_object2)
    {
        // Stored before delegating, so both subviews are parked before the scene hides.
        SceneLoader.WillRemoveSubView2 = will_remove_object2;
        SetGameMainObject(will_remove_object1);
    }

    public void EnableMainUI()
    {
        _MoneyVC.SetActive(true);
        _MoneyVC2.SetActive(true);
        _MainUI.SetActive(true);
    }

    public void DisableMainUI()
    {
        _MoneyVC.SetActive(false);
        _MoneyVC2.SetActive(false);
        _MainUI.SetActive(false);
    }
}
