// 宠物特技表: id, name, color, learn_point, upgrade_cost, conflict
public class GameConfig_ex_skill : GameConfigTable<GameConfig_ex_skill>
{
}
