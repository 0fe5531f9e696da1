/*
 * Runs the options panel: on Start it fills every label from the language table for the current
 * language and copies the shared Global settings into the sliders, toggles and buttons. The UI
 * handlers then write changes back into Global, and UpdateView repaints button sprites, handle
 * colours and the emission checkmark from that state. Volumes are stored as 0 to 1 and shown on
 * sliders as 0 to 10. The graphic quality and emission choices stay local until OnTouchClose. That
 * method saves settings to PlayerPrefs, applies the quality level, rewrites distance labels in the
 * chosen unit and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;

public class OptionVC : MonoBehaviour {

	private Global gl;
	private Lang lang_mgr;

	public Text optionTitle;
	public Text optionMusic;
	public Text optionSound;
	public Text optionAutoSaveText;
	public Text optionAutoSave;
	public Text optionDistance;
	public Text optionIncrement;
	public Text optionGraphic;
	public Text optionGraphicLow;
	public Text optionGraphicNormal;
	public Text optionGraphicHigh;
	public Text textEmission;
	public Image imageCheckMark;
	/// <summary>
	/// Index 0 is shown when a channel is audible; index 1 is shown when it is switched off or its
	/// slider is at zero.
	/// </summary>
	public Sprite[] btnImage;

	public Button musicOnOff;
	public Button soundOnOff;

	public Slider musicVolumeSlider;
	public Slider soundVolumeSlider;

	public Image musicVolumeHandle;
	public Image soundVolumeHandle;

	public Toggle[] distanceToggle;
	public Toggle[] incrementToggle;
	public Button[] graphicButton;
	/// <summary>
	/// Index 1 marks the button whose index equals the current quality level; index 0 marks every
	/// other button.
	/// </summary>
	public Sprite[] graphicButtonSprite;

    public MinusPlusManager _AutoSaveMinusPlusManager;


	SpriteState st_on;
	SpriteState st_off;

	/// <summary>
	/// Holds the quality level the player has picked, which is applied to QualitySettings only in
	/// OnTouchClose.
	/// </summary>
	private int graphic_level = 1;
	/// <summary>
	/// Stays false while InitView writes values into the sliders and toggles, so the change
	/// handlers ignore those writes and do not treat them as player input.
	/// </summary>
	private bool isInit = false;
	/// <summary>
	/// Holds the pending emission choice; it reaches PlayerPrefs only when the panel is closed.
	/// </summary>
	private bool is_emission = false;

	void Start () {
		gl = GameObject.FindWithTag ("Global").GetComponent<Global> ();
		InitView ();
		UpdateView ();
		isInit = true;
	}

	void InitView() {
		// The table name includes the language index, so each language reads its labels from its
		// own option table.
		lang_mgr = new Lang ("language", "option_" + gl.Language);

		optionTitle.text = lang_mgr.getString ("title");
		optionMusic.text = lang_mgr.getString ("music");
		optionSound.text = lang_mgr.getString ("sound");
        optionAutoSaveText.text = lang_mgr.getString("autosave");
		optionDistance.text = lang_mgr.getString ("distance");
		optionIncrement.text = lang_mgr.getString ("increment");
		optionGraphic.text = lang_mgr.getString ("graphic");
		optionGraphicLow.text = lang_mgr.getString ("low");
		optionGraphicNormal.text = lang_mgr.getString ("normal");
		optionGraphicHigh.text = lang_mgr.getString ("high");
		textEmission.text = lang_mgr.getString ("emission");

		// Exactly one toggle is switched on: the one whose index equals the stored unit.
		for( int i=0; i<distanceToggle.Length; i++ )
		{
			if(i == gl.DistanceUnits)
			{
				distanceToggle[i].isOn = true;
			}else
			{
				distanceToggle[i].isOn = false;
			}
		}

		for( int i=0; i<incrementToggle.Length; i++ )
		{
			if(i == gl.IncrementRoutes)
			{
				incrementToggle[i].isOn = true;
			}else
			{
				incrementToggle[i].isOn = false;
			}
		}

		// Sliders show volume on a 0 to 10 scale; a stored volume of 0.7 appears as 7.
		musicVolumeSlider.value = gl.MusicVolume * 10;
		soundVolumeSlider.value = gl.SoundVolume * 10;

		// A muted channel shows its slider at 0 but keeps its stored volume, so switching the
		// channel back on restores the earlier level.
		if(gl.MusicOn == 0) musicVolumeSlider.value = 0;
		if(gl.SoundOn == 0) soundVolumeSlider.value = 0;

		graphic_level = QualitySettings.GetQualityLevel();

		for( int i=0; i<graphicButton.Length; i++ )
		{
			if(i == graphic_level)
			{
				graphicButton[i].image.sprite = graphicButtonSprite[1];
			}else
			{				
				graphicButton[i].image.sprite = graphicButtonSprite[0];
			}
		}

		// The auto-save counter is seeded from Global, and updateAutoSave then writes its value
		// back to Global and to the label.
		_AutoSaveMinusPlusManager.setChangeValue(gl.SavePeriod);
		_AutoSaveMinusPlusManager.updateUI();
        updateAutoSave();

		// The key defaults to 1 when it is absent, so emission starts enabled on a fresh install.
		if(PlayerPrefs.GetInt("EARTH_EMISSION", 1) == 0)
		{
			is_emission = false;
		}else
		{
			is_emission = true;
		}

	}

	void UpdateView() {
		// A channel counts as off either when its flag is 0 or when its slider sits at 0, and both
		// cases show the muted sprite and a grey handle.
		if( gl.MusicOn == 0 || musicVolumeSlider.value == 0 )
		{
			musicOnOff.image.sprite = btnImage [1];
			musicVolumeHandle.color = Color.gray;

		} else
		{
			musicOnOff.image.sprite = btnImage [0];
			musicVolumeHandle.color = Color.white;
		}

		if( gl.SoundOn == 0 || soundVolumeSlider.value == 0 )
		{
			soundOnOff.image.sprite = btnImage [1];
			soundVolumeHandle.color = Color.gray;
		} else
		{
			soundOnOff.image.sprite = btnImage [0];
			soundVolumeHandle.color = Color.white;
		}

		for( int i=0; i<graphicButton.Length; i++ )
		{
			if(i == graphic_level)
			{
				graphicButton[i].image.sprite = graphicButtonSprite[1];
			}else
			{				
				graphicButton[i].image.sprite = graphicButtonSprite[0];
			}
		}

		imageCheckMark.enabled = is_emission;
	}

	public void OnTouchMusic() {
		gl.PlaySound_ClickButton ();

		// Muting leaves gl.MusicVolume untouched, so unmuting sets the slider back to that saved
		// level times 10.
		if( gl.MusicOn == 1 )
		{
			gl.MusicOn = 0;
			gl.PauseMusic ();
			musicVolumeSlider.value = 0;
		} else 
		{
			gl.MusicOn = 1;
			gl.PlayMusic ();
			musicVolumeSlider.value = gl.MusicVolume * 10;
		}
		UpdateView ();
	}

	public void OnTouchSound() {
		gl.PlaySound_ClickButton ();

		if( gl.SoundOn == 1 )
		{
			gl.SoundOn = 0;
			soundVolumeSlider.value = 0;
		} else
		{
			gl.SoundOn = 1;
			soundVolumeSlider.value = gl.SoundVolume * 10;
		}
		UpdateView ();
	}

	public void OnMusicValueChanged() {
		if (!isInit) {
			return;
		}

		if (gl == null) {
			return;
		}

		// Dragging the slider to zero while music is on mutes it through OnTouchMusic, which also
		// plays the click and pauses the music. When music is already off and the slider is at 0,
		// none of the branches runs.
		if (gl.MusicOn == 1 && musicVolumeSlider.value == 0) {
			OnTouchMusic ();
			UpdateView ();

		} else if (gl.MusicOn == 1) {
			// Converts back from the slider scale, e.g. a value of 4 becomes a volume of 0.4,
			// which is applied to the music source at once.
			gl.MusicVolume = musicVolumeSlider.value / 10;
			gl.Speaker_Music.volume = gl.MusicVolume;
			UpdateView ();

		} else if (gl.MusicOn == 0 && musicVolumeSlider.value > 0) {
			gl.MusicOn = 1;
			gl.PlayMusic ();
			gl.MusicVolume = musicVolumeSlider.value / 10;
			gl.Speaker_Music.volume = gl.MusicVolume;
			UpdateView ();
		}
	}

	public void OnSoundValueChanged() {
		if (!isInit) {
			return;
		}

		if (gl == null) {
			return;
		}

		if (gl.SoundOn == 1 && soundVolumeSlider.value == 0) {
			OnTouchSound ();
			UpdateView ();

		} else if (gl.SoundOn == 1) {
			// Only the stored sound volume changes here; no audio source volume is set.
			gl.SoundVolume = soundVolumeSlider.value / 10;
			UpdateView ();

		} else if (gl.SoundOn == 0 && soundVolumeSlider.value > 0) {
			gl.SoundOn = 1;
			gl.SoundVolume = soundVolumeSlider.value / 10;
			UpdateView ();
		}
	}

	public void updateAutoSave(){
        gl.SavePeriod = _AutoSaveMinusPlusManager.getChangeValue ();;
		optionAutoSave.text = gl.SavePeriod.ToString();
	}

	public void OnDistanceValueChanged() {
		if (!isInit) {
			return;
		}

		gl.PlaySound_ClickButton ();

		// The loop does not stop at the first match, so if several toggles are on, the highest
		// index wins.
		for( int i=0; i<distanceToggle.Length; i++ )
		{
			if(distanceToggle[i].isOn)
			{
				gl.DistanceUnits = i;
			}
		}
	}

	public void OnIncrementValueChanged() {
		if (!isInit) {
			return;
		}

		gl.PlaySound_ClickButton ();

		for( int i=0; i<incrementToggle.Length; i++ )
		{
			if(incrementToggle[i].isOn)
			{
				gl.IncrementRoutes = i;
			}
		}
	}

	public void OnClickGraphicQuality(int idx) {
		// Only records the choice and refreshes the button sprites; the engine quality changes
		// when the panel closes.
		if( graphic_level == idx )
		{
			return;
		}
		graphic_level = idx;

		UpdateView ();
	}

	public void OnTouchEmission() {
		is_emission = !is_emission;
		UpdateView ();
	}

	public void OnTouchClose()
	{
		// Without Global there is nothing to save, so the panel is simply removed.
		if( gl == null )
		{
			Destroy(this.gameObject);
			return;
		}

		// Settings are written to PlayerPrefs only here; a panel closed any other way does not
		// persist changes.
		PlayerPrefs.SetInt ("SOUND_ON", gl.SoundOn);
		PlayerPrefs.SetFloat ("SOUND_VOLUME", gl.SoundVolume);
		PlayerPrefs.SetInt ("MUSIC_ON", gl.MusicOn);
		PlayerPrefs.SetFloat ("MUSIC_VOLUME", gl.MusicVolume);
		PlayerPrefs.SetInt ("DISTANCE_UNITS", gl.DistanceUnits);
		PlayerPrefs.SetInt ("INCREMENT_ROUTES", gl.IncrementRoutes);
        PlayerPrefs.SetInt ("SAVE_PERIOD", gl.SavePeriod);

		if( QualitySettings.GetQualityLevel() != graphic_level )
		{
			QualitySettings.SetQualityLevel(graphic_level);
		}
			
		// Each label tagged Distance is parsed after the old unit suffix is stripped. Switching to
		// miles, "10km" becomes round(10 × 0.6213712) = 6, shown as "6mile". Switching to km,
		// "6mile" becomes round(6 / 0.6213712) = 10, shown as "10km". A label already in the
		// target unit still holds its suffix after the replace, so parsing fails and the label is
		// left unchanged.
		GameObject[] ary_dist = GameObject.FindGameObjectsWithTag ("Distance");
		if ( ary_dist.Length > 0 )
		{
			for( int i=0; i<ary_dist.Length; i++ )
			{
				if (gl.DistanceUnits == 0)	// km
				{
					Text txt = ary_dist[i].GetComponent<Text>();
					int target_num = 0;
					if (int.TryParse (txt.text.Replace ("mile", string.Empty), out target_num)) {
						txt.text = Mathf.RoundToInt (target_num / 0.6213712f) + "km";
					}
				} else if (gl.DistanceUnits == 1)	// mile
				{
					Text txt = ary_dist[i].GetComponent<Text>();
					int target_num = 0;
					if (int.TryParse (txt.text.Replace ("km", string.Empty), out target_num)) {
						txt.text = Mathf.RoundToInt (target_num * 0.6213712f) + "mile";
					}
				}
			}
		}

		if (is_emission) {
			PlayerPrefs.SetInt ("EARTH_EMISSION", 1);
		} else {
			PlayerPrefs.SetInt ("EARTH_EMISSION", 0);
		}
		// The emission flag is saved before this call, so the earth material is rebuilt from the
		// new PlayerPrefs value.
		SceneLoader.Pmgr.ChangeEarthMaterial();

		gl.PlaySound_ClosingPage();
		Destroy(this.gameObject);
	}

	public void OnTouchDebug() {
		Debug.Log("#\tD E B U G\t#");
	}

}
