/*
 * Bridges the iOS store to InApp. Calls go to native functions linked into the player through the
 * __Internal import. Native callbacks arrive as methods on this component, which forwards them by
 * SendMessage to the InApp handlers on the same GameObject.
 */
using System.Runtime.InteropServices;

using UnityEngine;

namespace InAppPlugin.iOS {
	public class iOSInApp : MonoBehaviour {
		static iOSInApp _instance;

		[DllImport ("__Internal")]
		static extern void iOSInAppInit();
		
		[DllImport ("__Internal")]
		static extern void iOSBuyItem(int product_idx);
		
		[DllImport ("__Internal")]
		static extern void iOSRestoreCompletedTransactions();
		
		/// <summary>
		/// Attaches one instance to the object named InAppVC on first use. If that object is
		/// missing it logs and returns null, and a later call tries again.
		/// </summary>
		public static iOSInApp GetInstance() {
			if (_instance == null) {
				GameObject go = GameObject.Find("InAppVC");
				if (go != null) {
					_instance = go.AddComponent<iOSInApp>();
				} else {
					Debug.Log( "obj null" );
				}
			}
			return _instance;
		}
		
		public void InAppInit() {
			iOSInAppInit();
		}
		
		public void FailedInAppInit() {
			transform.SendMessage("localFailedInAppInit", SendMessageOptions.DontRequireReceiver);
		}
		
		public void BuyItem(int product_idx) {
			iOSBuyItem(product_idx);
		}
		
		public void RestoreCompletedTransactions() {
			iOSRestoreCompletedTransactions();
		}
		
		public void ResultRestoreItem(string strRestoreItemId) {
			// Restored item IDs are only logged.
			Debug.Log("ResultRestoreItem " + strRestoreItemId);
		}
		
		public void TimerFired() {
			transform.SendMessage("localTimerFired", SendMessageOptions.DontRequireReceiver);
		}
		
		public void ProductsRequest(string products) {
			transform.SendMessage("updatePrice", products, SendMessageOptions.DontRequireReceiver);
		}
		
		public void PurchasedTransaction(string jsonReceipt) {
			Debug.Log("PurchasedTransaction " + jsonReceipt);
			transform.SendMessage("saveTryToBuy", jsonReceipt, SendMessageOptions.DontRequireReceiver);
		}
		
		public void FailedTransaction(string error) {
			Debug.Log("FailedTransaction");
			transform.SendMessage("localFailedTransaction", SendMessageOptions.DontRequireReceiver);
		}
	}
}
