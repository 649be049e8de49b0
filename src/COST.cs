// 固定的花费 (钻石)
public static class COST
{
    // 魔器降级
    public const int DEGRADE_DEVIL_COST = 50;
}
