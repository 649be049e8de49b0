/*
 * Keeps references to the preloaded objects of one stage at a time. Each Next call empties the
 * cache and starts loading the paths of the following stage.
 */
using System.Collections.Generic;
using UnityEngine;

// 新手引导各段的资源: Next 放掉上一段的, 预先载入下一段的
public static class NewBieCache
{
    private static string[][] stages = new string[][] { new string[] { "EffectPrefabs/ef_ui_039" } };
    private static int stage;
    private static List<Object> cache = new List<Object>();

    public static void Next()
    {
        cache.Clear();
        if (stage < stages.Length)
            foreach (string path in stages[stage])
                ResourceCtr.DownLoad(path, delegate(Object ob) { cache.Add(ob); });
        // stage keeps counting past the table, so calls after the last stage only clear the cache.
        stage++;
    }
}
