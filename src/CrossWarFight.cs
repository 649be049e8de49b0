/*
 * Shows a live cross-server fight: title, round and countdown labels, two CrossWarFightTeam rows
 * and an info panel of its own with return and chat buttons. Like CrossWar it defers setup through
 * Scheduler.Call, and it reads CrossWar.singleton for textures and the shared isChat flag, so
 * CrossWar's Awake callback must already have run. Start loads the next fight time and both teams,
 * then reloads labels and teams each time the fighting-detail message arrives. OnEnable resets the
 * countdown target and the chat view whenever the panel is shown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

// 跨服战斗场景
public class CrossWarFight : MonoBehaviour {
    public UILabel title;
    public UILabel time;
    public UILabel round;
    public CrossWarFightTeam team1;
    public CrossWarFightTeam team2;
    public ScrollInfoPanel infoPanel;

    public static CrossWarFight singleton;

    /// <summary>
    /// Absolute server time of the next fight; Update subtracts the current server time from it.
    /// </summary>
    private int nextTime;
    /// <summary>
    /// Indexed directly by CrossWarM.GetFightingRound(), so rounds 0 to 5 each have an entry.
    /// </summary>
    private string[] roundName = new string[] { L.CrossWarFight_3, L.CrossWarFight_4, L.CrossWarFight_5, L.CrossWarFight_6, L.CrossWarFight_7, L.CrossWarFight_7 };

    void Awake() {
        Scheduler.Call(delegate() {
            singleton = this;

            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(prefab, transform);
            infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
            infoPanel.scrollText.maxWidth = 600;

            // 返回
            infoPanel.AddButton(CrossWar.singleton.returnTex, delegate(int index) {
                // Returning stops watching, hides this panel and hands the chat view back to
                // CrossWar's info panel.
                Operation.CmdCrossCancleLookOn.Go();
                gameObject.SetActive(false);

                CrossWar.singleton.isChat = true;
                CrossWar.singleton.ShowInfo(ChatUIM.chatMsg);
            });

            // 聊天
            if (ME.user.QueryAttrib("level") >= 20) {
                // The chat button is added only at level 20 or above, so it follows the return
                // button.
                infoPanel.AddButton(CrossWar.singleton.chatTex, delegate(int index) {
                    TypeChatDialog.ShowChatDialog(L.CHATDIALOG_1, delegate(string text, int sandType) {
                        OnSend(text, sandType);
                    });
                    CrossWar.singleton.isChat = true;
                    infoPanel.UpdateText(ChatUIM.chatMsg);
                    infoPanel.scrollText.ShowLastText();
                });
            }

            InitLabel();
            ChatRoomM.eventNewChat += new ChatRoomM.NewChatHook(OnNewChat);
        });
    }

    private void OnNewChat(LPCValue msg) {
        // Chat refreshes this panel only while it is visible and chat mode is on.
        if (CrossWar.singleton.isChat && gameObject.activeInHierarchy) {
            infoPanel.UpdateText(ChatUIM.chatMsg);
            infoPanel.scrollText.ShowLastText();
        }
    }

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

    void Start() {
        Scheduler.Call(delegate() {
            nextTime = CrossWarM.GetNextFightingTime();
            InitPlayers();

            // CrossWar registers the same message under its own instance id, so both objects are
            // notified.
            MsgM.RegisterDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString(),
                delegate(string cmd, LPCValue para) {
                    // While the user has COMBAT status the earlier countdown target is kept;
                    // otherwise it is reloaded.
                    if (!ME.user.status.CheckStatus("COMBAT")) {
                        nextTime = CrossWarM.GetNextFightingTime();
                    }
                    InitLabel();
                    InitPlayers();
                });
        });
    }

    void OnEnable() {
        // Each time the panel is shown, the timer target is reloaded and the view returns to chat.
        nextTime = CrossWarM.GetNextFightingTime();
        CrossWar.singleton.isChat = true;
        infoPanel.UpdateText(ChatUIM.chatMsg);
        infoPanel.scrollText.ShowLastText();
    }

    void OnDestroy() {
        MsgM.RemoveDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString());
        ChatRoomM.eventNewChat -= new ChatRoomM.NewChatHook(OnNewChat);
    }

    /// <summary>
    /// Coroutine: after five seconds it clears CrossWar.isFighting and hides the panel.
    /// </summary>
    private IEnumerator ClosePanel() {
        yield return new WaitForSeconds(5);
        CrossWar.isFighting = false;
        gameObject.SetActive(false);
    }

    void Update() {
        // Worked example: 125 seconds left shows minutes 02 and seconds 05. Minutes are not
        // wrapped, so 3600 shows 60. The rest stage text takes priority over the countdown.
        int time = nextTime - Communicate.ServerTime;
        if (CrossWarM.GetRoundStage() == "rest") {
            this.time.text = L.CrossWarFight_9;
        }
        else if (time <= 0) {
            this.time.text = string.Format(L.CrossWarFight_1);
        }
        else {
            this.time.text = string.Format(L.CrossWarFight_2, (time / 60).ToString("D2"), (time % 60).ToString("D2"));
        }
    }

    private void InitLabel() {
        title.text = string.Format(L.CrossWarFight_8, CrossWarM.GetGroupName());
        round.text = roundName[CrossWarM.GetFightingRound()];
    }

    private void InitPlayers() {
        // With no fight detail, both teams keep whatever they last showed.
        LPCValue fighting = CrossWarM.GetCrossFightingDetail();
        if (fighting == null) {
            return;
        }

        // When reversed, side 2 is drawn as team1. The side id passed along stays the real one, so
        // death and result lookups still match the data.
        if (CrossWarM.IsReverseFormation()) {
            team1.SetData(2, fighting.AsMapping["dist2"].AsString, fighting.AsMapping["formation2"]);
            team2.SetData(1, fighting.AsMapping["dist1"].AsString, fighting.AsMapping["formation1"]);
        }
        else {
            team1.SetData(1, fighting.AsMapping["dist1"].AsString, fighting.AsMapping["formation1"]);
            team2.SetData(2, fighting.AsMapping["dist2"].AsString, fighting.AsMapping["formation2"]);
        }
    }
}
