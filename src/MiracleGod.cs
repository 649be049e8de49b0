/*
 * Reads one god's name, active flag and faith level from the user's "miracle/<rank>/" values. The
 * god counts as active only when the value is exactly 1. ME.user must be set before construction.
 */
using Logic;

// 奇迹之神: 玩家的 "miracle/神的等级" 中的名字、是否激活、信仰等级
public class MiracleGod
{
    public string name;
    public bool IsActive;
    public int FaithLevel;

    public MiracleGod(int rank)
    {
        string path = "miracle/" + rank + "/";
        name = ME.user.Query<string>(path + "name");
        IsActive = ME.user.Query<int>(path + "active") == 1;
        FaithLevel = ME.user.Query<int>(path + "faith_level");
    }
}
