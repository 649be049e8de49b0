/*
 * Awake makes the component the static singleton. Start builds the buttons once from the baggage
 * as it is then, so pets carried later get no button.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

// 选择角色: 玩家自己或一只宠物, 各一个按钮 (以 rid 为名); 选中即设 BaggageUI.player 并通知
public class PlayerSelector : MonoBehaviour
{
    public delegate void PlayerSelectedHook(string rid);

    public event PlayerSelectedHook playerSelected;

    /// <summary>
    /// Points to the most recently awakened selector.
    /// </summary>
    public static PlayerSelector singleton;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        // Takes the carried pets from baggage page 2, then puts the user first so the user's
        // button is created first.
        List<Property> players = new List<Property>(ME.user.baggage.GetPageCarry(2).Values);
        players.Insert(0, ME.user);
        foreach (Property p in players)
        {
            string rid = p.GetRid();
            UILabel label = NGUITools.AddChild<UILabel>(gameObject);
            label.name = rid;
            label.text = p.GetName();
            // rid is a new local for each pass of the loop, so each button reports its own object.
            // BaggageUI.player is set before any subscriber runs.
            label.gameObject.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
            {
                BaggageUI.player = rid;
                if (playerSelected != null)
                    playerSelected(rid);
            };
        }
    }
}
