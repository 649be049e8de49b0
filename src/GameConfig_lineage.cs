// 职业系表: id, name, rarity
public class GameConfig_lineage : GameConfigTable<GameConfig_lineage>
{
}
