/*
 * Turns a press held on one of the fuel counter buttons into repeated plus or minus steps on the
 * FuelTradeVC attached to the same GameObject. Each frame LongClickChecker watches which button
 * the EventSystem has selected, and after a 0.3 second hold it raises long_click. LateUpdate then
 * starts the LongClick coroutine, and that coroutine keeps stepping for as long as the flag stays
 * set. Releasing the pointer clears the flags and stops both coroutines, so the next press waits
 * through the delay again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FuelTradeLongClick : MonoBehaviour 
{
    private FuelTradeVC tradefuel_vc;

    /// <summary>
    /// Index into longClickButton of the held button, or -1 when none is held; LongClick reads it
    /// to choose the step direction.
    /// </summary>
    private int btn_index = -1;
    public Button[] longClickButton;

    //Instance structure using checker
    private bool[] entered;

    private bool long_click = false;
    private bool isRoutine = false;

    public bool first_delay = false;
    private bool delaying = false;

    /// <summary>
    /// The first repeat comes after delay_time. Each later wait starts from 0.15 and shrinks by
    /// 0.01 per step (0.14, 0.13, ...), reaching 0 after fifteen steps and staying there.
    /// </summary>
    private float delay_time = 0.3f;
    private float init_speed = 0.15f;
    private float now_speed;
    private float speed_change = -0.01f;

    private Coroutine delay_routine;
    private Coroutine longclick_routine;

    private GameObject first_obj;

    void Start()
    {
        entered = new bool[longClickButton.Length];
        tradefuel_vc = GetComponent<FuelTradeVC>() as FuelTradeVC;
    }

    void Update() 
    {
        LongClickChecker();
    }

    void LateUpdate() 
    {
        if( long_click && !isRoutine )
        {
            longclick_routine = StartCoroutine("LongClick", btn_index);
            return;
        }
    }

    /// <summary>
    /// Flips the flag instead of setting it, so enter and leave calls must alternate; one missed
    /// call leaves the flag inverted until the next call.
    /// </summary>
    public void btnEntered(int i)
    {
        if (entered[i] == false)
            entered[i] = true;
        else
            entered[i] = false;
    }

    public void LongClickChecker()
    {
        // With a second finger down, selection is put back on the last held button and the rest of
        // the check is skipped for this frame.
        if (Input.touchCount > 1) 
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(first_obj);
            return;
        }

        if ( Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || 
             Input.GetMouseButtonUp(0) == true ) 
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            first_delay = false;
            delaying = false;
            isRoutine = false;
            btn_index = -1;

            if (delay_routine != null) 
            {
                StopCoroutine("LongClickDelay");
                delay_routine = null;
            }

            if (longclick_routine != null) 
            {
                StopCoroutine("LongClick");
                longclick_routine = null;
            }
        }

        if ( Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved || 
             Input.GetMouseButton(0) == true ) 
        {
            for (int i = 0; i < longClickButton.Length; i++) 
            {
                // Only the selected button counts, and every other button clears long_click. The
                // return after a match stops later iterations from clearing the flag again.
                if (longClickButton[i].gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject) 
                {
                    first_obj = longClickButton[i].gameObject;
                    if (entered[i]) 
                    {
                        // The first frame of a hold starts the delay. While the delay runs neither
                        // branch fires, and once first_delay is set each frame sets long_click
                        // again.
                        if (first_delay == false && delaying == false)
                        {
                            btn_index = i;
                            delay_routine = StartCoroutine("LongClickDelay");
                            return;
                        }

                        if (first_delay == true)
                        {
                            long_click = true;
                            return;
                        }
                    }
                    else
                    {
                        long_click = false;
                    }
                }
                else
                {
                    long_click = false;
                }
            }
        }
        else
        {
            long_click = false;
        }
    }

    IEnumerator LongClickDelay()
    {
        delaying = true;
        yield return new WaitForSeconds(delay_time);
        first_delay = true;
        delaying = false;
        // Resetting now_speed here makes every new hold start at the slow repeat rate.
        now_speed = init_speed;
    }

    /// <summary>
    /// isRoutine stops LateUpdate from starting a second copy. Buttons 0 and 2 step down and
    /// buttons 1 and 3 step up; index / 2 passes 0 for the first pair and 1 for the second.
    /// </summary>
    IEnumerator LongClick(int index) 
    {
        isRoutine = true;
        while (long_click)
        {
            now_speed += speed_change;
            if (now_speed <= 0f)
                now_speed = 0f;

            yield return new WaitForSeconds(now_speed);
            int refeat_cnt = 0;

            refeat_cnt = 1;

            for (int i = 0; i < refeat_cnt; i++)
            {
                switch (index)
                {
                    case 0: tradefuel_vc.SendMessage("OnTouchMinus", index / 2); break;
                    case 1: tradefuel_vc.SendMessage("OnTouchPlus", index / 2); break;
                    case 2: tradefuel_vc.SendMessage("OnTouchMinus", index / 2); break;
                    case 3: tradefuel_vc.SendMessage("OnTouchPlus", index / 2); break;
                }
            }
        }
        isRoutine = false;
    }

    public void OnTouchDebug()
    {
        Debug.Log("#################");
        Debug.Log(" ");

        string str2show = string.Empty;
        for (int i = 0; i < entered.Length; i++)
        {
            if (entered[i])
                str2show += "1 ";
            else
                str2show += "0 ";
        }
        Debug.Log("entered = " + str2show);

        Debug.Log("first_deley = " + first_delay);
        Debug.Log("delaying = " + delaying);

        Debug.Log(" ");
        Debug.Log("#################");
    }
}
