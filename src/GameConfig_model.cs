// 模型表: model_id, base (预制体路径), stand, die, body
public class GameConfig_model : GameConfigTable<GameConfig_model>
{
}
