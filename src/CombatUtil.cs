/*
 * Swaps a fighter's model and textures. ChangeModel destroys the CharModel under the fighter's
 * controller, instantiates the new prefab in its place and resets the idle animation.
 * ChangeTexture either overwrites every material's texture, keeping each original in the static
 * saved map keyed by material, or appends an overlay material named StatusTexture. ResetTexture
 * undoes both: it destroys those overlays and restores the saved textures. Both work on the
 * fighter object's renderers except shadows.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

// 战斗者模型与贴图的替换
public static class CombatUtil
{
    // 换贴图前各材质的原贴图
    private static Dictionary<Material, Texture> saved = new Dictionary<Material, Texture>();

    // 战斗者现在的模型 id
    public static int GetFighterModel(Char fighter)
    {
        return FighterController.FindController(fighter).GetComponentInChildren<CharModel>().modelID;
    }

    // 换上模型 (classId: 变成的类, -1 为变回自己)
    public static void ChangeModel(Char fighter, GameObject prefab, int classId, int modelId)
    {
        FighterController c = FighterController.FindController(fighter);
        CharModel old = c.GetComponentInChildren<CharModel>();
        // DestroyImmediate rather than Destroy, so the old CharModel is gone before the new one is
        // added and later lookups find only the new model.
        if (old != null)
            Object.DestroyImmediate(old.gameObject);
        CharModel model = GameObjectLoader.Instantiate(prefab, c.transform).AddComponent<CharModel>();
        model.rid = fighter.GetRid();
        model.modelID = modelId;
        CombatStatusM.IdleAni(fighter, null, 0);
    }

    // replace: 换掉模型各材质的贴图; 否则叠上一层此贴图的材质
    public static void ChangeTexture(Char fighter, Texture texture, bool replace)
    {
        foreach (Renderer r in Renderers(fighter))
        {
            List<Material> ms = new List<Material>(r.materials);
            if (replace)
            {
                foreach (Material m in ms)
                {
                    // Only the first original is kept, so two replaces in a row still restore the
                    // texture from before the first one.
                    if (!saved.ContainsKey(m))
                        saved[m] = m.mainTexture;
                    m.mainTexture = texture;
                }
                continue;
            }
            // Each call appends another overlay, and ResetTexture removes all of them because it
            // matches by name.
            Material overlay = new Material(Shader.Find("Custom/Overlay"));
            overlay.name = "StatusTexture";
            overlay.mainTexture = texture;
            ms.Add(overlay);
            r.materials = ms.ToArray();
        }
    }

    // 去掉 (并销毁) 叠上的材质, 放回原贴图
    public static void ResetTexture(Char fighter)
    {
        foreach (Renderer r in Renderers(fighter))
        {
            List<Material> ms = new List<Material>();
            foreach (Material m in r.materials)
            {
                // Any material with this name is dropped and destroyed, whoever added it. Other
                // materials are kept in their order.
                if (m.name == "StatusTexture")
                {
                    Object.Destroy(m);
                    continue;
                }
                if (saved.ContainsKey(m))
                {
                    m.mainTexture = saved[m];
                    saved.Remove(m);
                }
                ms.Add(m);
            }
            r.materials = ms.ToArray();
        }
    }

    // 模型的渲染器, 影子除外
    private static List<Renderer> Renderers(Char fighter)
    {
        List<Renderer> list = new List<Renderer>();
        foreach (Renderer r in U3DUtil.GetComponentsInChildren<Renderer>(BattleField.FindFighterGameObject(fighter.GetRid())))
            if (!r.name.StartsWith("ep_shadow"))
                list.Add(r);
        return list;
    }
}
