// 玩家的模型
public class UserGO : CharModel
{
}
