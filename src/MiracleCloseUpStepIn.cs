// 卡片 (奇迹) 登场的特写: 放完时 IsEnd 为真
public static class MiracleCloseUpStepIn
{
    public static bool IsEnd = true;
}
