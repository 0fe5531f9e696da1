/*
 * Exposes a cached scene instance and the current Android activity for Java calls. Awake attaches
 * the JNI thread and fetches the activity eagerly. The getter fetches it lazily if it is still
 * null or was set to null.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
	static AndroidJavaObject _curActivity;
	
	public static AndroidManager Instance
	{
		get
		{
			// Looked up once with FindObjectOfType; it stays null if no such object exists.
			if (_instance == null)
				_instance = FindObjectOfType (typeof (AndroidManager)) as AndroidManager;
			
			
			return _instance;
		}
	}
	
	private static AndroidManager _instance = null;
	
	public static AndroidJavaObject curActivity
	{
		get
		{
			if (_curActivity == null)
			{
				var UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				_curActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			}
			
			return _curActivity;
		}

		set
		{
			_curActivity = value;
		}
	}
	
	void Awake ()
	{
		AndroidJNI.AttachCurrentThread ();
		
		AndroidJNIHelper.debug = true;
		
		var UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		_curActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
	}
}
