/*
 * Play starts a coroutine on this object that starts each action and waits for it to end before
 * starting the next. damage holds the target rid and optional dodge, fly and die entries.
 * PlayDamage starts either the dodge or the fly, never both.
 */
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using UnityEngine;

// 场景中的一段: 依次放其动作; 命中时目标按回合所说闪避或被击飞
public class Sequence : MonoBehaviour
{
    public List<IAction> actions = new List<IAction>();
    public LPCMapping damage;

    public void Play()
    {
        Coroutine.DispatchService(_Play(), gameObject);
    }

    private IEnumerator _Play()
    {
        foreach (IAction action in actions)
        {
            action.Play();
            // Checked once a frame.
            while (!action.IsEnd())
            {
                yield return null;
            }
        }
    }

    // 动作都已放完, 目标也不再闪避或飞着
    public bool IsEnd
    {
        get
        {
            foreach (IAction action in actions)
            {
                if (!action.IsEnd())
                {
                    return false;
                }
            }
            // Without damage, the sequence ends when its actions do.
            if (damage == null)
            {
                return true;
            }
            // The fighter is looked up by rid on every check.
            Char fighter = Rid.FindObjectByRid(damage["rid"].AsString) as Char;
            return !FlyDamageCtr.CheckFly(fighter) && FighterController.FindController(fighter).GetComponent<DodgeCtr>().IsEnd;
        }
    }

    public void PlayDamage()
    {
        if (damage == null)
        {
            return;
        }
        string rid = damage["rid"].AsString;
        // dodge is checked first, so a fly entry is ignored when dodge is present.
        if (damage["dodge"] != null)
        {
            FighterController.FindController(Rid.FindObjectByRid(rid) as Char).GetComponent<DodgeCtr>().StartPlay();
        }
        else if (damage["fly"] != null)
        {
            // die counts only when present and equal to 1.
            FlyDamageCtr.Play(BattleField.FindFighterGameObject(rid), damage["fly"].AsString, damage["die"] != null && damage["die"].AsInt == 1);
        }
    }
}
