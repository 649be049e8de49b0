/*
 * Scans every damage animation row for the given model and gathers the models and textures its
 * hits switch to.
 */
using System.Collections.Generic;

// 受击动画: 模型的受击动画换上的模型与贴图 (GameConfig_damage_ani)
public static class DamageAniM
{
    public static void GetRelateModelsAndTextures(int model, out List<int> models, out List<string> textures)
    {
        models = new List<int>();
        textures = new List<string>();
        foreach (IRow row in GameConfig_damage_ani.instance.Values)
        {
            if (row.Query<int>("model_id") != model)
                continue;
            // A switch_model of zero or less and an empty switch_texture mean no switch;
            // duplicates across rows are kept.
            if (row.Query<int>("switch_model") > 0)
                models.Add(row.Query<int>("switch_model"));
            if (row.Query<string>("switch_texture").Length > 0)
                textures.Add(row.Query<string>("switch_texture"));
        }
    }
}
