/*
 * Forwards URL and Play Store link requests to Java methods on the current Android activity.
 */
using UnityEngine;
using Android_API;

namespace Android_API
{
	public class AndroidAPIManager : MonoBehaviour
	{
		

		public void openURL(string url){
			AndroidManager.curActivity.Call ("javaOpenURL", url);
		}

		public void linkPlayStore(string url) {
			AndroidManager.curActivity.Call ("javaLinkPlayStore", url);
		}

	}
}
