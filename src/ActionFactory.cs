/*
 * Server combat rounds are queued and built one at a time into a Scene object whose Sequence
 * children hold the actions and damage. AddRound enqueues a round, switches fighters and combat UI
 * to state 2, and asks CombatLoader to build later. StartScene dequeues the oldest round and
 * builds it, and HasData tells whether any round is still waiting.
 */
using System.Collections.Generic;
using Logic.LPC;
using UnityEngine;

// 服务器推来的回合 (MSG_COMBAT_ROUND) 先存为数据, 上一场景放完后建成场景:
// ([ "nextscene_when_hit" : 0/1, "sequences" : ({ ([ "actions" : ({ ([ "source", "target", "effects" : ({ 特效 id }), "slowmotion" ]) }),
//    "damage" : ([ "rid", "dodge" : 1 或 "fly" : 击飞动画, "die" : 1 ]) ]) }) ])
public static class ActionFactory
{
    private static Queue<LPCMapping> rounds = new Queue<LPCMapping>();

    public static bool HasData
    {
        get { return rounds.Count > 0; }
    }

    // 回合到来: 进入播放 (状态 2), 等上一场景放完再建
    public static void AddRound(LPCMapping round)
    {
        rounds.Enqueue(round);
        FighterController.currState = 2;
        CombatUI.DrawByState(2);
        CombatLoader.DelayBuildScene();
    }

    public static void StartScene()
    {
        // With nothing queued, no Scene is made.
        if (rounds.Count == 0)
        {
            return;
        }
        LPCMapping round = rounds.Dequeue();
        Scene scene = new GameObject("Scene").AddComponent<Scene>();
        // This is true only when the key is present and equals 1; a missing key or 0 gives false.
        scene.nextsceneWhenHit = round["nextscene_when_hit"] != null && round["nextscene_when_hit"].AsInt == 1;
        foreach (LPCValue s in round["sequences"].AsArray)
        {
            GameObject go = new GameObject("Sequence");
            go.transform.parent = scene.transform;
            Sequence seq = go.AddComponent<Sequence>();
            // damage stays null when a sequence has none, and actions are added in their listed
            // order.
            seq.damage = s.AsMapping["damage"] == null ? null : s.AsMapping["damage"].AsMapping;
            foreach (LPCValue a in s.AsMapping["actions"].AsArray)
            {
                seq.actions.Add(Create(seq, a.AsMapping));
            }
            scene.sequences.Add(seq);
        }
    }

    private static IAction Create(Sequence seq, LPCMapping para)
    {
        // Every action is an EffectAction bound to its sequence. slowmotion is set only when
        // given, and each effect id is looked up in GameConfig_effect.
        IAction action = new EffectAction();
        action.OwnerSequence = seq;
        action.SetTarget(para["source"].AsString, para["target"].AsString);
        if (para["slowmotion"] != null)
        {
            action.slowmotion = para["slowmotion"].AsInt;
        }
        foreach (LPCValue id in para["effects"].AsArray)
        {
            action.AddEffect(GameConfig_effect.instance.FindByKey("id", id.AsInt));
        }
        return action;
    }
}
