// 排行 NPC (战神像) 的模型表: style, name (半身像), 碰撞框、影子、像的位置与大小 (千分之一)
public class GameConfig_rank_npc_model : GameConfigTable<GameConfig_rank_npc_model>
{
}
