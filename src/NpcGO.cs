using UnityEngine;

// NPC 的模型
public class NpcGO : CharModel
{
    // 在 parent 下建出 NPC: 以 rid 为名的可移动的根, 模型是其子物体
    public static NpcGO Create(string rid, Transform parent, GameObject prefab)
    {
        GameObject root = new GameObject(rid);
        root.transform.parent = parent;
        NpcGO npc = GameObjectLoader.Instantiate(prefab, root.transform).AddComponent<NpcGO>();
        npc.rid = rid;
        npc.modelID = ModelM.GetModelID(rid);
        return npc;
    }
}
