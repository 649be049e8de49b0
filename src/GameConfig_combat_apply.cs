// 战斗中技能 (skill_id) 或道具 (class_id) 的目标: target (enemy, friend, self), died (1 只对倒下的)
public class GameConfig_combat_apply : GameConfigTable<GameConfig_combat_apply>
{
}
