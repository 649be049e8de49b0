// 宠物表: id, class_id, name, dbase (style 等)
public class GameConfig_ios_pet : GameConfigTable<GameConfig_ios_pet>
{
}
