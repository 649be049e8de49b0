/*
 * Writes a numbered client tracking point to the Unity console.
 */
using UnityEngine;

// 客户端的打点日志: 记下玩家走到的环节号
public static class ClientLogUtil
{
    public static void Log(int id)
    {
        Debug.Log("client log: " + id);
    }
}
