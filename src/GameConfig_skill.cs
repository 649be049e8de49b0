// 技能表: id, name, type, attrib (属性系)
public class GameConfig_skill : GameConfigTable<GameConfig_skill>
{
}
