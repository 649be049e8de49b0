/*
 * Draws the finals bracket: eight server slots per page joined by seven result lines, with paging,
 * round text, and info-panel buttons to view a selected server's distribution or bet on it. Setup
 * in Awake is deferred through Scheduler.Call; if the finals have not started, the object is
 * hidden and no hooks are registered. InitServers creates the slots and lines once. ShowServers
 * refills them after paging or a final-result message, while look-on and bet updates only refresh
 * the slots. The buttons added here come after CrossWar's own, so their indices are computed from
 * btnSum.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class CrossWarFinalMatch : MonoBehaviour {
    /// <summary>
    /// One page of eight servers has 4 + 2 + 1 = 7 matches, which matches the seven lines.
    /// </summary>
    private const int PAGE_SIZE = 8;

    public UILabel title;
    public UILabel round;
    public UILabel pageLabel;

    public Texture viewTex;
    public Texture gameTex;
    public Texture gemTex;

    // 冠军无人旗帜
    public GameObject win1;
    public GameObject win2;

    // 选手
    public GameObject serverParent;
    private List<FinalMatchServer> servers;

    // 连线
    public GameObject linesParent;
    private List<FinalMatchLine> lines;

    // 翻页按钮
    public GameObject pageUp;
    public GameObject pageDown;

    /// <summary>
    /// Set in ShowServers: 1 in last-four mode, otherwise the server count divided by PAGE_SIZE.
    /// </summary>
    private int totolPage;
    private int page = 0;

    /// <summary>
    /// Total info-panel buttons after InitButtons. At level 20 or above these are return, chat,
    /// view and bet (4); below that, chat is absent (3). btnSum - 2 is therefore view and btnSum -
    /// 1 is bet.
    /// </summary>
    private int btnSum;

    public static CrossWarFinalMatch singleton;

    void Awake() {
        Scheduler.Call(delegate() {
            singleton = this;

            if (ME.user.QueryAttrib("level") >= 20) {
                btnSum = 4;
            }
            else {
                btnSum = 3;
            }

            if (!CrossWarM.IsFinalMatch()) {
                gameObject.SetActive(false);
                return;
            }

            // The last-four stage shows the win2 flag with its own text; earlier stages show win1.
            if (CrossWarM.IsLastFourMatch()) {
                win1.SetActive(false);
                win2.SetActive(true);
                win2.GetComponentInChildren<UILabel>().text = L.CrossWarFinalMatch_12;
            }
            else {
                win1.SetActive(true);
                win2.SetActive(false);
                win1.GetComponentInChildren<UILabel>().text = L.CrossWarFinalMatch_13;
            }

            pageUp.GetComponent<CButton>().ClickHandler += PageUp;
            pageDown.GetComponent<CButton>().ClickHandler += PageDown;

            ShowRoundInfo();
            InitServers();

            // Changes to the user's cross_look_on field refresh the look-on marks on every slot.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                new string[] { "cross_look_on" }, new Task(UpdateLookOn));

            MsgM.RegisterDoneHook("msg_cross_bet_on", gameObject.GetInstanceID().ToString(),
                new MsgHook(UpdateBetOn));
            MsgM.RegisterDoneHook("msg_cross_final_result", gameObject.GetInstanceID().ToString(),
                delegate(string cmd, LPCValue para) {
                    ShowServers();
          });
        });
    }

    void Start() {
        Scheduler.Call(delegate() {
            InitButtons();
            ShowServers();
        });
    }

    void OnDestroy() {
        Scheduler.Call(delegate() {
            // The dbase trigger is removed only while a user is in game.
            if (ME.isInGame) {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
            MsgM.RemoveDoneHook("msg_cross_bet_on", gameObject.GetInstanceID().ToString());
            MsgM.RemoveDoneHook("msg_cross_final_result", gameObject.GetInstanceID().ToString());
        });
    }
    
    void OnEnable() {
        // Returns while CrossWar's deferred Awake has not yet published its singleton. Otherwise
        // the buttons are rebuilt, because CrossWar's info panel is shared with the other tabs.
        if (CrossWar.singleton == null) {
            return;
        }

        InitButtons();
        
        CrossWar.singleton.isChat = true;
        CrossWar.singleton.ShowInfo(ChatUIM.chatMsg);
    }
    
    void OnDisable() {
        // Clearing the static selection means the view and bet handlers return early until a slot
        // is picked again.
        if (FinalMatchServer.selectedItem != null) {
            FinalMatchServer.selectedItem.SetSelected(false);
        }
        FinalMatchServer.selectedItem = null;
    }

    private void UpdateLookOn(object para, System.Object[] list) {
        foreach (var item in servers) {
            item.SetLookOn();
        }
    }

    // 刷新当前轮数
    private void ShowRoundInfo() {
        // Worked example: rest = 16 formats the result count, 16 and 8 into CrossWarFinalMatch_1.
        // A rest of 3 or 4 shows CrossWarFinalMatch_2, and 2 or less shows CrossWarFinalMatch_3.
        int rest = CrossWarM.GetFinalRestNum();
        if (rest > 4) {
            round.text = "[b6ff83]" + string.Format(L.CrossWarFinalMatch_1, CrossWarM.GetFinalResult().AsArray.Count, rest, rest / 2);
        }
        else if (rest > 2) {
            round.text = "[b6ff83]" + L.CrossWarFinalMatch_2;
        }
        else {
            round.text = "[b6ff83]" + L.CrossWarFinalMatch_3;
        }
        title.text = string.Format(L.CrossWarFinalMatch_4, CrossWarM.GetGroupDesc().AsMapping["group"].AsString);
    }

    // 刷新竞猜
    private void UpdateBetOn(string cmd, LPCValue para) {
        foreach (var item in servers) {
            item.SetGameble();
        }
    }

    public void InitButtons() {
        CrossWar.singleton.ClearButtons();
        // 查看服务器分布
        CrossWar.singleton.InfoPanel.AddButton(viewTex, delegate(int index) {
            if (FinalMatchServer.selectedItem == null) {
                return;
            }
            Operation.CmdCrossMarkLookOnDist.Go(FinalMatchServer.selectedItem.serverName);
        });

        // 竞猜
        int rest = CrossWarM.GetFinalRestNum();
        if (rest > 1) {
            rest = (int)Mathf.Log(rest, 2) - 1;
        }
        // The handler captures v and rest, so its costs reflect the round at the time InitButtons
        // last ran.
        LPCValue v = CrossWarM.GetBetOnDesc();
        CrossWar.singleton.InfoPanel.AddButton(gameTex, delegate(int index) {
            if (FinalMatchServer.selectedItem == null) {
                return;
            }
            MenuFactory.ShowBoolDialog(string.Format(
                L.CrossWarFinalMatch_5,
                v.AsArray[rest].AsMapping["gem"].AsInt,
                CrossWarM.GetServerName(FinalMatchServer.selectedItem.serverName),
                "[b6ff83]",
                v.AsArray[rest].AsMapping["money"].AsInt,
                v.AsArray[rest].AsMapping["other"].AsInt), string.Empty, delegate(GameObject dialog) {
                    // The gem check happens only after confirmation. Too few gems opens the
                    // recharge dialog and no bet is sent; a sent bet disables the bet button.
                    if (ME.user.QueryAttrib("gem") < v.AsArray[rest].AsMapping["gem"].AsInt) {
                        MenuFactory.ShowRechargeDialog();
                        return;
                    }

                    Operation.CmdCrossBetOn.Go(FinalMatchServer.selectedItem.serverName);
                    CrossWar.singleton.InfoPanel.EnableButton(index, false, true);
                    return;
                });
        });
        // The gem cost is drawn on the last button, which is the bet button.
        CrossWar.singleton.InfoPanel.SetButtonCost(btnSum - 1, v.AsArray[rest].AsMapping["gem"].AsInt, gemTex);

        // Both buttons start disabled. EnableButtons reads selectedItem.serverName, so it needs a
        // selected slot.
        DisableButtons();
    }

    public void EnableButtons() {
        CrossWar.singleton.InfoPanel.EnableButton(btnSum - 2, true, false);
        CrossWar.singleton.InfoPanel.EnableButton(btnSum - 1, CrossWarM.CanBetOn(FinalMatchServer.selectedItem.serverName), false);
    }

    public void DisableButtons() {
        CrossWar.singleton.InfoPanel.EnableButton(btnSum - 2, false, false);
        CrossWar.singleton.InfoPanel.EnableButton(btnSum - 1, false, false);
    }

    /// <summary>
    /// PageUp moves to the next page and stops at the last one. Afterwards each paging button is
    /// grayed at its end. For example, with totolPage 4, going from page 2 to 3 grays pageUp.
    /// </summary>
    private void PageUp(GameObject sender) {
        if (page >= totolPage - 1) {
            return;
        }
        page++;
        if (page <= 0) {
            GrayCtr.StartGray(pageDown);
        }
        else {
            GrayCtr.StopGray(pageDown);
        }
        if (page >= totolPage - 1) {
            GrayCtr.StartGray(pageUp);
        }
        else {
            GrayCtr.StopGray(pageUp);
        }

        ShowServers();
    }

    /// <summary>
    /// The mirror of PageUp: it stops at page 0 and then recomputes both gray states the same way.
    /// </summary>
    private void PageDown(GameObject sender) {
        if (page <= 0) {
            return;
        }
        page--;

        if (page <= 0) {
            GrayCtr.StartGray(pageDown);
        }
        else {
            GrayCtr.StopGray(pageDown);
        }
        if (page >= totolPage - 1) {
            GrayCtr.StartGray(pageUp);
        }
        else {
            GrayCtr.StopGray(pageUp);
        }

        ShowServers();
    }

    /// <summary>
    /// Expects children named Server0 to Server7 under serverParent and Line0 to Line6 under
    /// linesParent.
    /// </summary>
    private void InitServers() {
        // 初始化选手
        servers = new List<FinalMatchServer>();
        for (int i = 0; i < PAGE_SIZE; i++) {
            GameObject obj = U3DUtil.FindChild(serverParent, "Server" + i);
            FinalMatchServer fms = obj.AddComponent<FinalMatchServer>();
            servers.Add(fms);
        }

        // 初始化连线
        lines = new List<FinalMatchLine>();
        for (int i = 0; i < 7; i++) {
            GameObject obj = U3DUtil.FindChild(linesParent, "Line" + i);
            FinalMatchLine fml = obj.AddComponent<FinalMatchLine>();
            lines.Add(fml);
        }
    }

    private void ShowServers() {
        if (CrossWarM.IsLastFourMatch()) {
            totolPage = 1;
            // 显示最后四强
            List<string> names = CrossWarM.GetFinalServerByRound(8);
            List<int> loseIndex = CrossWarM.GetFinalServer(8);
            // Unless exactly eight names come back, the method returns before the slots, page
            // label and lines are updated.
            if (names.Count != PAGE_SIZE) {
                return;
            }
            for (int i = 0; i < PAGE_SIZE; i++) {
                servers[i].SetServer(names[i]);
                servers[i].SetLose(loseIndex[i]);
            }
        }
        else {
            // Worked example: 32 servers give 4 pages. On page 1, slot 3 reads schedule entry 8 ×
            // 1 + 3 = 11, which is also the index passed to SetLose.
            totolPage = CrossWarM.GetFinalServerNum() / PAGE_SIZE;
            LPCValue schedule = CrossWarM.GetFinalSchedule();
            for (int i = 0; i < PAGE_SIZE; i++) {
                string sn = schedule.AsArray[PAGE_SIZE * page + i].AsString;
                servers[i].SetServer(sn);
                servers[i].SetLose(PAGE_SIZE * page + i);
            }
        }
        // The page label is 1-based.
        pageLabel.text = string.Format(L.CrossWarFinalMatch_7, page + 1, totolPage);

        ShowLines();
    }

    /// <summary>
    /// Line i shows result i from GetFinalResult; any lines beyond that list are reset to 0.
    /// </summary>
    private void ShowLines() {
        List<int> started = GetFinalResult();
        for (int i = 0; i < lines.Count; i++) {
            FinalMatchLine fml = lines[i];
            if (i < started.Count) {
                fml.SetResult(started[i]);
            }
            else {
                fml.SetResult(0);
            }
        }
    }

    // 0为未开始比赛
    private List<int> GetFinalResult() {
        List<int> result = new List<int>();
        for (int i = 0; i < lines.Count; i++) {
            result.Add(0);
        }
        List<int> all = CrossWarM.GetFinalServer(PAGE_SIZE);
        // index 为服务器下标
        for (int i = 0; i < PAGE_SIZE; i++) {
            int index = page * PAGE_SIZE + i;
            if (CrossWarM.IsLastFourMatch()) {
                // In last-four mode the slot's server index comes from the GetFinalServer(8) list
                // instead of the page position.
                index = all[i];
            }

            // Worked example: with totolPage 4, the lists are requested for 16, 8 and 4. Slot 5,
            // if found in all three, sets result[2] = 1, then result[5] = -1 (5 % 4 < 2), then
            // result[6] = 1 (5 % 8 ≥ 4).
            List<int> lose = CrossWarM.GetFinalServer(totolPage * PAGE_SIZE / 2);
            if (lose.Contains(index)) {
                if (i % 2 == 0) {
                    result[i / 2] = -1;
                }
                else {
                    result[i / 2] = 1;
                }
            }
            else {
                continue;
            }
            lose = CrossWarM.GetFinalServer(totolPage * PAGE_SIZE / 4);
            if (lose.Contains(index)) {
                if (i % 4 < 2) {
                    result[4 + i / 4] = -1;
                }
                else {
                    result[4 + i / 4] = 1;
                }
            }
            else {
                continue;
            }
            lose = CrossWarM.GetFinalServer(totolPage * PAGE_SIZE / 8);
            if (lose.Contains(index)) {
                if (i % 8 < 4) {
                    result[6] = -1;
                }
                else {
                    result[6] = 1;
                }
            }
        }

        return result;
    }
}
