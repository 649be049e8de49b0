/*
 * Preloads and caches the prefabs, textures and sounds that combat status and death animations
 * will switch to, so they are ready before they are shown. Three static dictionaries hold the
 * cache. A key mapped to null means its download is in flight, a failed model or texture download
 * removes its key, and IsLoaded reports whether any model or texture is still pending. Loading a
 * model also queues every sound that its AnimationPlay events play. Destroying the loader clears
 * all three caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Logic;

public class ModelPreLoader : MonoBehaviour
{
    /// <summary>
    /// Keyed by model id. The key is added before loading starts, so repeat requests during a
    /// download are skipped.
    /// </summary>
    private static Dictionary<int, GameObject> models = new Dictionary<int, GameObject>();
    private static Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
    private static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

    void Awake()
    {
        // The scan of both config tables is deferred through Scheduler rather than run inside
        // Awake itself.
        Scheduler.Call(delegate(){
            foreach (IRow row in GameConfig_combat_status.instance.Values)
            {
                if (!string.IsNullOrEmpty(row.Query<string>("texture")))
                {
                    AddTexture(row.Query<string>("texture"));
                }
                if (row.Query<int>("model_id") > 0)
                {
                    int model = row.Query<int>("model_id");
                    //GameConfig_model_mapping
                    int real_model = ModelM.GetModelID(model);
                    if (real_model > 0)
                    {
                        AddModel(real_model);
                    }
                }
            }
            
            foreach (IRow row in GameConfig_die_ani.instance.Values)
            {
                if (!string.IsNullOrEmpty(row.Query<string>("switch_texture")))
                {
                    AddTexture(row.Query<string>("switch_texture"));
                }
                if (row.Query<int>("switch_model") > 0)
                {
                    AddModel(row.Query<int>("switch_model"));
                }
            }
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate() {
            Clear();
        });
    }

    /// <summary>
    /// The model is requested first. With relate set, the related models and textures from
    /// DamageAniM are also requested when they are not already cached or pending.
    /// </summary>
    public static void AddModel(int model, bool relate)
    {
        List<int> relateModels;
        List<string> relateTextures;
        DamageAniM.GetRelateModelsAndTextures(model, out relateModels, out relateTextures);
        
        if (!models.ContainsKey(model))
        {
            DownloadModel(model);
        }
        if (!relate) return ;
        
        foreach (int mm in new List<int>(relateModels)) //foreach (int mm in relateModels) 在此情况下经常会发生 System.InvalidOperationException
        {
            if (models.ContainsKey(mm))
            {
                continue;
            }
            DownloadModel(mm);
        }
        foreach (string texture in new List<string>(relateTextures))//foreach (string texture in relateTextures) 在此情况下经常会发生 System.InvalidOperationException
        {
            if (textures.ContainsKey(texture))
            {
                continue;
            }
            DownloadTexture(texture);
        }
    }

    public static void AddModel(int model)
    {
        AddModel(model, true);
    }

    public static void AddTexture(string path)
    {
        if (textures.ContainsKey(path))
        {
            return;
        }
        DownloadTexture(path);
    }

    /// <summary>
    /// Sounds are not checked here, so IsLoaded can be true while sounds are still downloading.
    /// </summary>
    public static bool IsLoaded
    {
        get
        {
            foreach (int model in models.Keys)
            {
                if (models[model] == null)
                {
                    return false;
                }
            }
            foreach (string texture in textures.Keys)
            {
                if (textures[texture] == null)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static GameObject GetModel(int model)
    {
        if (models.ContainsKey(model))
        {
            return models[model];
        }
        return null;
    }

    public static Texture GetTexture(string path)
    {
        if (textures.ContainsKey(path))
        {
            return textures[path];
        }
        return null;
    }
    public static AudioClip GetSound(string path) {
        // Sounds are keyed by file name alone, so two paths that end in the same file name share
        // one entry.
        string file = Path.GetFileName(path);
        if (sounds.ContainsKey(file)) {
            return sounds[file];
        }
        return null;
    }

    private static void Clear()
    {
        models.Clear();
        textures.Clear();
        sounds.Clear();
    }

    private static void DownloadModel(int model)
    {
        IRow model_info = ModelM.GetModelInfo(model);
        // Without model info nothing is recorded, so a later AddModel tries again.
        if (model_info == null)
            return;
        
        string path = model_info.Query<string>("base");
        models[model] = null;

        PhoneTool.LoadModel(path, delegate (UnityEngine.Object prefab)
        {
            models[model] = prefab as GameObject;
            // Runs only after the prefab arrives, because the sound list comes from the loaded
            // prefab's animations.
            DownloadMusic(prefab as GameObject);
        }, delegate (UnityEngine.Object prefab)
        {
            models.Remove(model);
        }, ResourceCtr.PRIORITY.HIGHT);
    }
    
    private static void DownloadTexture(string path)
    {
        textures[path] = null;
        ResourceCtr.DownLoad(path, delegate (UnityEngine.Object ob)
        {
            textures[path] = ob as Texture;
        }, delegate(UnityEngine.Object ob)
        {
            textures.Remove(path);
        }, ResourceCtr.PRIORITY.HIGHT);
    }
    
    private static void DownloadMusic(GameObject model)
    {
        AnimationPlay ap = model.GetComponent<AnimationPlay>();
        if (ap == null)
        {
            return;
        }
        
        ap.Refresh();
        // Both the start and the end event of every animation node are scanned for PlaySound
        // parameters.
        foreach (string name in ap.names)
        {
            List<AnimationNodeInfo> infos = ap.GetAnimationInfo(name);
            if (infos == null)
            {
                continue;
            }
            foreach (AnimationNodeInfo info in infos)
            {
                if (info.startFunc == "PlaySound")
                {
                    TryPreDownloadMusicFile(info.startPara);
                }
                if (info.endFunc == "PlaySound")
                {
                    TryPreDownloadMusicFile(info.endPara);
                }
            }
        }
    }
    
    private static void TryPreDownloadMusicFile(string file)
    {
        if (sounds.ContainsKey(Path.GetFileName(file))) return;
        sounds[Path.GetFileName(file)] = null;
        // Only a success callback is given, so GetSound keeps returning null until the clip
        // arrives.
        ResourceCtr.DownLoad(file, delegate (UnityEngine.Object ob) { sounds[Path.GetFileName(file)] = ob as AudioClip; });
    }
}

/// <summary>
/// State values for IAction.state: not started, running and finished.
/// </summary>
public class ActionState
{
    public const int NORMAL = 0;
    public const int PLAYING = 1;
    public const int END = 2;
}
