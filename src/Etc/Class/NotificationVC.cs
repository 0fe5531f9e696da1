/*
 * Runs a notification settings page. Start finds the Global component on the object tagged
 * "Global", and InitView then fills the title and the five labels from the notification_ language
 * file for the current language. Each toggle handler plays a click sound and calls UpdateView.
 * OnTouchClose plays the closing sound and destroys the page.
 */
using UnityEngine;
using UnityEngine.UI;

using Etc.Classes.Lang;

public class NotificationVC : MonoBehaviour {
    Global gl;
    Lang lang_mgr;

    public Text notificationTitle;
    public Text notificationAll;
    public Text notificationSlot;
    public Text notificationAirplane;
    public Text notificationAirport;
    public Text notificationTurnover;

    public Sprite[] btnImage;
    public Button allOnOff;
    public Button slotOnOff;
    public Button airplaneOnOff;
    public Button airportOnOff;
    public Button turnoverOnOff;

    bool all_on = false;

    void Start()
    {
        Debug.Log("Notification VC Called ");

        // Start needs an object tagged Global that carries a Global component, because every
        // handler reads gl afterwards.
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();

        InitView();
        UpdateView();
    }

    void InitView() {
        // The file name joins the prefix with gl.Language, so each language needs its own
        // notification_ file.
        lang_mgr = new Lang("language", "notification_" + gl.Language);

        notificationTitle.text = lang_mgr.getString("title");
        notificationAll.text = lang_mgr.getString("all");
        notificationSlot.text = lang_mgr.getString("slot");
        notificationAirplane.text = lang_mgr.getString("airplane");
        notificationAirport.text = lang_mgr.getString("airport");
        notificationTurnover.text = lang_mgr.getString("turnover");
    }

    void UpdateView() {
    }

    public void OnTouchAllOnOff()
    {
        Debug.Log("OnTouchAll !");
        // The other toggle handlers below follow the same sound-then-UpdateView pattern.
        gl.PlaySound_ClickButton();
        UpdateView();
    }

    public void OnTouchSlotRequestOnOff()
    {
        gl.PlaySound_ClickButton();
        UpdateView();
    }

    public void OnTouchAirplaneOnOff()
    {
        gl.PlaySound_ClickButton();
        UpdateView();
    }

    public void OnTouchAirportOnOff()
    {
        gl.PlaySound_ClickButton();
        UpdateView();
    }

    public void OnTouchTurnoverOnOff()
    {
        gl.PlaySound_ClickButton();
        UpdateView();
    }

    public void OnTouchClose() {
        Debug.Log("Notification VC Closed ");

        gl.PlaySound_ClosingPage();
        Destroy(this.gameObject);
    }

    public void OnTouchDebug()
    {
        Debug.Log("#\tD E B U G\t#");
    }
}
