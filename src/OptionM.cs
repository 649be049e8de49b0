// 客户端的选项
public static class OptionM
{
    // 审核模式: 不显示敏感的 NPC
    public static bool gappMode;
}
