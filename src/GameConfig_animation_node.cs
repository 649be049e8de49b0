// 动画片段的事件节点: clip, start_func, start_para, end_func, end_para
public class GameConfig_animation_node : GameConfigTable<GameConfig_animation_node>
{
}
