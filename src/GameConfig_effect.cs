// 特效表: id, effect_name, miracle, is_decide_end, hung_style (0 挂源, 1 挂目标), need_rotate, animation
public class GameConfig_effect : GameConfigTable<GameConfig_effect>
{
}
