/*
 * Play turns on emission for every ParticleSystem under the object, plays any Animation, and
 * dispatches WaitEnd. WaitEnd polls U3DUtil.IsAniEnd each frame from the start time and then
 * destroys the object. The played flag keeps Start from repeating an earlier Play.
 */
using System.Collections;
using UnityEngine;

// 一次的特效: 放出粒子与动画, 放完即销毁; 没有被放过的在 Start 时自己放
public class ActionEffectCtl : MonoBehaviour
{
    private bool played;

    void Start()
    {
        if (!played)
            Play();
    }

    public void Play()
    {
        played = true;
        foreach (ParticleSystem ps in U3DUtil.GetComponentsInChildren<ParticleSystem>(gameObject))
            ps.enableEmission = true;
        if (animation != null)
            animation.Play();
        Coroutine.DispatchService(WaitEnd(), gameObject);
    }

    private IEnumerator WaitEnd()
    {
        float now = Time.time;
        while (!U3DUtil.IsAniEnd(gameObject, null, now, 1))
            yield return null;
        Destroy(gameObject);
    }
}
