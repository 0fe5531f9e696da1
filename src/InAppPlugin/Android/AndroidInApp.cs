/*
 * Bridges the Android store to InApp. Start asks Java for product info and begins a 40-second
 * timer, and the Java callbacks are forwarded by SendMessage to handlers on the same GameObject.
 * Only the info callbacks stop the timer; if neither arrives within 40 seconds, localTimerFired is
 * sent.
 */
using System.Collections;
using UnityEngine;

namespace InAppPlugin.Android {
	public class AndroidInApp : MonoBehaviour {
		// Use this for initialization
		void Start () {
			// Started by name so that StopCoroutine("RequestTimer") can stop it.
			StartCoroutine("RequestTimer");
			AndroidManager.curActivity.Call( "javaInAppInfo");
		}
		
		public void BuyItem(int product_idx) {
			AndroidManager.curActivity.Call( "javaInAppPurchase", product_idx);
		}
		
		IEnumerator RequestTimer() {
			yield return new WaitForSeconds( 40.0f );
			
			transform.SendMessage("localTimerFired", SendMessageOptions.DontRequireReceiver);
		}
		
		public void unityInAppInfo(string price) {
			StopCoroutine("RequestTimer");
			
			transform.SendMessage("updatePrice", price, SendMessageOptions.DontRequireReceiver);
		}
		
		public void unityInAppInfoFail() {
			StopCoroutine("RequestTimer");
			
			transform.SendMessage("localFailedInAppInit", SendMessageOptions.DontRequireReceiver);
		}
		
		public void unityInAppPurchase(string data) {			
			transform.SendMessage("saveTryToBuyAndroid", data, SendMessageOptions.DontRequireReceiver);
		}
		
		public void unityInAppPurchaseFail() {
			transform.SendMessage("localFailedTransaction", SendMessageOptions.DontRequireReceiver);
		}
	}
}
