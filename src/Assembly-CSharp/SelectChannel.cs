/*
 * Channel selection screen. Start requests the channel list, and the reply is parsed into a fixed
 * 200-slot array and shown ten per page. Tapping a channel fills in a confirmation panel.
 * Confirming sends the choice to the server; on success the channel number is saved in PlayerPrefs
 * and a message box is shown. request_idx records which request is outstanding, so
 * ResponseFromServer knows how to read each reply. The ChangeViewByMessageClose override loads the
 * RegisterCompany scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;

public class SelectChannel : NetworkObject {

	// Language
	private Etc.Classes.Lang.Lang lang_mgr;

	// Obj
	public GameObject ConfirmVC;
	public GameObject buttonBack;
	public Button buttonPrevious;
	public Button buttonNext;
	public Button[] buttonChannel;
	public Text[] textChannel;
	public Text[] textDate;
	public Text[] textPlayer;
	public Text textTitle;
	public Text textSelectedChannel;
	public Text textSelectedDate;
	public Text textSelectedUsers;
	public Text textConfirm;
	public Text textConfirmOk;
	public Text textConfirmCancel;
	public Sprite spriteNormalChannel;
	public Sprite spriteSelectedChannel;
	/// <summary>
	/// Zero-based page number; page p shows array entries p*10 through p*10+9.
	/// </summary>
	private int channel_page_idx;
	/// <summary>
	/// Index into channel_info, not the server's channel number; it stays -1 until a channel is
	/// tapped.
	/// </summary>
	private int channel_idx = -1;
	/// <summary>
	/// Number of filled entries in channel_info, capped at MaxChannelShowNum.
	/// </summary>
	private int total_channel;

	// Sever
	private enum REQUEST{			
		CHANNEL_INFO,
		SELECT_CHANNEL,
	};
	private channel[] channel_info;
	/// <summary>
	/// Set just before each RequestToServer call so that the reply is parsed by the matching
	/// branch.
	/// </summary>
	private REQUEST request_idx;
	private const int MaxChannelShowNum = 200;

	/// <summary>
	/// One channel record, filled from four consecutive words of the channel-info reply.
	/// </summary>
	private class channel{		
		public int channel_idx;
		public int user_num;
		public int turn;
		public int star_ch;
	};

	//////////////////////////////////


	void Start () {

		// Every slot is allocated up front, so the parser can write fields straight into
		// channel_info[i].
		channel_info = new channel[MaxChannelShowNum];

		for(int i=0; i<MaxChannelShowNum; i++)
			channel_info[i]= new channel();		

		// Language
		lang_mgr = new Etc.Classes.Lang.Lang("language", "select_channel_" + gl.Language.ToString());
		textTitle.text = lang_mgr.getString("select_channel");
		textConfirm.text = lang_mgr.getString("confirm");
		textConfirmOk.text = lang_mgr.getString("ok");
		textConfirmCancel.text = lang_mgr.getString("cancel");

		SetGui.SetButtonDisable(buttonNext);

		// Send message to Server
		string param = gl.UserID+ "` " + gl.Passwd;
		request_idx = REQUEST.CHANNEL_INFO;
		RequestToServer("initial_set/channel_info.php", param);
	}

	void updateView()
	{
		// There are ten fixed buttons per page; slots at or past total_channel are hidden.
		for(int i=0; i<10; i++)
		{			
			if( i + channel_page_idx*10 < total_channel)
			{
				buttonChannel[i].gameObject.SetActive(true);
				textChannel[i].text = string.Format("Ch.{0}", channel_info[channel_page_idx*10+i].channel_idx);
				int turn = channel_info[channel_page_idx*10+i].turn;
				// turn counts months from January 1960. Turn 14 gives 1960+1 = 1961 and 14%12+1 =
				// 3, shown as "1961.3"; turn 0 gives "1960.1".
				textDate[i].text = string.Format("{0:##}.{1:##}", 1960 + turn/12, turn%12+1);
				textPlayer[i].text = lang_mgr.getString("users") + " : " + channel_info[channel_page_idx*10+i].user_num.ToString();
			}
			else
			{
				buttonChannel[i].gameObject.SetActive(false);
			}
		}

		// Ceiling division: 23 channels give (23+9)/10 = 3 pages. With 0 channels there are 0
		// pages, and 0 >= -1 disables Next.
		int total_page = (total_channel + 9) / 10;
		if( channel_page_idx == 0)
			SetGui.SetButtonDisable(buttonPrevious);
		else
			SetGui.SetButtonEnable(buttonPrevious);

		if( channel_page_idx >= total_page-1)
			SetGui.SetButtonDisable(buttonNext);
		else
			SetGui.SetButtonEnable(buttonNext);
		
	}

	public void OnBack()
	{		
		gl.PlaySound_BackButton();
		// Global data is reset before the Title scene is loaded.
		gl.DataReInit();
		Application.LoadLevel("Title");
	}

	public void OnLeftPage()
	{		
		gl.PlaySound_NextButton();
		if( channel_page_idx>0)
		{
			channel_page_idx--;
			updateView();
		}
	}

	public void OnRightPage()
	{		
		gl.PlaySound_NextButton();
		if( channel_page_idx<=total_channel/10)
		{
			channel_page_idx++;
			updateView();
		}
	}

	public void OnShowChannelInfo(int _channel)
	{
		gl.PlaySound_OpeningPage();
		// Highlights the tapped slot; OnConfirmCancel restores the normal look for all ten slots.
		buttonChannel[_channel].image.sprite = spriteSelectedChannel;
		textDate[_channel].color = Color.white;
		textPlayer[_channel].color = Color.white;

		// _channel is the button slot 0-9; adding the page offset gives the array index, so slot 3
		// on page 2 is entry 23.
		channel_idx = channel_page_idx*10 + _channel;
		ConfirmVC.SetActive(true);

		textSelectedChannel.text = lang_mgr.getString("channel") + " : " + channel_info[channel_idx].channel_idx.ToString();
		int turn = channel_info[channel_idx].turn;
		textSelectedDate.text = lang_mgr.getString("date") + " : " + string.Format("{0:##}.{1:##}", 1960 + turn/12, turn%12+1);
		textSelectedUsers.text = lang_mgr.getString("users")	+ " : " + channel_info[channel_idx].user_num.ToString();
	}

	public void OnConfirmOk()
	{		
		gl.PlaySound_ClickButton();

		//Send Server
		request_idx = REQUEST.SELECT_CHANNEL;
		// Sends the server's channel number, not the array index, followed by the credentials.
		string param = channel_info[channel_idx].channel_idx.ToString() + "` "+ gl.UserID+ "` " + gl.Passwd;
		RequestToServer("initial_set/select_channel.php", param);
	}

	public void OnConfirmCancel()
	{		
		gl.PlaySound_ClosingPage();
		ConfirmVC.SetActive(false);

		// Resets every slot to the normal sprite and gray text.
		for(int i=0; i<10; i++)
		{
			buttonChannel[i].image.sprite = spriteNormalChannel;
			textDate[i].color =  gl.Gray;
			textPlayer[i].color =  gl.Gray;
		}
	}

	////////New Network
	protected override void ChangeViewByMessageClose()
	{
		base.ChangeViewByMessageClose();
		Application.LoadLevel("RegisterCompany");
	}

	protected override void ResponseFromServer(string content)
	{		
		switch( request_idx)
		{
		case REQUEST.CHANNEL_INFO:
			{				
				int idx = 0;

				// The reply holds a channel count, then four numbers per channel, with the status
				// word last.
				string[] words = Regex.Split( content, "` ");	

				if( words[words.Length-1].Equals("get_channel_info_ok"))
				{
					// total_channel is added to rather than set, so this reply's channels go after
					// any already held; a count of 5 with 0 held fills slots 0 to 4.
					int tmp_count = total_channel;
					total_channel += int.Parse(words[idx++]);

					// The cap keeps writes inside the 200-slot array; words for channels beyond
					// the cap are not read.
					if(total_channel > MaxChannelShowNum)
						total_channel = MaxChannelShowNum;

					for(int i=tmp_count; i<total_channel; i++)
					{
						channel_info[i].channel_idx = int.Parse(words[idx++]);
						channel_info[i].user_num = int.Parse(words[idx++]);
						channel_info[i].turn = int.Parse(words[idx++]);
						channel_info[i].star_ch = int.Parse(words[idx++]);

					}
					updateView();
				}
				else
				{
					// Any other status shows the raw reply in brackets together with message 15.
					gl.MessageAdd = string.Format("[{0}]", content);					
					showMessageBox(2, 15);
				}

				break;
			}
		case REQUEST.SELECT_CHANNEL:
			{				
				if( content.Equals("channel_sel_ok"))
				{
					ConfirmVC.SetActive(false);

					// The server's channel number for the chosen entry, used for both the saved
					// preference and the message.
					int selected_idx = channel_info[channel_idx].channel_idx;

					// SAVE_CH stores the chosen channel number, and CHECK_ENDING is set back to 0.
					PlayerPrefs.SetInt("SAVE_CH", selected_idx);
					PlayerPrefs.SetInt("CHECK_ENDING", 0);

					// MessageAdd carries the channel number into message 87.
					gl.MessageAdd = selected_idx.ToString();
					showMessageBox( 1, 87, 1);

				}
				else
				{
					gl.MessageAdd = string.Format("[{0}]", content);					
					showMessageBox(2, 15);
				}

				break;
			}
		}
	}
}
