// 副本中的自动战斗
public static class InstanceAutoCombat
{
    // 是否自动战斗
    public static bool auto;
}
