// 怪物的属性系
public static class MonsterStyle
{
    // 中文名: L 的 MonsterStyle_<style>
    public static string GetStyleCN(int style)
    {
        return L._("MonsterStyle_" + style);
    }
}
