// 战斗状态: status_id, font, closeup, closeup_delay, is_no_animation, apply_effect, apply_effect_len, effect_name, hung_point, hung_style, effect_animation_name, model_id (类 id), texture, replace, clear_effect, clear_effect_len
public class GameConfig_combat_status : GameConfigTable<GameConfig_combat_status>
{
}
