/*
 * Sells the selected plane from fleet slot 0 of the shared gl tables for 60% of its value, and can
 * also sell other planes in the same sweep. Start localizes the labels and shows the price.
 * SellNow opens the option popup, and SellNowOptionSelect toggles whether other planes are
 * included. SellNowOptionOK, or a confirmed message 43, then runs Response, which removes planes
 * from gl.Plane and gl.ItemOrder, updates cash and company value, and shows message 45. Closing
 * that message hands control back to PlaneDetail and destroys this page.
 */
using UnityEngine;
using UnityEngine.UI;


public class SellPlane : NetworkObject {
	private const int ASCII_FONT_SIZE = 30;
	private const int UNICODE_FONT_SIZE = 25;

	private Etc.Classes.Lang.Lang lang_mgr;

	public GameObject plane_detail_vc;
	public GameObject sell_now_option_vc;

	public Sprite[] spriteCheck;
	
	public Button buttonOption;
	public Text textTitle;
	public Text textMessage;
	public Text textSellNowValue;
	public Text textSellNowCost;
	public Text textSellNowMessage;
	public Text textSellNowOption;
	public Button buttonSellNow;

	private int font_size;
	/// <summary>
	/// 0 sells only the selected plane and 1 also sells the matching planes without a route;
	/// SellNowOptionSelect uses it to index spriteCheck, so spriteCheck needs two sprites.
	/// </summary>
	private int option = 0;

	private enum REQUEST { SELL_PLANE_INSTANT }
	private REQUEST request_idx;

	void Start() {
		lang_mgr = new Etc.Classes.Lang.Lang("language", "planelist_" + gl.Language.ToString());

		// Languages 0, 2 and 3 get size 30, and every other language value gets 25.
		font_size = UNICODE_FONT_SIZE;
		if (gl.Language == 0 || gl.Language == 2 || gl.Language == 3){
			font_size = ASCII_FONT_SIZE;
		}

		textTitle.text 				= lang_mgr.getString("sell_plane");
		textMessage.text 			= lang_mgr.getString("please_select");
		textSellNowValue.text 		= lang_mgr.getString("sell_now_value");
		textSellNowMessage.text 	= lang_mgr.getString("sell_now_message");
		textSellNowOption.text 		= lang_mgr.getString("sell_now_option");

		textMessage.fontSize		= font_size;
		textSellNowValue.fontSize	= font_size;
		textSellNowMessage.fontSize	= font_size;
		textSellNowOption.fontSize	= font_size;

		buttonSellNow.transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("sell_now");

		// The price is 60% of the value, truncated: a value of 1234 shows as the formatted 740
		// followed by "K".
		textSellNowCost.text = Currency.currency((int)(gl.Plane[0][gl.SelectedPlaneIndex].value * 0.6)) + "K";

		sell_now_option_vc.SetActive(false);
	}

	public void SellNow() {
		sell_now_option_vc.SetActive(true);


	}

	public void Close() {
		gl.PlaySound_ClosingPage();
		Destroy(gameObject.transform.parent.gameObject);
	}

	//  OPTION POP UP
	public void SellNowOptionCancel() {
		sell_now_option_vc.SetActive(false);
	}

	public void SellNowOptionOK() {
		request_idx = REQUEST.SELL_PLANE_INSTANT;
		Response();
	}

	public void SellNowOptionSelect() {
		// Pre-increment then modulo 2 flips the value between 0 and 1.
		option = (++option) % 2;
		buttonOption.GetComponent<Image>().sprite = spriteCheck[option];
	}


	protected override void closeMessageYes() {
		base.closeMessageYes();
		// Confirming message 43 runs the same sale as the popup's OK button.
		if (gl.MessageIndex == 43) {
			request_idx = REQUEST.SELL_PLANE_INSTANT;
			Response();
			return;
		}
	}

	protected override void ChangeViewByMessageClose() {
		GameObject obj = GameObject.Find("PlaneDetail");
		// 45 is the message index that Response passes to showDelayMessageBox; after it closes,
		// PlaneDetail (if found) gets Back and the whole page is destroyed.
		if (gl.MessageIndex == 45) {
			if (obj != null) {
				obj.SendMessage("Back", gameObject, SendMessageOptions.DontRequireReceiver);
			}
			Destroy(gameObject.transform.parent.gameObject);
		}
	}

	void Response() {
		if (request_idx == REQUEST.SELL_PLANE_INSTANT) {
			showDelayMessageBox(1, 45, 1);

			if (option == 1) {
				int lifetime_left = gl.Plane[0][gl.SelectedPlaneIndex].lifetime_left;
				int value = 0;
				// The loop walks backwards because each removal shifts later rows down, so indices
				// not yet visited stay valid.
				for (int i = gl.PlaneNum[0] - 1; i >= 0; --i) {
					// A plane is swept in when it has no more lifetime left than the selected
					// plane, route_idx is -1 and its value is positive, so the selected plane is
					// included only if it meets the same tests.
					if (gl.Plane[0][i].lifetime_left <= lifetime_left 
						&& gl.Plane[0][i].route_idx == -1  
						&& gl.Plane[0][i].value > 0) {
						
						value += gl.Plane[0][i].value;

						// Renumbers the order list by lowering every order above the removed
						// plane's order by one, so the orders stay contiguous.
						for (int j = 0; j < gl.PlaneNum[0]; ++j) {
							if (gl.ItemOrder[j] > gl.ItemOrder[i]) {
								--gl.ItemOrder[j];
							}
						}
						// Shifts each following plane and its order down one slot over the removed
						// row.
						for (int j = i; j < gl.PlaneNum[0]; ++j) {
							gl.CopyPlaneData(0, j, j+1);
							gl.ItemOrder[j] = gl.ItemOrder[j+1];
						}
						--gl.PlaneNum[0];
						--gl.OrderMaxNum;
					}
				}
				// Owner gets 60% and company value drops 40%: a swept total of 1000 adds 600 cash
				// and takes 400 off value.
				gl.CompanyCash[0] += (int)(value * 0.6f);
				gl.CompanyValue[0] -= (int)(value * 0.4f);
				gl.User[0].sellplane_income[1] += (int)(value * 0.6f);
				
			} else {
				gl.CompanyCash[0]	+= (int)(gl.Plane[0][gl.SelectedPlaneIndex].value * 0.6f);
				gl.CompanyValue[0]	-= (int)(gl.Plane[0][gl.SelectedPlaneIndex].value * 0.4f);
				gl.User[0].sellplane_income[1] += (int)(gl.Plane[0][gl.SelectedPlaneIndex].value * 0.6f);
				
				for (int i = 0; i < gl.PlaneNum[0]; ++i) {
					if (gl.ItemOrder[i] > gl.ItemOrder[gl.SelectedPlaneIndex]) {
						--gl.ItemOrder[i];
					}
				}
				// Same row removal as the sweep, done for the selected index only.
				for (int i = gl.SelectedPlaneIndex; i < gl.PlaneNum[0] - 1; ++i) {
					gl.CopyPlaneData(0, i, i+1);
					gl.ItemOrder[i] = gl.ItemOrder[i+1];
				}
				--gl.PlaneNum[0];
				--gl.OrderMaxNum;
			}

			// Wraps the current order cursor back to 0 when it now points past the shrunken order
			// count.
			if (gl.ItemOrderIndex >= gl.OrderMaxNum) {
				gl.ItemOrderIndex = 0;
			}

			UpdateMoneyView();
		}
	}
}
