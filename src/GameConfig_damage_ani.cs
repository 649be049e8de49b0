// 模型的受击动画换上的模型与贴图: model_id, switch_model, switch_texture
public class GameConfig_damage_ani : GameConfigTable<GameConfig_damage_ani>
{
}
