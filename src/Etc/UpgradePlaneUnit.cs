/*
 * Draws one upgrade tile. Setting index loads its localized text and its normal and pressed
 * sprites, and setting selected redraws it. A tile shows the highlight colours, full background
 * and pressed sprite only while it is both selected and interactable, so locked fitted upgrades
 * stay grey. Awake must run before index is set, because init writes into arrays created there.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePlaneUnit : BaseObject
{
	public Image buttonBg;
	public Button buttonUnit;
	public Text textName;
	public Text textDescription;
	public Text textCredit;
	
	private int _index;
	private bool _selected;
	private Sprite[] spriteUnit;
	private Color[] bg_color;
	
	public bool selected
	{
		get{return _selected;}
		set
		{
			_selected = value;
			updateView();
		}
	}
	
	public int index
	{
		 set
		{
			_index = value;
			init();
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		spriteUnit = new Sprite[2];
		bg_color = new Color[2];
	}
	
	private void init()
	{
		Etc.Classes.Lang.Lang lang_mgr = new Etc.Classes.Lang.Lang("language", "upgrade_plane_" + gl.Language);
		textName.text = lang_mgr.getString("unit_title_" + _index);
		textDescription.text = lang_mgr.getString("unit_description_" + _index);

		// For languages 4 and 6, the description uses a fixed 21-point size instead of best fit.
		if (gl.Language == 4 || gl.Language == 6)
		{
			textDescription.resizeTextForBestFit = false;
			textDescription.fontSize = 21;
		}

		spriteUnit[0] = Resources.Load<Sprite>("Sprite/BuyPlane/UpgradePlane/bt_up" + (_index + 1));
		spriteUnit[1] = Resources.Load<Sprite>("Sprite/BuyPlane/UpgradePlane/bt_up" + (_index + 1) + "_dn");
		bg_color[0] = new Color(1, 1, 1, 0.5f);
		bg_color[1] = new Color(1, 1, 1, 1);
		
		updateView();
	}
	
	private void updateView()
	{
		if(_selected && buttonUnit.IsInteractable())
		{
			textName.color = new Color(242 /255f, 101 / 255f, 34 / 255f, 1);
			textDescription.color = gl.Blue;
		}
        else
        {
			textName.color = gl.Gray;
			textDescription.color = gl.Gray;
		}

		// Index 0 gives the normal sprite on a half-transparent background; index 1 gives the
		// "_dn" sprite on an opaque one.
		int index = (_selected && buttonUnit.IsInteractable()) ? 1 : 0;
		buttonBg.color = bg_color[index];
		buttonUnit.image.sprite = spriteUnit[index];
	}
}
