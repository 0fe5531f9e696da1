/*
 * Turns a drag on the landing-gear lever into a gear toggle: it records where the drag starts and
 * calls FlightInfo.OnLandingGear if it ends more than 15 screen units away. Shorter drags are
 * ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LandingGearState : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	public FlightInfo flight_info;

	private Vector2 touch_pos_pre;

	private void Start()
	{
	 
	}

	public void OnBeginDrag(PointerEventData ev)
	{
		touch_pos_pre = ev.position;
	}

	public void OnEndDrag(PointerEventData ev)
	{
		float touch_distance = Vector2.Distance(touch_pos_pre, ev.position);
		if (touch_distance > 15.0f)
			flight_info.OnLandingGear();
	}
}
