// 对象的模型表: class_id, model_id
public class GameConfig_object_model : GameConfigTable<GameConfig_object_model>
{
}
