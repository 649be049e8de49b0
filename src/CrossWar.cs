/*
 * Runs the cross-server war screen: a row of menu buttons that switch matching panels, a shared
 * scrolling info panel with return and chat buttons, and a countdown label built from the current
 * war stage. Awake defers all setup through Scheduler.Call. That callback publishes the instance
 * as singleton, wires the buttons, creates the info panel, opens the remembered tab and registers
 * the fighting-detail hook and chat event that OnDestroy removes. The static selectIndex, inTeam
 * and isFighting outlive any one instance and decide which tab opens and whether the fighting
 * panel shows. Other screens go through singleton to reuse the info panel, its textures and the
 * isChat flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class CrossWar : MonoBehaviour {
    /// <summary>
    /// menuBtns, panels and menuBtnName are parallel by index, so button i opens panels[i]. The
    /// code reads menuBtns[0] and menuBtns[2] directly, so at least three buttons are expected.
    /// </summary>
    public List<GameObject> menuBtns;
    public List<GameObject> panels;
    public GameObject crossFightingPanel;
    private ScrollInfoPanel infoPanel;
    public UILabel timeLabel;

    public Texture returnTex;
    public Texture chatTex;

    /// <summary>
    /// Set only inside the deferred Awake callback, so it stays null until Scheduler runs that
    /// callback; CrossWarFinalMatch.OnEnable checks for this.
    /// </summary>
    public static CrossWar singleton;
    /// <summary>
    /// Set by ShowCrossFight and cleared by CrossWarFight.ClosePanel; being static, it makes a
    /// later Awake reopen the fighting panel.
    /// </summary>
    public static bool isFighting;
    /// <summary>
    /// When false, InitMenuBtn grays the first tab and Awake moves a stored index of 0 to 1.
    /// </summary>
    public static bool inTeam = false;
    /// <summary>
    /// While true, new chat replaces the info panel text and scrolls to the end; clicking a player
    /// card sets it false so that player's details stay visible.
    /// </summary>
    public bool isChat = true;

    private string[] menuBtnName = new string[] { L.CrossWar_16, L.CrossWar_17, L.CrossWar_18 };

    /// <summary>
    /// Static, so the last open tab is remembered across instances; -1 means no tab is selected.
    /// </summary>
    public static int selectIndex = 0;

    void Awake() {
        Scheduler.Call(delegate() {
            singleton = this;
            InitMenuBtn();
            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(prefab, transform);
            infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
            infoPanel.scrollText.maxWidth = 600;

            // The first tab is gray for players not in a team, and MenuClicked ignores gray
            // buttons, so the default 0 would leave no tab open.
            if (!inTeam && selectIndex == 0) {
                selectIndex = 1;
            }
            // selectIndex is set to -1 before the call so MenuClicked neither returns early on an
            // equal index nor hides an unopened panel. For example, a stored 2 gives tmp 2, and
            // panels[2] is then shown. If that tab is gray, MenuClicked returns and selectIndex
            // stays -1.
            int tmp = selectIndex;
            selectIndex = -1;
            MenuClicked(menuBtns[tmp]);

            if (isFighting) {
                crossFightingPanel.SetActive(true);
            }

            ClearButtons();

            // The hook key is this object's instance id, so OnDestroy removes only this instance's
            // hook.
            MsgM.RegisterDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString(),
                new MsgHook(ShowCrossFight));
            ChatRoomM.eventNewChat += new ChatRoomM.NewChatHook(OnNewChat);
        });
    }

    private void OnNewChat(LPCValue msg) {
        // Chat is not written here while the fighting panel is active; CrossWarFight updates its
        // own panel then.
        if (isChat && !crossFightingPanel.activeInHierarchy) {
            ShowInfo(ChatUIM.chatMsg);
        }
    }

    void Update() {
        if (timeLabel != null) {
            timeLabel.text = "[ffc75a]" + GetTimeDesc();
        }
    }

    /// <summary>
    /// Maps the war stage to display text. Countdown stages add a localized prefix to the remaining
    /// seconds shown as hh:mm:ss. A finished group stage shows the weekday and time of the stage
    /// timestamp. Unknown stages, and round stages other than rest or gaming, return an empty
    /// string.
    /// </summary>
    public static string GetTimeDesc() {
        string stage = CrossWarM.GetCrossStage();
        switch (stage) {
            case "group_prepare":
                return L.CrossWar_1 + GetTimeDesc(CrossWarM.GetCrossStageTime() - Communicate.ServerTime);
            case "group":
                if (!CrossWarM.IsCrossGroupFinished()) {
                    if (CrossWarM.GetRoundStage() == "rest") {
                        return L.CrossWar_2 + GetTimeDesc(CrossWarM.GetFinalRoundStage().AsMapping["timeout"].AsInt - Communicate.ServerTime);
                    } else if (CrossWarM.GetRoundStage() == "gaming") {
                        return L.CrossWar_3; ;
                    }
                } else {
                    string[] WEEKDAY = { L.CrossWar_4, L.CrossWar_5, L.CrossWar_6, L.CrossWar_7, L.CrossWar_8, L.CrossWar_9, L.CrossWar_10 };
                    System.DateTime time = GameUtil.GetServerTime(CrossWarM.GetCrossStageTime());
                    // System.DayOfWeek counts from Sunday as 0, so WEEKDAY is ordered from
                    // Sunday's text.
                    return string.Format(L.CrossWar_11, WEEKDAY[System.Convert.ToInt16(time.DayOfWeek)], time.ToString("HH：mm"));
                }
                break;
            case "final_prepare":
                return L.CrossWar_12 + GetTimeDesc(CrossWarM.GetCrossStageTime() - Communicate.ServerTime);
            case "final":
                if (CrossWarM.GetRoundStage() == "rest") {
                    // An empty GetFinalServer(1) list selects the countdown to the round timeout;
                    // any entries select the fixed CrossWar_14 text.
                    if (CrossWarM.GetFinalServer(1).Count == 0) {
                        return L.CrossWar_13 + GetTimeDesc(CrossWarM.GetFinalRoundStage().AsMapping["timeout"].AsInt - Communicate.ServerTime);
                    } else {
                        return L.CrossWar_14;
                    }
                } else if (CrossWarM.GetRoundStage() == "gaming") {
                    return L.CrossWar_15;
                }
                break;
            default:
                return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Worked example: t = 3725 gives 1 hour, 2 minutes and 5 seconds, shown as 01：02：05. Hours are
    /// not wrapped, so 90000 gives 25：00：00, and zero or negative values give all zeros.
    /// </summary>
    private static string GetTimeDesc(int t) {
        if (t <= 0) {
            return "00：00：00";
        }
        int hour = t / 3600;
        int min = t % 3600 / 60;
        int sec = t % 3600 % 60;
        return string.Format("{0}：{1}：{2}", hour.ToString("D2"), min.ToString("D2"), sec.ToString("D2"));
    }

    // 显示跨服战斗画面
    void ShowCrossFight(string cmd, LPCValue para) {
        // Recording the fight in the static flag lets a rebuilt screen reopen the panel;
        // InitMenuBtn runs again to refresh which tabs are gray.
        isFighting = true;
        crossFightingPanel.SetActive(true);
        InitMenuBtn();
    }

    void OnDestroy() {
        // Removing a new delegate works because delegate equality compares the target and the
        // method.
        MsgM.RemoveDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString());
        ChatRoomM.eventNewChat -= new ChatRoomM.NewChatHook(OnNewChat);
    }

    public ScrollInfoPanel InfoPanel {
        get {
            return infoPanel;
        }
    }

    /// <summary>
    /// Each button's label comes from menuBtnName at the same index. The first tab is gray until
    /// the player is in a team, and the third is gray once the finals start.
    /// </summary>
    private void InitMenuBtn() {
        foreach (var item in menuBtns) {
            item.GetComponent<CButton>().ClickHandler += MenuClicked;
            item.GetComponentInChildren<UILabel>().text = menuBtnName[menuBtns.IndexOf(item)];
        }

        // 还未进入跨服的玩家无法进入跨服专属场景
        if (!inTeam) {
            GrayCtr.StartGray(menuBtns[0]);
        }
        else {
            GrayCtr.StopGray(menuBtns[0]);
        }

        // 如果已进入总决赛，则灰掉第三个菜单按钮
        if (CrossWarM.IsFinalMatch()) {
            GrayCtr.StartGray(menuBtns[2]);
        }
        else {
            GrayCtr.StopGray(menuBtns[2]);
        }
    }

    private void MenuClicked(GameObject sender) {
        // A click on the open tab or on a gray tab does nothing.
        if (selectIndex == menuBtns.IndexOf(sender) || GrayCtr.IsGray(sender)) {
            return;
        }
        if (selectIndex >= 0) {
            panels[selectIndex].SetActive(false);
            U3DUtil.FindChild(menuBtns[selectIndex], "Selected").SetActive(false);
        }

        selectIndex = menuBtns.IndexOf(sender);
        U3DUtil.FindChild(menuBtns[selectIndex], "Selected").SetActive(true);
        panels[selectIndex].SetActive(true);
    }

    /// <summary>
    /// Rebuilds the info panel buttons from scratch in a fixed order: return, then chat at level 20
    /// or above. CrossWarFinalMatch adds its buttons after these and derives their indices from
    /// that count.
    /// </summary>
    public void ClearButtons() {
        infoPanel.ClearButton();
        // 返回
        infoPanel.AddButton(returnTex, delegate(int index) {
            // The cross_war_panel attribute is set to 1 before the close-scene command is sent.
            ME.user.Set("cross_war_panel", LPCValueFactory.Create(1));
            Operation.CmdCrossCloseScene.Go();
        });

        if (ME.user.QueryAttrib("level") >= 20) {
            // 战场聊天
            infoPanel.AddButton(chatTex, delegate(int index) {
                TypeChatDialog.ShowChatDialog(L.CHATDIALOG_1, delegate(string text, int sandType) {
                    OnSend(text, sandType);
                });
                // Choosing chat leaves player-info mode and shows the latest chat at the bottom.
                isChat = true;
                ShowInfo(ChatUIM.chatMsg);
                infoPanel.scrollText.ShowLastText();
            });;
        }
    }

    /// <summary>
    /// After trimming, the two-character sequence backslash-n is removed; the C# literal "\\n" is
    /// not a newline. Text that ends up empty is not sent. A non-empty canSay reason blocks
    /// sending, and is shown in the panel, except when sandType is 1.
    /// </summary>
    private void OnSend(string text, int sandType) {
        text = text.Trim();
        text = text.Replace("\\n", string.Empty);
        if (string.IsNullOrEmpty(text)) {
            return;
        }
        string reason = ChatUIM.canSay;
        if (!string.IsNullOrEmpty(reason) && sandType != 1) {
            infoPanel.AddString(reason);
            return;
        }
        ChatUIM.Send(text, sandType);
    }

    /// <summary>
    /// Both overloads replace the panel text, but scroll to the last line only in chat mode.
    /// </summary>
    public void ShowInfo(string msg) {
        infoPanel.UpdateText(msg);
        if (isChat) {
            infoPanel.scrollText.ShowLastText();
        }
    }
    
    public void ShowInfo(List<string> msg) {
        infoPanel.UpdateText(msg);
        if (isChat) {
            infoPanel.scrollText.ShowLastText();
        }
    }
}
