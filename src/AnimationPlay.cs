/*
 * Wraps the Animation on the same object. names caches its clip names, and Refresh fills it in
 * Awake, so it must be called again if clips are added later. Play crossfades to a clip and
 * records it as current, and Pause and Resume change only that clip's speed. Exist and
 * GetAnimationInfo use the cached names, while Play checks the Animation itself.
 */
using System.Collections.Generic;
using UnityEngine;

// 模型的动画播放, 基于同物体上的 Animation 的片段
public class AnimationPlay : MonoBehaviour
{
    public List<string> names = new List<string>();
    // 在放的片段
    private string current;

    void Awake()
    {
        Refresh();
    }

    // 重读片段名
    public void Refresh()
    {
        names.Clear();
        Animation ani = GetComponent<Animation>();
        if (ani != null)
            foreach (AnimationClip clip in ani.clips)
                names.Add(clip.name);
    }

    public bool Exist(string name)
    {
        return names.Contains(name);
    }

    public bool IsPlaying
    {
        get { return GetComponent<Animation>() != null && GetComponent<Animation>().isPlaying; }
    }

    public void Play(string name, float fadeLength, float speed = 1f)
    {
        Animation ani = GetComponent<Animation>();
        // With no Animation or an unknown clip nothing plays and current keeps its old value.
        if (ani == null || ani[name] == null)
            return;
        current = name;
        ani[name].speed = speed;
        ani.CrossFade(name, fadeLength);
    }

    // 停在片段的最后一帧
    public void PlayLastFrame(string name)
    {
        Play(name, 0f);
        // Play has just made name the current clip, so this freezes it at speed 0 and the time set
        // below stays put.
        Pause();
        // Setting time to the clip's length shows its final pose.
        GetComponent<Animation>()[name].time = GetComponent<Animation>().GetClip(name).length;
    }

    public void Stop()
    {
        if (GetComponent<Animation>() != null)
            GetComponent<Animation>().Stop();
    }

    // 暂停 (停住在放的片段), 返回原来的速度
    public float Pause()
    {
        if (current == null)
            return 1f;
        float old = GetComponent<Animation>()[current].speed;
        GetComponent<Animation>()[current].speed = 0f;
        return old;
    }

    // 以 speed 接着放
    public void Resume(float speed)
    {
        if (current != null)
            GetComponent<Animation>()[current].speed = speed;
    }

    // 片段的事件节点 (GameConfig_animation_node 中此片段的行)
    public List<AnimationNodeInfo> GetAnimationInfo(string name)
    {
        List<AnimationNodeInfo> list = new List<AnimationNodeInfo>();
        foreach (IRow row in GameConfig_animation_node.instance.Values)
        {
            // Exist gives the same answer for every row, so a clip missing from names gives an
            // empty list even when the table has rows for it.
            if (row.Query<string>("clip") != name || !Exist(name))
                continue;
            AnimationNodeInfo info = new AnimationNodeInfo();
            info.startFunc = row.Query<string>("start_func");
            info.startPara = row.Query<string>("start_para");
            info.endFunc = row.Query<string>("end_func");
            info.endPara = row.Query<string>("end_para");
            list.Add(info);
        }
        return list;
    }
}
