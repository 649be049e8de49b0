// 神器表: id, god_rank
public class GameConfig_god_equip : GameConfigTable<GameConfig_god_equip>
{
}
