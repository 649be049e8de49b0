/*
 * Play returns the handle at once. The model is built inside the load callback, so Model stays
 * null until the prefab loads, and stays null if the load fails.
 */
using UnityEngine;

// 演出: 类 classId 的模型在房间 rno 的第一个驻点 (加 offset) 淡入; Model 在载入后才有
public class Scene_Appear
{
    public GameObject Model;

    public static Scene_Appear Play(GameObject owner, int classId, int rno, Vector3 offset)
    {
        Scene_Appear s = new Scene_Appear();
        ResourceCtr.DownLoad(ModelM.GetModelByClassID(classId), delegate(Object prefab)
        {
            NpcGO npc = NpcGO.Create(classId.ToString(), TaskInstanceMap.FindRoom(rno).transform, prefab as GameObject);
            // Replaces the id that Create looked up from the name string with the one looked up by
            // class id.
            npc.modelID = ModelM.GetModelID(classId);
            GameObject root = npc.transform.parent.gameObject;
            root.transform.position = TaskInstanceArrestPoint.GetPoints(rno)[0] + offset;
            // Set to transparent first, so the model is never shown opaque before the fade's first
            // frame.
            Scene_ModelFadein.SetAlpha(root, 0f);
            Scene_ModelFadein.Play(owner, root);
            s.Model = root;
        });
        return s;
    }
}
