/*
 * Handles the back key and app pause events. Escape toggles a quit view loaded from Resources, and
 * does nothing if the prefab failed to load. When the app returns to the foreground in the
 * GameMain scene, the music is paused and played again. This is skipped while gl is missing or the
 * rank view is open.
 */
using UnityEngine;

public class AppDelegateListener : MonoBehaviour
{

    private Global gl;

    private GameObject quit_vc_prefab = null;
    private GameObject quit_vc = null;

    // 프로그램 시작시, 불러오기 
    void Start()
    {
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
        quit_vc_prefab = Resources.Load<GameObject>("SubView/Misc/QuitVC");
    }
    // Update is called once per frame
    void Update()
    {
        if (quit_vc_prefab == null)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quit_vc == null)
            {
                // The instance is kept so a second Escape press destroys it.
                quit_vc = (GameObject)Instantiate(quit_vc_prefab);
            }
            else
            {
                Destroy(quit_vc);
            }
        }
    }

    void OnApplicationPause(bool value)
    {
		if (gl == null) {
			return;
		}

		if (gl.rankvc_opened == true) {
			return;
		}

        if (value && Application.loadedLevelName.Equals("GameMain"))
        {
            Debug.Log("Background");
        }
        else
        {
            if (!value && Application.loadedLevelName.Equals("GameMain"))
            {
                Debug.Log("Foreground");
                gl.PauseMusic();
                gl.PlayMusic();

            }
        }
    }
}
