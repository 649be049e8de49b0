using System.Collections;
using UnityEngine;

// 一次的特效: 放出粒子与动画, 放完即销毁
public class ActionEffectCtl : MonoBehaviour
{
    void Start()
    {
        Play();
    }

    public void Play()
    {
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
