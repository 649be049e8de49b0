/*
 * Plays an effect action as a coroutine bound to its owning sequence: wait for effect preloading,
 * start slow motion, play the source-to-target effects, wait for them to end, then stop slow
 * motion. The state becomes PLAYING at start and END through the coroutine's end callback.
 */
using System.Collections;
using UnityEngine;

// 最简的动作: 预载并放出从源到目标的特效, 慢动作中等它们放完
public class EffectAction : IAction
{
    public override string GetName()
    {
        return "effect";
    }

    public override void Play()
    {
        state = ActionState.PLAYING;
        Coroutine.DispatchService(_Play(), OwnerSequence.gameObject, delegate() { state = ActionState.END; });
    }

    private IEnumerator _Play()
    {
        EffectPreLoader.Load();
        while (!EffectPreLoader.IsLoaded)
        {
            yield return null;
        }
        SlowmotionStart();
        IEnumerator e = PlayEffect(source, target, effectIDs, GetName());
        while (e.MoveNext())
        {
            yield return e.Current;
        }
        e = WaitEffectEnd();
        while (e.MoveNext())
        {
            yield return e.Current;
        }
        SlowmotionEnd();
    }

    // 中止: 不再等特效
    public override void Abort()
    {
        EndEffectAction();
    }
}
