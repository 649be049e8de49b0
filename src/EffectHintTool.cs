/*
 * Keeps at most one hint effect per owner. AttachEffect destroys the current effect and starts an
 * asynchronous load, and the load callback instantiates only if no later AttachEffect or
 * DetachEffect has bumped request.
 */
using UnityEngine;

// 物体上的提示特效: 载入后放到父物体下并播放, 之前的特效去掉 (还在载入的也作废)
public class EffectHintTool : MonoBehaviour
{
    public GameObject effectOb;
    // 最近一次 Attach/Detach 的序号, 载入回来时不是它的即作废
    private int request;

    public static EffectHintTool Get(GameObject owner)
    {
        EffectHintTool tool = owner.GetComponent<EffectHintTool>();
        return tool != null ? tool : owner.AddComponent<EffectHintTool>();
    }

    public void AttachEffect(string path, Transform parent, Vector3 localPos = default(Vector3))
    {
        if (effectOb != null)
            Destroy(effectOb);
        effectOb = null;
        // Example: a first AttachEffect takes 1 and a second takes 2, so when load 1 returns it
        // sees 2 and is dropped.
        int my = ++request;
        ResourceCtr.DownLoad(path, delegate(Object prefab)
        {
            if (my != request)
                return;
            effectOb = GameObjectLoader.Instantiate(prefab as GameObject, parent);
            effectOb.transform.localPosition = localPos;
            if (effectOb.animation != null)
                effectOb.animation.Play();
        });
    }

    public void DetachEffect()
    {
        if (effectOb != null)
            Destroy(effectOb);
        effectOb = null;
        // Bumping the counter also cancels a load that is still in flight.
        request++;
    }
}
