/*
 * Shows three quests with five levels each and lets the player claim rewards for the levels they
 * have reached. Start gathers the per-level UI objects by child name, reads current progress
 * (route count, passenger history, cargo history) and the required counts from gl, then calls
 * UpdateView. UpdateView marks each level as claimed, claimable or pending and sets
 * gl.IsNewQuestComplete. Accept, wired to the level buttons, pays the reward, advances
 * gl.QuestComplete and redraws. Progress values are read once in Start and reused by every redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quest : NetworkObject
{
    private const int ASCII_FONT_SIZE = 30;
    private const int UNICODE_FONT_SIZE = 25;
    private const int quest_num = 3;
    private const int level_num = 5;
    private enum REQUEST
    {
            COMPLETE_QUEST,
    }
    private Etc.Classes.Lang.Lang lang_mgr;
    public Text textTitle;
    public Text textRoutes;
    public Text textPassengers;
	public Text textCargoVolume;
    public Sprite[] spriteBg = new Sprite[4];
    public GameObject[] quest = new GameObject[3];
    private int quest_accept;
    private int font_size;

    private Transform selected_btn;
    
    private GameObject[,] imageLevel = new GameObject[quest_num, level_num];
    private Image[,] imageBg = new Image[quest_num, level_num];
    private Text[,] textNum = new Text[quest_num, level_num];
    private GameObject[,] imageCheck = new GameObject[quest_num, level_num];
    private GameObject[,] buttonAccept = new GameObject[quest_num, level_num];

    private REQUEST request_idx;

    private int[,] required_num = new int[quest_num, level_num];
    private long[] current_num = new long[quest_num];
    /// <summary>
    /// Reward per quest (row) and level (column), added to both cash and company value when
    /// claimed.
    /// </summary>
    private int[,] reward_value = new int[,] { { 10000, 50000, 100000, 150000, 200000 }, { 50000, 60000, 70000, 80000, 90000 }, { 25000, 30000, 35000, 40000, 45000} };

    void Start()
    {
        lang_mgr = new Etc.Classes.Lang.Lang("language", "quest_" + gl.Language);
        // Languages 0, 2 and 3 use size 30 for the three labels; all others use 25.
        font_size = UNICODE_FONT_SIZE;
        if (gl.Language == 0 || gl.Language == 2 || gl.Language == 3)
        {
            font_size = ASCII_FONT_SIZE;
        }
		textTitle.text = lang_mgr.getString("quest");
		textRoutes.text = lang_mgr.getString("routes");
		textPassengers.text = lang_mgr.getString("passengers");
		textCargoVolume.text = lang_mgr.getString("cargo_volume");
		textRoutes.fontSize = font_size;
		textPassengers.fontSize = font_size;
		textCargoVolume.fontSize = font_size;

        // Each quest object needs children ImageLevel0 to ImageLevel4, and each of those needs
        // TextNum, ImageCheck and a ButtonAccept with a Text child. If a name is missing, the
        // lookup returns null and the following member access throws.
        for (int i = 0; i < quest_num; i++)
        {
            for (int j = 0; j < level_num; j++)
            {
                imageLevel[i, j] = quest[i].transform.FindChild("ImageLevel" + j).gameObject;
                imageBg[i,j] = imageLevel[i, j].GetComponent<Image>();
                textNum[i, j] = imageLevel[i, j].transform.FindChild("TextNum").GetComponent<Text>();
                imageCheck[i, j] = imageLevel[i, j].transform.FindChild("ImageCheck").gameObject;
                buttonAccept[i, j] = imageLevel[i, j].transform.FindChild("ButtonAccept").gameObject;
                buttonAccept[i, j].transform.FindChild("Text").GetComponent<Text>().text = lang_mgr.getString("accept");
            }
        }
        current_num[0] = gl.RouteNum[gl.CompanyIndex];
        current_num[1] = gl.User[0].passenger_history[0];
        current_num[2] = gl.User[0].cargo_history[0];

        for (int i = 0; i < level_num; i++)
        {
            required_num[0, i] = gl.QuestRouteNum[i];
            required_num[1, i] = gl.QuestPassengerNum[i];
            required_num[2, i] = gl.QuestCargoNum[i];
        }

        UpdateView();
    }

    /// <summary>
    /// gl.QuestComplete[i] counts the levels of quest i already claimed. Example: QuestComplete[0]
    /// = 1, current 12, required 1/5/10/20/50. Level 0 shows as claimed, level 1 gets the accept
    /// button, level 2 is met but only highlighted, level 3 shows progress "12/20" formatted by
    /// Currency.currency, and level 4 shows just "50". Only the lowest unclaimed met level gets a
    /// button, so levels are claimed in order.
    /// </summary>
    private void UpdateView()
    {
        bool[] is_quest_active = new bool[quest_num];

        bool[] is_first_non_complete = new bool[quest_num];
        for (int i = 0; i < quest_num; i++)
        {
            is_quest_active[i] = false;
            is_first_non_complete[i] = false;
        }

        for (int i = 0; i < quest_num; i++)
        {
            for (int j = 0; j < level_num; j++)
            {
                // 완료조건 달성 여부
                bool is_require_completed = false;
                if (current_num[i] >= required_num[i, j])
                {
                    is_require_completed = true;
                }
                buttonAccept[i, j].SetActive(false);
                if (j <= gl.QuestComplete[i] - 1) // 이미 완료한 퀘스트
                {
                    imageBg[i, j].sprite = spriteBg[3];
                    imageCheck[i, j].SetActive(true);
                    textNum[i, j].text = string.Empty + Currency.currency(required_num[i, j]);
                }
                else // 최근 완료한 퀘스트, 완료하지 않은 퀘스트
                {
                    imageCheck[i, j].SetActive(false);
                    if (is_require_completed)
                    {
                        textNum[i, j].text = string.Empty + Currency.currency(required_num[i, j]);
                        if (!is_quest_active[i])
                        {
                            imageBg[i, j].sprite = spriteBg[3];
                            buttonAccept[i, j].SetActive(true);
                            is_quest_active[i] = true;
                        }
                        else
                        {
                            imageBg[i, j].sprite = spriteBg[i];
                            imageBg[i, j].color = Color.white;
                        }
                    }
                    else
                    {
                        if (!is_first_non_complete[i])
                        {
                            textNum[i, j].text = string.Empty + Currency.currency(current_num[i]) + "/" + Currency.currency(required_num[i, j]);
                            is_first_non_complete[i] = true;
                        }
                        else
                        {
                            textNum[i, j].text = string.Empty + Currency.currency(required_num[i, j]);
                        }
                        imageBg[i, j].sprite = spriteBg[i];
                    }
                }
            }
        }
        // True if any quest has a claimable level; Close passes this on to the main menu's quest
        // mark.
        if (!is_quest_active[0] && !is_quest_active[1] && !is_quest_active[2])
        {
            gl.IsNewQuestComplete = false;
        }
        else
        {
            gl.IsNewQuestComplete = true;
        }
    }
    /// <summary>
    /// Refreshes the new-quest mark from the flag set by the last UpdateView, then destroys the
    /// popup's parent.
    /// </summary>
    public void Close()
    {
        gl.PlaySound_ClosingPage();
        SceneLoader.MainButtonMgr.UpdateNewQuestMark();
        Destroy(gameObject.transform.parent.gameObject);
    }

    /// <summary>
    /// sender encodes quest times five plus level, so 7 means quest 1, level 2. It must be called
    /// from a UI click, because the currently selected object on the EventSystem decides where the
    /// coin effect appears.
    /// </summary>
    public void Accept(int sender)
    {
        selected_btn = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform;
        quest_accept = sender;

        request_idx = REQUEST.COMPLETE_QUEST;
        Response();
    }

    private void Response()
    {
        if (request_idx == REQUEST.COMPLETE_QUEST)
        {
            // For sender 7 this adds 70000 to the cash and value of company 0 and sets
            // gl.QuestComplete[1] to 3, so levels 0 to 2 count as claimed.
            gl.CompanyCash[0] += reward_value[quest_accept / level_num, quest_accept % level_num];
            gl.CompanyValue[0] += reward_value[quest_accept / level_num, quest_accept % level_num];
            gl.QuestComplete[quest_accept / level_num] = (quest_accept % level_num) + 1;

            GameObject particle = null;
            // The coin effect is parented to the clicked button's parent, the level cell, and
            // played at its local origin.
            particle = Instantiate(Resources.Load<GameObject>("Prefabs/Particle/particle_coin"));
            particle.transform.parent = selected_btn.parent;
            particle.transform.localPosition = Vector3.zero;
            particle.GetComponent<ParticleOneShot>().Play();
            gl.PlaySound_AccomplishQuest();
            UpdateView();
            UpdateMoneyView();
        }
    }
}
