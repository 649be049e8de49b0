// 死亡动画换上的模型与贴图: id, switch_model, switch_texture
public class GameConfig_die_ani : GameConfigTable<GameConfig_die_ani>
{
}
