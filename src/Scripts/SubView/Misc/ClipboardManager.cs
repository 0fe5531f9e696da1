/*
 * Reads and writes the Android clipboard through static Java calls. The Java side reports the text
 * back by calling unitySetClipboard, which stores it in _clipboard. The getter returns whatever
 * was last stored there, which is null before any callback.
 */
using UnityEngine;

public class ClipboardManager : MonoBehaviour
{
	public static string _clipboard = null;
	
	// Use this for initialization
	void Start ()
	{
		updateClipboard ();
	}

	public static void updateClipboard() {
		AndroidManager.curActivity.CallStatic("javaGetClipboard");
	}
	
	public static string clipboard
	{
		get
		{
			AndroidManager.curActivity.CallStatic("javaGetClipboard");

			return _clipboard;
		}

		set
		{
			// After writing, a read-back request is sent so the cached text can be refreshed
			// through unitySetClipboard.
			AndroidManager.curActivity.CallStatic("javaSetClipboard", new object[] { value });

			// 가져온다
			AndroidManager.curActivity.CallStatic("javaGetClipboard");
		}
	}

	// 자바 프로그램으로부터 불러오기 
	public void unitySetClipboard (string str)
	{
		_clipboard = str;
	}

}
