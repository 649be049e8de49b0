using UnityEngine;

// 物体上的提示特效: 载入后放到父物体下并播放, 之前的特效去掉
public class EffectHintTool : MonoBehaviour
{
    public GameObject effectOb;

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
        ResourceCtr.DownLoad(path, delegate(Object prefab)
        {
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
    }
}
