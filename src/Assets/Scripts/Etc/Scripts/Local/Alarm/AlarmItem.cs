/*
 * Holds the icon, message, date and go/delete buttons for one alarm entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlarmItem : MonoBehaviour {

    public Image alarmIcon;
    public Text alarmMsg;
    public Text alarmDate;
    public Button goBtn;
    public Button deleteBtn;

    void Start () {
	
	}
}
