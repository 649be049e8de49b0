using Logic;
using Logic.LPC;

// 菜单: 当前的菜单取自 ME.dbase 的 "current_menu"
public static class MenuM
{
    public static LPCValue CurrMenu;

    public static void Parse()
    {
        CurrMenu = ME.dbase.Query("current_menu");
    }
}
