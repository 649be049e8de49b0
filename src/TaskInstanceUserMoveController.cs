using UnityEngine;

// 副本中玩家的移动: 在 denyTime 之前不许走
public static class TaskInstanceUserMoveController
{
    public static float denyTime;

    // 从现在起禁止移动 time 秒 (0 即可以走)
    public static void DenyMove(float time)
    {
        denyTime = Time.time + time;
    }
}
