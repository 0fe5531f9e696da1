/*
 * Shows the company at gl.CompanyIndex: cash, value, profit, passengers and cargo with up, down or
 * flat arrows, plus six name-value figures and a service level. Each history array is read with
 * index 0 as the current value and index 1 as the previous one. Awake starts the past_* counters
 * at the previous values, has updateView write labels, final figures and arrows, and then calls
 * updateStateInfo. updateStateInfo starts the update coroutine, which steps each differing counter
 * toward its current value once per frame and rewrites the text until all four arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TurnOverInfoState : MonoBehaviour {
	
	private Global gl;

	public Text textTitle;
	public Text textCashText;
	public Text textCash;
	public Image imageCashVariation;
	public Text textCashVariation;
	public Text textValueText;
	public Text textValue;
	public Image imageValueVariation;
	public Text textValueVariation;
	public Text textProfitText;
	public Text textProfit;
	public Text textPassengerText;
	public Text textPassenger;
	public Image imagePassengerVariation;
	public Text textPassengerVariation;
	public Text textCargoText;
	public Text textCargo;
	public Image imageCargoVariation;
	public Text textCargoVariation;
	public Text textNameValueText;
	public Image imageNameValueVariation;
	public Text textNameValueVariation;
	public Text textServiceText;
	public Text textService;
	public Image imageServiceVariation;
	public Text textServiceVariation;

	public Sprite spriteArrowUp;
	public Sprite spriteArrowDown;
	public Sprite spriteArrowNone;

	/// <summary>
	/// Value currently shown for each animated stat. It starts at history[1] and moves toward
	/// history[0].
	/// </summary>
	long past_cash;
	long past_value;
	long past_passenger;
	long past_cargo;

	/// <summary>
	/// Running amount shown in each variation text. It starts at 0 and is capped at the size of the
	/// year's change.
	/// </summary>
	long cash_variation;
	long value_variation;
	long passenger_variation;
	long cargo_variation;

	/// <summary>
	/// Per-frame step for each stat. It is never 0 once set, because updateStateInfo raises 0 to 1.
	/// </summary>
	long cash_change_speed;
	long value_change_speed;
	long passenger_change_speed;
	long cargo_change_speed;

	/// <summary>
	/// Set while a stat is still animating. update clears each flag when its counter reaches the
	/// target.
	/// </summary>
	bool is_cash_change;
	bool is_value_change;
	bool is_passenger_change;
	bool is_cargo_change;

	public Text[] textNameValues = new Text[6];

	private long vc_change_frame = 60;	// 변동항목 증감 프레임

	void Awake(){
		gl = GameObject.FindWithTag("Global").GetComponent<Global>();

		// Index 1 is the previous figure, so the animation counts up or down from last year's
		// value.
		past_cash = gl.User[gl.CompanyIndex].cash_history[1];
		past_value = gl.User[gl.CompanyIndex].value_history[1];
		past_passenger = gl.User[gl.CompanyIndex].passenger_history[1];
		past_cargo = gl.User[gl.CompanyIndex].cargo_history[1];

		cash_variation = 0;
		value_variation = 0;
		passenger_variation = 0;
		cargo_variation = 0;

		// updateView runs first so labels, arrows and final figures are set. The coroutine then
		// overwrites the numbers from the past values.
		updateView();
		updateStateInfo();
	}


	// 매회계연도 시작 시 데이타 갱신 완료 이후에 호출
	public void updateStateInfo(){

		if(gl == null){
			return;
		}

		// 현금 변동 시작
		if(gl.User[gl.CompanyIndex].cash_history[0] != past_cash){
			is_cash_change = true;
			// The step is the gap divided by vc_change_frame using long division. For example, a
			// gap of 1000 gives 16, so about 63 frames.
			cash_change_speed = (long)Mathf.Abs((gl.User[gl.CompanyIndex].cash_history[0]-past_cash) / vc_change_frame);

			// Gaps smaller than 60 divide to 0, and a step of 1 still lets the counter reach the
			// target.
			if(cash_change_speed == 0){
				cash_change_speed = 1;
			}
		}

		// 기업가치 변동 시작
		if(gl.User[gl.CompanyIndex].value_history[0] != past_value){
			is_value_change = true;
			value_change_speed = (long)Mathf.Abs((gl.User[gl.CompanyIndex].value_history[0]-past_value) / vc_change_frame);
			
			if(value_change_speed == 0){
				value_change_speed = 1;
			}
		}

		// 승객 변동 시작
		if(gl.User[gl.CompanyIndex].passenger_history[0] != past_passenger){
			is_passenger_change = true;
			passenger_change_speed = (long)Mathf.Abs((gl.User[gl.CompanyIndex].passenger_history[0]-past_passenger) / vc_change_frame);
			
			if(passenger_change_speed == 0){
				passenger_change_speed = 1;
			}
		}

		// 화물 변동 시작
		if(gl.User[gl.CompanyIndex].cargo_history[0] != past_cargo){
			is_cargo_change = true;
			cargo_change_speed = (long)Mathf.Abs((gl.User[gl.CompanyIndex].cargo_history[0]-past_cargo) / vc_change_frame);
			
			if(cargo_change_speed == 0){
				cargo_change_speed = 1;
			}
		}

		// The coroutine starts only when at least one stat differs from its past value, so
		// unchanged figures keep the text updateView wrote.
		if(is_cash_change || is_value_change || is_passenger_change || is_cargo_change){
			StartCoroutine(update());
		}
	}

	/// <summary>
	/// Runs one step per frame for each flagged stat. When the current value is higher the counter
	/// is increased, when lower it is decreased, and when equal the final text is shown and the
	/// flag is cleared.
	/// </summary>
	IEnumerator update(){
		
		while(true){

			if(gl == null){
				break;
			}

			// 현금
			if(is_cash_change){
				if(gl.User[gl.CompanyIndex].cash_history[0] > past_cash){
					past_cash += cash_change_speed;
					
					// Clamps overshoot: a counter at 990 with step 16 and target 1000 would reach
					// 1006 and is set back to 1000.
					if(gl.User[gl.CompanyIndex].cash_history[0] < past_cash){
						
						past_cash = gl.User[gl.CompanyIndex].cash_history[0];
					}
					
					textCash.text = "$" + Currency.currencyL(past_cash);
					cash_variation += cash_change_speed;
					// The variation grows by the same step and is capped at current minus
					// previous, so it ends equal to the year's increase.
					if(cash_variation > gl.User[gl.CompanyIndex].cash_history[0] - gl.User[gl.CompanyIndex].cash_history[1]){
						cash_variation = gl.User[gl.CompanyIndex].cash_history[0] - gl.User[gl.CompanyIndex].cash_history[1];
					}
					textCashVariation.text = Currency.currencyL(cash_variation);
					
				}
				else if(gl.User[gl.CompanyIndex].cash_history[0] < past_cash) {
					past_cash -= cash_change_speed;
					
					if(gl.User[gl.CompanyIndex].cash_history[0] > past_cash){
						past_cash = gl.User[gl.CompanyIndex].cash_history[0];
					}
					
					textCash.text = "$" + Currency.currencyL(past_cash);
					cash_variation += cash_change_speed;
					// In the falling branch the cap is previous minus current, so the variation
					// text counts up as a positive amount while the arrow set in updateView shows
					// the direction.
					if(cash_variation > gl.User[gl.CompanyIndex].cash_history[1] - gl.User[gl.CompanyIndex].cash_history[0]){
						cash_variation = gl.User[gl.CompanyIndex].cash_history[1] - gl.User[gl.CompanyIndex].cash_history[0];
					}
					textCashVariation.text = Currency.currencyL(cash_variation);
				}
				else{
					// The target has been reached: the final figure is shown and this stat stops
					// animating.
					textCash.text = "$" + Currency.currencyL(past_cash);
					is_cash_change = false;
				}
			}

			// 기업가치
			if(is_value_change){
				if(gl.User[gl.CompanyIndex].value_history[0] > past_value){
					past_value += value_change_speed;
					
					if(gl.User[gl.CompanyIndex].value_history[0] < past_value){
						
						past_value = gl.User[gl.CompanyIndex].value_history[0];
					}
					
					textValue.text = "$" + Currency.currencyL(past_value);
					value_variation += value_change_speed;
					if(value_variation > gl.User[gl.CompanyIndex].value_history[0] - gl.User[gl.CompanyIndex].value_history[1]){
						value_variation = gl.User[gl.CompanyIndex].value_history[0] - gl.User[gl.CompanyIndex].value_history[1];
					}
					textValueVariation.text = Currency.currencyL(value_variation);
				}
				else if(gl.User[gl.CompanyIndex].value_history[0] < past_value) {
					past_value -= value_change_speed;
					
					if(gl.User[gl.CompanyIndex].value_history[0] > past_value){
						past_value = gl.User[gl.CompanyIndex].value_history[0];
					}
					
					textValue.text = "$" + Currency.currencyL(past_value);
					value_variation += value_change_speed;
					if(value_variation > gl.User[gl.CompanyIndex].value_history[1] - gl.User[gl.CompanyIndex].value_history[0]){
						value_variation = gl.User[gl.CompanyIndex].value_history[1] - gl.User[gl.CompanyIndex].value_history[0];
					}
					textValueVariation.text = Currency.currencyL(value_variation);
				}
				else{
					textValue.text = "$" + Currency.currencyL(past_value);
					is_value_change = false;
				}
			}

			// 승객
			if(is_passenger_change){
				// Passengers and cargo use Currency.currency with no "$" prefix, unlike the cash
				// and value figures.
				if(gl.User[gl.CompanyIndex].passenger_history[0] > past_passenger){
					past_passenger += passenger_change_speed;
					
					if(gl.User[gl.CompanyIndex].passenger_history[0] < past_passenger){
						
						past_passenger = gl.User[gl.CompanyIndex].passenger_history[0];
					}
					
					textPassenger.text = Currency.currency(past_passenger);
					passenger_variation += passenger_change_speed;
					if(passenger_variation > gl.User[gl.CompanyIndex].passenger_history[0] - gl.User[gl.CompanyIndex].passenger_history[1]){
						passenger_variation = gl.User[gl.CompanyIndex].passenger_history[0] - gl.User[gl.CompanyIndex].passenger_history[1];
					}
					textPassengerVariation.text = Currency.currency(passenger_variation);
				}
				else if(gl.User[gl.CompanyIndex].passenger_history[0] < past_passenger) {
					past_passenger -= passenger_change_speed;
					
					if(gl.User[gl.CompanyIndex].passenger_history[0] > past_passenger){
						past_passenger = gl.User[gl.CompanyIndex].passenger_history[0];
					}
					
					textPassenger.text = Currency.currency(past_passenger);
					passenger_variation += passenger_change_speed;
					if(passenger_variation > gl.User[gl.CompanyIndex].passenger_history[1] - gl.User[gl.CompanyIndex].passenger_history[0]){
						passenger_variation = gl.User[gl.CompanyIndex].passenger_history[1] - gl.User[gl.CompanyIndex].passenger_history[0];
					}
					textPassengerVariation.text = Currency.currency(passenger_variation);
				}
				else{
					textPassenger.text = Currency.currency(past_passenger);
					is_passenger_change = false;
				}
			}

			// 화물
			if(is_cargo_change){
				if(gl.User[gl.CompanyIndex].cargo_history[0] > past_cargo){
					past_cargo += cargo_change_speed;
					
					if(gl.User[gl.CompanyIndex].cargo_history[0] < past_cargo){
						
						past_cargo = gl.User[gl.CompanyIndex].cargo_history[0];
					}
					
					textCargo.text = Currency.currency(past_cargo);
					cargo_variation += cargo_change_speed;
					if(cargo_variation > gl.User[gl.CompanyIndex].cargo_history[0] - gl.User[gl.CompanyIndex].cargo_history[1]){
						cargo_variation = gl.User[gl.CompanyIndex].cargo_history[0] - gl.User[gl.CompanyIndex].cargo_history[1];
					}
					textCargoVariation.text = Currency.currency(cargo_variation);
				}
				else if(gl.User[gl.CompanyIndex].cargo_history[0] < past_cargo) {
					past_cargo -= cargo_change_speed;
					
					if(gl.User[gl.CompanyIndex].cargo_history[0] > past_cargo){
						past_cargo = gl.User[gl.CompanyIndex].cargo_history[0];
					}
					
					textCargo.text = Currency.currency(past_cargo);
					cargo_variation += cargo_change_speed;
					if(cargo_variation > gl.User[gl.CompanyIndex].cargo_history[1] - gl.User[gl.CompanyIndex].cargo_history[0]){
						cargo_variation = gl.User[gl.CompanyIndex].cargo_history[1] - gl.User[gl.CompanyIndex].cargo_history[0];
					}
					textCargoVariation.text = Currency.currency(cargo_variation);
				}
				else{
					textCargo.text = Currency.currency(past_cargo);
					is_cargo_change = false;
				}
			}

			// Waits one frame between steps, so each step is drawn.
			yield return null;

			// The loop ends once all four stats have reached their targets. It also ends if gl is
			// gone.
			if(!is_cash_change && !is_value_change && !is_passenger_change && !is_cargo_change){
				break;
			}
		}
	}

	/// <summary>
	/// Loads the language table "turnoverinfo_" plus gl.Language and fills every label and figure.
	/// Each arrow is up when current exceeds previous, down when it is lower and flat when they are
	/// equal.
	/// </summary>
	void updateView(){
		Etc.Classes.Lang.Lang lang = new Etc.Classes.Lang.Lang("language", "turnoverinfo_" + gl.Language);
		
		textTitle.text = lang.getString("title");
		textCashText.text = lang.getString("cash");
		textValueText.text = lang.getString("value");
		textProfitText.text = lang.getString("profit");
		textPassengerText.text = lang.getString("passenger");
		textCargoText.text = lang.getString("cargo");

		textNameValueText.text = lang.getString("namevalue");
		textServiceText.text = lang.getString("service");

		// 현금
		textCash.text = "$" + Currency.currencyL(gl.User[gl.CompanyIndex].cash_history[0]);
		// The variation is current minus previous and can be negative here.
		textCashVariation.text = Currency.currencyL(gl.User[gl.CompanyIndex].cash_history[0] - gl.User[gl.CompanyIndex].cash_history[1]);
		if(gl.User[gl.CompanyIndex].cash_history[0] - gl.User[gl.CompanyIndex].cash_history[1] > 0){
			imageCashVariation.sprite = spriteArrowUp;
		}
		else if(gl.User[gl.CompanyIndex].cash_history[0] - gl.User[gl.CompanyIndex].cash_history[1] < 0){
			imageCashVariation.sprite = spriteArrowDown;
		}
		else{
			imageCashVariation.sprite = spriteArrowNone;
		}

		// 가치
		textValue.text = "$" + Currency.currencyL(gl.User[gl.CompanyIndex].value_history[0]);
		if(gl.User[gl.CompanyIndex].value_history[0] - gl.User[gl.CompanyIndex].value_history[1] > 0){
			imageValueVariation.sprite = spriteArrowUp;
		}
		else if(gl.User[gl.CompanyIndex].value_history[0] - gl.User[gl.CompanyIndex].value_history[1] < 0){
			imageValueVariation.sprite = spriteArrowDown;
		}
		else{
			imageValueVariation.sprite = spriteArrowNone;
		}
		textValueVariation.text = Currency.currencyL(gl.User[gl.CompanyIndex].value_history[0] - gl.User[gl.CompanyIndex].value_history[1]);

		// 수익
		if(gl.User[gl.CompanyIndex].company_profit == 0){
			// A profit of exactly zero is shown as a dash instead of "$0".
			textProfit.text = "-";
		}
		else{
			textProfit.text = "$" + Currency.currencyL(gl.User[gl.CompanyIndex].company_profit);
		}


		// 승객
		Debug.Log ("Passenger his : " + gl.User[0].passenger_history[0] + gl.User[0].passenger_history[1]);
		textPassenger.text = Currency.currency(gl.User[gl.CompanyIndex].passenger_history[0]);
		if(gl.User[gl.CompanyIndex].passenger_history[0] - gl.User[gl.CompanyIndex].passenger_history[1] > 0){
			imagePassengerVariation.sprite = spriteArrowUp;
		}
		else if(gl.User[gl.CompanyIndex].passenger_history[0] - gl.User[gl.CompanyIndex].passenger_history[1] < 0){
			imagePassengerVariation.sprite = spriteArrowDown;
		}
		else{
			imagePassengerVariation.sprite = spriteArrowNone;
		}
		textPassengerVariation.text = Currency.currency(gl.User[gl.CompanyIndex].passenger_history[0] - gl.User[gl.CompanyIndex].passenger_history[1]);

		// 화물
		textCargo.text = Currency.currency(gl.User[gl.CompanyIndex].cargo_history[0]);
		if(gl.User[gl.CompanyIndex].cargo_history[0] - gl.User[gl.CompanyIndex].cargo_history[1] > 0){
			imageCargoVariation.sprite = spriteArrowUp;
		}
		else if(gl.User[gl.CompanyIndex].cargo_history[0] - gl.User[gl.CompanyIndex].cargo_history[1] < 0){
			imageCargoVariation.sprite = spriteArrowDown;
		}
		else{
			imageCargoVariation.sprite = spriteArrowNone;
		}
		textCargoVariation.text = Currency.currency(gl.User[gl.CompanyIndex].cargo_history[0] - gl.User[gl.CompanyIndex].cargo_history[1]);

		// 무형가치
		for(int i=0; i<6; i++){
			// NameValue holds the company's row of six slots, shown in order in textNameValues.
			float value = gl.NameValue[gl.CompanyIndex, i];
			// "#,0.0" groups thousands and keeps one decimal, so 1234.56 shows as "1,234.6".
			textNameValues[i].text = string.Format("{0:#,0.0}", value);
		}
		
		// 서비스 수준
		textService.text = string.Format("{0:#,0.0}", gl.ServiceLevel[gl.CompanyIndex]);
	}

	void updateText(){

	}
}
