/*
 * Resolves model ids and rows from config tables. An object's own positive model_id wins;
 * otherwise its class's model is used, with 0 meaning not found at each step. GetModelByClassID
 * chains class id to model id to the model row's base name and gives null when no row is found.
 */
using Logic;
using UnityEngine;

// 模型: 对象的模型 id 与模型表
public static class ModelM
{
    // 类 id 的模型 (GameConfig_object_model)
    public static int GetModelID(int classId)
    {
        IRow row = GameConfig_object_model.instance.FindByKey("class_id", classId);
        return row == null ? 0 : row.Query<int>("model_id");
    }

    // 对象当前的模型: 其 "model_id", 否则其类的模型
    public static int GetModelID(string rid)
    {
        Property ob = Rid.FindObjectByRid(rid);
        if (ob == null)
            return 0;
        int model = ob.Query<int>("model_id");
        return model > 0 ? model : GetModelID(ob.GetClassID());
    }

    public static IRow GetModelInfo(int modelId)
    {
        return GameConfig_model.instance.FindByKey("model_id", modelId);
    }

    public static string GetModelByClassID(int classId)
    {
        IRow row = GetModelInfo(GetModelID(classId));
        return row == null ? null : row.Query<string>("base");
    }

    public static void SetGameObjectLayer(GameObject ob, int layer)
    {
        // The true argument also covers inactive children, so the whole hierarchy gets the layer.
        foreach (Transform t in ob.GetComponentsInChildren<Transform>(true))
            t.gameObject.layer = layer;
    }
}
