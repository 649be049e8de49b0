/*
 * Pop loads a path only the first time it is asked for. A failed load is also stored as null, so
 * Pop keeps returning null for that path without trying to load it again.
 */
using System.Collections.Generic;
using UnityEngine;

// 音效池: 载入过的声音按文件留着; Pop 给出能放的文件, 没有这个声音则 null
public static class MusicPool
{
    private static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public static string Pop(string file)
    {
        if (!clips.ContainsKey(file))
        {
            clips[file] = Resources.Load(file) as AudioClip;
        }
        return clips[file] == null ? null : file;
    }
}
