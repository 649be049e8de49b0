// 道具表: class_id, dbase (LPC 映射: name 等)
public class GameConfig_item : GameConfigTable<GameConfig_item>
{
    public static IRow FindByClassId(int classId)
    {
        return instance.FindByKey("class_id", classId);
    }
}
