/*
 * Start sets map and bInit, and OnDestroy clears them, so FindRoom depends on a started map
 * object. It looks rooms up by the room number as text, e.g. 70011 as "70011".
 */
using UnityEngine;

// 副本地图: 地图物体上的组件; 房间是以房间号为名的子物体
public class TaskInstanceMap : MonoBehaviour
{
    public static bool bInit;
    public static GameObject map;

    void Start()
    {
        map = gameObject;
        bInit = true;
    }

    void OnDestroy()
    {
        bInit = false;
        map = null;
    }

    public static GameObject FindRoom(int rno)
    {
        return U3DUtil.FindChild(map, rno.ToString());
    }
}
