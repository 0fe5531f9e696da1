/*
 * Turns holding down a value button into repeated steps. Every frame LongClickChecker looks at the
 * pressed button. The first time it finds a button whose entered flag is set, it starts a 0.3 s
 * delay. Once that delay is over, it sets long_click, and LateUpdate then starts the repeating
 * coroutine. That coroutine sends OnValueMinus for even buttons and OnValuePlus for odd ones, with
 * the value index set to button index / 2, and the gap between steps shrinks each time. Releasing
 * the press stops both coroutines and clears the state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class UserInfomationLongClick : MonoBehaviour
{
	private UserInfomationVC uiv;

	public Button[] longClickButton;
	private float delay_time = 0.3f;
	private float init_speed = 0.15f;
	private float speed_change = -0.01f;


	/// <summary>
	/// Flipped on each btnEntered call, so the enter and exit calls must come in pairs for a flag
	/// to mean the pointer is over that button.
	/// </summary>
	private bool[] entered;
	private bool long_click;
	private bool isRoutine;
	private bool first_delay;
	private bool delaying;

	private float now_speed;
	private int btn_index = -1;

	private Coroutine delay_routine;
	private Coroutine longclick_routine;

	private GameObject first_obj;
	void Start()
	{
		entered = new bool[longClickButton.Length];
		uiv = this.gameObject.GetComponent<UserInfomationVC>();
	}

	void Update()
	{
		LongClickChecker ();
	}

	void LateUpdate()
	{
		if (long_click && !isRoutine)
		{
			// The coroutine is started by name so that StopCoroutine with the same name can end
			// it, since Unity only stops string-started coroutines that way.
			longclick_routine = StartCoroutine ("LongClick", btn_index);
		} else
		{
		}
	}

	public void btnEntered(int i)
	{
		if(!entered[i])
		{
			entered[i] = true;
		}else
		{
			entered[i] = false;
		}
	}

	public void LongClickChecker()
	{
		// With a second finger down, the selection is forced back to the first button held, and no
		// release or repeat logic runs that frame.
		if( Input.touchCount > 1 )
		{
			EventSystem.current.SetSelectedGameObject (first_obj);
			return;
		}

		if( (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp (0) )
		{
			EventSystem.current.SetSelectedGameObject (null);
			first_delay = false;
			delaying = false;
			isRoutine = false;

			btn_index = -1;

			if (delay_routine != null) {
				StopCoroutine ("LongClickDelay");
				delay_routine = null;
			}

			if (longclick_routine != null) {
				StopCoroutine ("LongClick");
				longclick_routine = null;
			}

		}

		if( (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved) || Input.GetMouseButton (0) )
		{
			for( int i=0; i<longClickButton.Length; i++ )
			{
				if (longClickButton [i].gameObject == EventSystem.current.currentSelectedGameObject ) 
				{
					first_obj = longClickButton [i].gameObject;
					// The delay is started only once per press. Later frames with the delay
					// finished set long_click, and frames while it is still running do nothing.
					if (entered [i]) {
						if( !first_delay && !delaying )
						{
							btn_index = i;
							delay_routine = StartCoroutine ("LongClickDelay");
							return;
						}else if( first_delay )
						{
							long_click = true;
							return;
						}

					} else {
						long_click = false;
					}

				} else {
					long_click = false;
				}
			}

		} else {
			long_click = false;
		}
	}

	private IEnumerator LongClickDelay()
	{
		delaying = true;
		yield return new WaitForSeconds (delay_time);

		first_delay = true;
		delaying = false;
		now_speed = init_speed;
	}

	private IEnumerator LongClick(int index)
	{
		isRoutine = true;

		while(long_click)
		{
			// The gap starts at 0.15 and drops by 0.01 before each wait, giving 0.14, 0.13 and so
			// on. After 15 steps it is clamped at 0.
			now_speed += speed_change;
			if( now_speed <= 0 )
			{
				now_speed = 0;
			}
			yield return new WaitForSeconds (now_speed);

			int refeat_cnt = 0;

			refeat_cnt = 1;
			int i = 0;
			while(i < refeat_cnt)
			{
				// Buttons pair up per value: 0 and 1 step value 0, 2 and 3 step value 1, and 4 and
				// 5 step value 2, with even buttons decreasing and odd ones increasing.
				switch(index)
				{
				case 0:
						uiv.SendMessage("OnValueMinus", index/2);
					break;
				case 1:
					uiv.SendMessage("OnValuePlus", index/2);
					break;
				case 2:
					uiv.SendMessage("OnValueMinus", index/2);
					break;
				case 3:
					uiv.SendMessage("OnValuePlus", index/2);
					break;
				case 4:
					uiv.SendMessage("OnValueMinus", index/2);
					break;
				case 5:
					uiv.SendMessage("OnValuePlus", index/2);
					break;
				}
				i++;
			}
		}
		isRoutine = false;
	}
}
