/*
 * Runs the credit-purchase screen: it checks the network and server version, starts the platform
 * store plugin, shows prices and has the server verify purchases before adding cash. Platform
 * plugins on the same GameObject report back by SendMessage to the public lowercase handlers, and
 * InApp reaches them by sending BuyItem. Each server reply is read according to request_idx, so
 * only one request may be pending at a time. gl.IsInAppPurchase is true while the buy buttons are
 * disabled.
 */
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;

using InAppPlugin.Android;

public class InApp : NetworkObject {
	private const int item_num = 2;
	
	public Text[] textCost;
	public Text[] textCash;
	public Button[] buttonBuys;

	private GameObject local_connecting_vc;
	
	private int[] credit_num;
	
	private int credit_use;
	private int exchanged_creidt;
	private int max_exchange_credit;
	private int cash_per_credit;
	private int bonus_credit_percent;
	
	private int verify_cnt;
	private int chk_iap_idx;
	
	private string receipt;
	
	private string signature;
	private string signed_data;
	
	private string payload;
	
	private Etc.Classes.Lang.Lang lang;
	
	private enum REQUEST { GET_CASH_CREDIT_INFO, SAVE_TRY_TO_BUY, VERIFY_RECEIPT, CHECK_VERSION };
	private REQUEST request_idx;

	protected override void Awake() {
		base.Awake();
		// Renames the object so iOSInApp.GetInstance can find it by name.
		name = "InAppVC";
	}
	
	// Use this for initialization
	private void Start () {
		credit_use = 0;
		
		// Cash granted per item index: 200000 and 800000.
		credit_num = new int[item_num];
		credit_num[0] = 200000;
		credit_num[1] = 800000;

		lang = new Etc.Classes.Lang.Lang("language", "inapp_" + gl.Language.ToString());
		
		updateView();
		enableBuyButton(false);
		
		// Asks the Android side for the network state, which comes back through NetworkState.
		AndroidManager.curActivity.Call("javaNetworkState", 1);
	}
	
	private void OnDestroy() {
		gl.IsInAppPurchase = false;
	}
	
	private void updateView() {
		for(int i=0; i<item_num; ++i) {
			textCash[i].text = string.Format("$ {0}K", Currency.currency(credit_num[i]));
		}
	}	
	
	private void enableBuyButton(bool enable) {
		if(enable) {
			for(int i=0; i<buttonBuys.Length; ++i) {
				SetGui.SetButtonEnable(buttonBuys[i]);
			}
		} else {
			for(int i=0; i<buttonBuys.Length; ++i) {
				SetGui.SetButtonDisable(buttonBuys[i]);
			}
		}
		// The flag is the inverse of the button state; OnDestroy clears it.
		gl.IsInAppPurchase = !enable;
	}
	
	public void localFailedInAppInit() {
		closeLocalConnectingVC();
	}

	public void updatePrice(string products) {
		closeLocalConnectingVC();
		
		// Fields are separated by "` ". Field 0 is skipped and fields 1 to item_num are the
		// prices; a shorter list leaves the buttons disabled.
		string[] row = Regex.Split(products, "` ");
		if(row.Length < item_num+1) return;
		
		for(int i=0; i<item_num; ++i) {
			textCost[i].text = row[i+1];
		}
		
		enableBuyButton(true);
	}
	
	public void localTimerFired() {
		closeLocalConnectingVC();
		// ライセンス認証サーバがダウンしている場合
		
		gl.MessageAdd = "Sorry. No response from Google in-app server. Please try it later.";
		showMessageBox(2, -1);
	}
	
	public void localFailedTransaction() {
		closeLocalConnectingVC();
		enableBuyButton(true);
		showDelayMessageBox(1, 84);
	}
	
	public void saveTryToBuy(string receipt) {
		this.receipt = receipt;
		// Stores the receipt and resets the retry count; verifyReceipt builds its body from the
		// signature, signed_data and payload fields.
		verify_cnt = 0;
		verifyReceipt();
	}
	
	public void saveTryToBuyAndroid(string data) {
		string[] row = Regex.Split(data, "` ");
		// Needs exactly three fields (signature, signed data and payload); any other count is
		// dropped.
		if(row.Length != 3) return;
		
		signature = row[0];
		signed_data = row[1];
		payload = row[2];
		
		verify_cnt = 0;
		verifyReceipt();
	}
	
	/// <summary>
	/// Sends the three purchase fields to the server, joined by "` ".
	/// </summary>
	private void verifyReceipt() {
		string result = string.Format("{0}`", signature);
		result += string.Format(" {0}`", signed_data);
		result += string.Format(" {0}", payload);
		request_idx = REQUEST.VERIFY_RECEIPT;
		RequestToServer("in_app/verify_receipt_android.php", result);
	}

	private void getCashCreditInfo(bool showConnectingVC) {
		string result = gl.UserID + "` " + gl.Passwd;
		request_idx = REQUEST.GET_CASH_CREDIT_INFO;
		RequestToServer("in_app/get_cash_credit.php", result, showConnectingVC);
	}
	
	// call from other script
	/// <summary>
	/// Raises the buy credit event.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	public void OnBuyCredit(int item) {
		gl.PlaySound_CreditPurchase();

		// The item index is kept so that a verified purchase can add credit_num[chk_iap_idx].
		chk_iap_idx = item;
		loadLocalConnectingVC();

		enableBuyButton(false);
		// Reaches whichever store component on this object has a BuyItem method.
		base.gameObject.SendMessage("BuyItem", item, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Raises the close event.
	/// </summary>
	public void OnClose() {
		gl.PlaySound_ClosingPage();
		Destroy(base.gameObject);
	}
	
	/// <summary>
	/// Closes the message yes.
	/// </summary>
	protected override void closeMessageYes() {
		base.closeMessageYes();
	}
	
	protected override void ChangeViewByMessageClose() {
		base.ChangeViewByMessageClose();
		
		if(gl.MessageIndex == 26) {
			Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Networks the state.
	/// </summary>
	/// <param name='_state'>
	/// _state.
	/// </param>
	public void NetworkState(string _state) {
		Debug.Log("NetworkState: " + _state);
		// int.Parse throws on text that is not a number. State 0 means no network and shows
		// message 80.
		int state = int.Parse(_state);
		
		if(state == 0) {
			closeLocalConnectingVC();
			showMessageBox(2, 80);
		} else {
			// 버전 체크
			request_idx = REQUEST.CHECK_VERSION;
			RequestToServer("version.php", string.Empty);
		}
	}	
	
	protected override void ResponseFromServer(string content) {
		
		if(request_idx == REQUEST.CHECK_VERSION) {
			// Only the exact reply "1.0.0" starts the store plugin; any other reply is shown in
			// brackets with message 15.
			if(content.Equals("1.0.0")) {
				loadLocalConnectingVC();
				// DO NOT DELETE: ANDROID IN-APP INIT
				this.gameObject.AddComponent<AndroidInApp>();
			}
			else {
				gl.MessageAdd = string.Format("[{0}]", content);
				showMessageBox(2, 15);
			}
		} else if(request_idx == REQUEST.VERIFY_RECEIPT) {
			// A reply of "0" means the purchase is verified: cash and company value grow by the
			// item's amount, and game slot 5 is saved.
			if(content.Equals("0")) {
				closeLocalConnectingVC();
				showDelayMessageBox(1, 82);
				enableBuyButton(true);
				
				gl.CompanyCash[0] += credit_num[chk_iap_idx];
				gl.CompanyValue[0] += credit_num[chk_iap_idx];
				UpdateMoneyView();
				TextFileMgr.SaveGameSlot(5);
			} else if(verify_cnt < 3) {
				verify_cnt++;
				verifyReceipt();
			} else {
				showDelayMessageBox(2, 85);
				
				closeLocalConnectingVC();
				enableBuyButton(true);
			}
			
		}
	}

	private void loadLocalConnectingVC() {
		// Creates the connecting overlay only when none exists. Closing destroys and clears it, so
		// a later call makes a new one.
		if (local_connecting_vc == null) {
			local_connecting_vc = (GameObject)Instantiate(Resources.Load("Prefabs/Misc/ConnectingVC", typeof(GameObject)));
		}
	}
	
	private void closeLocalConnectingVC() {
		if (local_connecting_vc != null) {
			Destroy(local_connecting_vc);
			local_connecting_vc = null;
		}
	}
}
