/*
 * The flag loads asynchronously and is parented to the first child of the room's 驻点 object.
 */
using UnityEngine;

// 演出: 在房间的第一个驻点插上旗帜 (EffectPrefabs/ep_flag_<type>)
public static class Scene_Arraw
{
    public static void ShowFlag(int rno, int type)
    {
        ResourceCtr.DownLoad("EffectPrefabs/ep_flag_" + type, delegate(Object prefab)
        {
            GameObject flag = GameObjectLoader.Instantiate(prefab as GameObject, TaskInstanceMap.FindRoom(rno).transform.Find("驻点").GetChild(0));
            // Zero local position puts the flag exactly on the point.
            flag.transform.localPosition = Vector3.zero;
        });
    }
}
