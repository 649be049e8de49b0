// 铁匠铺界面: 开着时背包给装备加改造按钮
public static class BlackSmithUIM
{
    public static bool isOpen;
}
