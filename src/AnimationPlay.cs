using System.Collections.Generic;
using UnityEngine;

// 模型的动画播放, 基于同物体上的 Animation 的片段
public class AnimationPlay : MonoBehaviour
{
    public List<string> names = new List<string>();
    private float speed = 1f;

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
        this.speed = speed;
        if (GetComponent<Animation>() != null)
            GetComponent<Animation>().CrossFade(name);
    }

    // 停在片段的最后一帧
    public void PlayLastFrame(string name)
    {
        Play(name, 0f);
        Pause();
    }

    public void Stop()
    {
        if (GetComponent<Animation>() != null)
            GetComponent<Animation>().Stop();
    }

    // 暂停, 返回原来的速度
    public float Pause()
    {
        float old = speed;
        speed = 0f;
        return old;
    }

    public void Resume(float speed)
    {
        this.speed = speed;
    }

    // 片段的事件节点 (GameConfig_animation_node 中此片段的行)
    public List<AnimationNodeInfo> GetAnimationInfo(string name)
    {
        List<AnimationNodeInfo> list = new List<AnimationNodeInfo>();
        foreach (IRow row in GameConfig_animation_node.instance.Values)
        {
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
