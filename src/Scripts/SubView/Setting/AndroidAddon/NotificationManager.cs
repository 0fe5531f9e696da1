/*
 * Posts and cancels local notifications through static Java calls on the current Android activity.
 * Start caches the Global component and cancels any pending notification. createLocalNotification
 * passes the message and interval to Java and also logs both values there.
 */
using UnityEngine;

/*
 * 로컬 노티피케이션 설정  
 */

public class NotificationManager : MonoBehaviour
{
    public NotificationManager()
    {
    }

    private static Global gl = null;
    void Start()
    {
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();

        AndroidManager.curActivity.CallStatic("javaCancelNotification");
    }

    public static void addLocalNotification()
    {
    }

    public static void createLocalNotification(int interval, string message)
    {
        // Arguments go message first, then interval, the reverse of this method's parameter order.
        AndroidManager.curActivity.CallStatic("javaPostNotification", message, interval);
        AndroidManager.curActivity.Call("setLog", "Create Noti. msg = " + message + ", interval = " + interval);
    }

    public static void cancelLocalNotification()
    {
        AndroidManager.curActivity.CallStatic("javaCancelNotification");
    }

    public static void isEnabledLocalNotification()
    {

    }

    public static void goToSettingActivity()
    {
    }
}
