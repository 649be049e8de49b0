using System;

// NPC 的规则
public static class NpcM
{
    // 审核模式下不显示其 NPC 的房间
    private static int[] sensitiveRooms = { 70011 };

    public static bool IsSensitiveNpc(int rno)
    {
        return Array.IndexOf(sensitiveRooms, rno) >= 0;
    }
}
