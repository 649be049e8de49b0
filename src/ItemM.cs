// 道具类
public static class ItemM
{
    public static string GetItemName(int classId)
    {
        return PropertyM.BasicQuery(classId, "name").AsString;
    }
}
