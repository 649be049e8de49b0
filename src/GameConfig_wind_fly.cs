// 击飞表: damage_ani, 各阶段 (up, up_stop, down, down_stop, back) 的动画名与 <阶段>_time (毫秒, -1 不等)
public class GameConfig_wind_fly : GameConfigTable<GameConfig_wind_fly>
{
}
