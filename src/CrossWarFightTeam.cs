/*
 * Fills one side of the fight view: a server label, a row of player slots, the current fighter
 * card and a WIN or LOSE mark. It reads a formation list of player keys and looks each one up
 * through CrossWarM. Components are added the first time SetData runs, which is detected by the
 * win label still being null.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class CrossWarFightTeam : MonoBehaviour {
    public GameObject fighter;
    public List<GameObject> players;
    public UILabel serverLabel;
    /// <summary>
    /// Also serves as the initialized flag: it stays null until Init has run.
    /// </summary>
    private UILabel win;

    public int id;
    private string server;
    private LPCValue playerData;

    /// <summary>
    /// Adds the card components at runtime and finds the win label under the fighter's child named
    /// Win.
    /// </summary>
    private void Init() {
        fighter.AddComponent<CrossWarFighter>();
        foreach (var item in players) {
            item.AddComponent<CrossWarPlayer>();
        }
        win = U3DUtil.FindChild(fighter, "Win").GetComponent<UILabel>();
        win.text = string.Empty;
    }

    public void SetData(int id, string name, LPCValue v) {
        if (win == null) {
            Init();
        }

        this.id = id;
        server = name;
        playerData = v;

        serverLabel.text = "[46bfb8]" + CrossWarM.GetServerName(name) + L.CrossWarFightTeam_1;
        for (int i = 0; i < players.Count; i++) {
            CrossWarPlayer p = players[i].GetComponent<CrossWarPlayer>();
            // The formation array is read by slot index, so it needs at least players.Count
            // entries. A slot with no player data is skipped and keeps its previous content.
            LPCValue player = CrossWarM.GetPlayerData(server, playerData.AsArray[i].AsString);
            if (player == null) {
                continue;
            }

            bool isDead = CrossWarM.IsPlayerDead(player.AsMapping["rid"].AsString, i, id);
            p.SetData(player, isDead);

            // && binds tighter than ||, so the slot equal to the round is the fighter, and round 5
            // picks the last slot. For example, with five slots, round 5 selects i = 4.
            if (i == CrossWarM.GetFightingRound() || CrossWarM.GetFightingRound() == 5 && i == players.Count - 1) {
                fighter.GetComponent<CrossWarFighter>().SetFighter(player);
            }
        }

        // 0 clears the mark, -1 shows LOSE and 1 shows WIN; any other value leaves the label
        // unchanged.
        int result = CrossWarM.GetTeamResult(id);
        if (result == 0) {
            win.text = string.Empty;
        }
        else if (result == -1) {
            win.text = "[ffc75a]LOSE";
        }
        else if (result == 1) {
            win.text = "[ffc75a]WIN";
        }
    }
}
