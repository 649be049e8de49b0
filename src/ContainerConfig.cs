/*
 * Tests whether a position string lies on the worn-equipment page.
 */
using Logic;

// 携带的页: 穿着的装备在 141 页
public static class ContainerConfig
{
    public const int EQUIP_PAGE = 141;

    public static bool IS_EQUIP_POS(string pos)
    {
        return Baggage.PageOf(pos) == EQUIP_PAGE;
    }
}
