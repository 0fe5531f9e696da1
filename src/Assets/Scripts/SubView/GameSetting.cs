/*
 * Drives the new-game setup screen. On Awake it fills in defaults, localized labels and value
 * displays. After that, each MinusPlusManager or slider callback copies one value into a private
 * field and redraws through updateView. Before OnNext, the only shared state written is company
 * 0's cash and value. OnNext then copies every chosen setting, the computed cash, and the start
 * and end years and turns into the shared Global.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class GameSetting : MonoBehaviour 
{
	private Global gl;

	public Text textTitle;
	public Text textMaxCom;
	public Text textComputerPlayerText;
	public Text textComputerPlayer;
	public Button buttonMinusComputerPlayer;
	public Button buttonPlusComputerPlayer;
	public Text textLevelText;
	public Text textLevel;
	public Button buttonMinusLevel;
	public Button buttonPlusLevel;
	public Text textPlayModeText;
	public Text textPlayMode;
	public Button buttonMinusPlayMode;
	public Button buttonPlusPlayMode;
	public Image imageSettingFrame;
	public Text textStartSettingText;
	public Text textTimePassing;
	public Button buttonMinusYears;
	public Button buttonPlusYears;
	public Text textMoney;
	public Button buttonMinusMoney;
	public Button buttonPlusMoney;
	public Text textGamePeriodText;
	public Text textGamePeriod;
	public Text textButtonNext;

	public MinusPlusManager _computerMinusPlusManager;
	public MinusPlusManager _levelMinusPlusManager;
	public MinusPlusManager _modeMinusPlusManager;
	public MinusPlusManager _yearsMinusPlusManager;
	public MinusPlusManager _moneyMinusPlusManager;
	public DoubleHandlesSlider _DoublicHandlesSlider;
	public Button buttonLeftHandle;
	
	private Lang lang;
	private int computerPlayerNum;
	private int startYear;
	private int gameLevel;
	private int gameMode;
	private int startTurnNum;
	private int endTurnNum;
	private int playerCash;
	private int timePassing;

	void Awake()
	{
		// Global is found by tag; without a Global component the screen is left uninitialized,
		// since every later step reads gl.
		gl = GameObject.FindWithTag("Global").GetComponent<Global>();

		if(gl == null) {
			return;
		}

		// The string table is picked by language index, so language 1 loads "game_setting_1".
		lang = new Lang("language", "game_setting_" + gl.Language);
		// dataInit must run before updateView, because updateView formats gl.CompanyCash[0], which
		// dataInit sets.
		dataInit ();
		updateText ();
		updateView ();
	}

	private void updateText() {
		this.textTitle.text = lang.getString("title");
		this.textComputerPlayerText.text = lang.getString("computer_player");
		this.textLevelText.text = lang.getString("difficulty");
		this.textPlayModeText.text = lang.getString("play_mode");
		this.textStartSettingText.text = lang.getString("start_setting");
		this.textGamePeriodText.text = lang.getString("game_period");
		
	}

	private void dataInit() {
		// Defaults are 10 computer players, the first level, competition mode, turns 0 to 840 and
		// no extra cash; the plus control is capped at 24, matching the "0 ~ 24" label.
		this.computerPlayerNum = 10;
		this.gameLevel = 0;
		this.gameMode = 0;
		this.startTurnNum = 0;
		this.endTurnNum = 840;
		this.playerCash = 0;
		this.timePassing = 0;
		this.textMaxCom.text = "0 ~ " + 24;

		this._computerMinusPlusManager.MaximumValue = 24;

		// Cash is 300000 plus 100000 per money step, so with playerCash 0 it starts at 300000.
		gl.CompanyCash [0] = 100000 * playerCash + 300000;
	}

	private void updateView() {
		this.textComputerPlayer.text = this.computerPlayerNum.ToString();

		if(this.gameLevel == 0) {
			this.textLevel.text = lang.getString("easy");
		}
		else if(this.gameLevel == 1) {
			this.textLevel.text = lang.getString("normal");
		}
		else {
			this.textLevel.text = lang.getString("hard");
		}

		// The start-setting frame (years and money) is only shown in free mode, gameMode 1.
		if(this.gameMode == 0) {
			this.textPlayMode.text = lang.getString("competition");
			this.imageSettingFrame.gameObject.SetActive(false);
		}
		else {
			this.textPlayMode.text = lang.getString("free");
			this.imageSettingFrame.gameObject.SetActive(true);
		}

		// The label is singular for 0 and 1 and plural from 2.
		if(this.timePassing <= 1) {
			this.textTimePassing.text = this.timePassing.ToString() + " year";
		}
		else {
			this.textTimePassing.text = this.timePassing.ToString() + " years";
		}

		this.textMoney.text = "$" + Currency.currencyL(gl.CompanyCash[0]);
		// Each slider step is a decade: a min value of 2 shows 1980, a max value of 7 shows 2030
		// and a max of 5 shows 2010.
		this.textGamePeriod.text = (((int)this._DoublicHandlesSlider.GetMinValue() * 10) + 1960).ToString() + " - "
			+ (2030 + (((int)this._DoublicHandlesSlider.GetMaxValue() - 7) * 10)).ToString();

		// Without the full version, both mode buttons and the left slider handle are set disabled
		// through SetGui.
		if (gl.FullVersion == 0) {
			SetGui.SetButtonDisable(buttonMinusPlayMode);
			SetGui.SetButtonDisable(buttonPlusPlayMode);
			SetGui.SetButtonDisable(buttonLeftHandle);
		}
	}

	/// <summary>
	/// Each MinusPlusManager callback reads that manager's current value and redraws.
	/// </summary>
	public void updateComputerPlayer() {
		this.computerPlayerNum = this._computerMinusPlusManager.getChangeValue();
		this.updateView();
	}

	public void updateLevel() {
		this.gameLevel = this._levelMinusPlusManager.getChangeValue();
		this.updateView();
	}

	public void updateMode() {
		this.gameMode = this._modeMinusPlusManager.getChangeValue();
		// Entering free mode re-reads the money control so the shown cash matches its current
		// step.
		if(this.gameMode == 1) {
			this.updateMoney();
		}
		this.updateView();
	}

	public void updateYears() {
		this.timePassing = this._yearsMinusPlusManager.getChangeValue();
		this.updateView();
	}

	public void updateMoney() {
		this.playerCash = this._moneyMinusPlusManager.getChangeValue();
		// Written through SceneLoader.gl, with company value starting equal to cash; step 2 gives
		// 500000.
		SceneLoader.gl.CompanyCash[0] = (int)(100000 * this.playerCash + 300000);
		SceneLoader.gl.CompanyValue[0] = SceneLoader.gl.CompanyCash[0];
		this.updateView();
	}

	public void updateGamePeriod() {
		// This is 120 turns per slider step, and so 12 turns per displayed year: min 2 starts at
		// turn 240, max 7 ends at 840 and max 6 at 720.
		this.startTurnNum = (int)_DoublicHandlesSlider.GetMinValue() * 120;
		this.endTurnNum = 840 + ((int)this._DoublicHandlesSlider.GetMaxValue() - 7) * 120;
		this.updateView();
	}
	
	public void OnNext()
	{
		// Commits the choices: one human player plus the computer players.
		gl.PlayerNum = 1;
		gl.AIPlayerNum = this.computerPlayerNum;
		gl.TotalPlayerNum = this.computerPlayerNum + 1;
		gl.GameLevel = this.gameLevel;
		gl.GameMode = this.gameMode;

		// Competition mode ignores the start settings, giving no time passing and the base 300000
		// cash.
		if(gameMode == 0) {
			gl.TimePassing = 0;
			playerCash = 0;
		}
		else {
			gl.TimePassing = this.timePassing;
		}
		gl.CompanyCash[0] = 100000 * playerCash + 300000;
		gl.CompanyValue[0] = gl.CompanyCash[0];
		
		// Years are read from the slider directly, while the turn numbers are the values last
		// cached by updateGamePeriod (0 and 840 if it never ran).
		gl.StartYear = ((int)this._DoublicHandlesSlider.GetMinValue() * 10) + 1960;
		gl.EndYear = 2030 + (((int)this._DoublicHandlesSlider.GetMaxValue() - 7) * 10);
		gl.TurnNum = startTurnNum;
		gl.StartTurnNum = startTurnNum;
		gl.EndTurnNum = endTurnNum;
	}
}
