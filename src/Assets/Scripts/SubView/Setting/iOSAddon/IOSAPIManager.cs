/*
 * Wraps native iOS functions that are linked into the app binary through "__Internal". They open
 * URLs, open an iTunes link with a separate iOS 7 URL, and query the network state. The int from
 * the native call is returned unchanged.
 */
using UnityEngine;
using iOS_API.Url;

namespace iOS_API.Url
{
	public class IOSAPIManager : MonoBehaviour
	{

		// 링크 url 오픈 

		[System.Runtime.InteropServices.DllImport ("__Internal")]
		private static extern void iOSOpenURL (string url);
		public void openURL (string url)
		{
			iOSOpenURL (url);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal")]
		private static extern void iOSOpenURLiTunes (string url, string url_ios7);
		public void openURLiTunes (string url, string url_ios7)
		{
			iOSOpenURLiTunes (url, url_ios7);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal")]
		private static extern int iOSCheckNetworkState ();
		public int checkNetworkState ()
		{
			int retVal = iOSCheckNetworkState ();
			return retVal;
		}



	}
}
