// 脚本公式
public static class ScriptM
{
    public static T Formula<T>(string name, params object[] args)
    {
        switch (name)
        {
            case "EFFECT_NEED_CAMP_ROTATE":
                // 有朝向的特效 (id 2000-2999) 按阵营转向
                return (T)(object)((int)args[0] / 1000 == 2);
        }
        return default(T);
    }
}
