/*
 * Formula picks a case by name and casts the boxed result to T. T must match the boxed type, and
 * an unknown name leaves ret null.
 */
using Logic;

// 按名字算的公式
public static class ScriptM
{
    public static T Formula<T>(string name, params object[] args)
    {
        object ret = null;
        switch (name)
        {
            // 合成迪亚波罗的钻石: 玩家等级 × 5
            case "CALC_GEM_COST_FOR_COMPOSE_PET":
                ret = ME.user.QueryAttrib("level") * 5;
                break;
            // 有朝向的特效 (id 2000-2999) 按阵营转向
            case "EFFECT_NEED_CAMP_ROTATE":
                // Integer division: 2500 / 1000 = 2 gives true; 1999 gives 1, so false.
                ret = (int)args[0] / 1000 == 2;
                break;
        }
        return (T)ret;
    }
}
