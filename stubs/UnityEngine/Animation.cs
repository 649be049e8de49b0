// Unity 引擎的替身 (stand-in for UnityEngine.Animation, AnimationClip, AnimationEvent): 按名字的动画片段, 播放一个片段的时长, 到时送出片段上的事件。
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        private float endTime = -1f;
        private float startTime;
        private float stepped;
        public string playing;

        public bool isPlaying
        {
            get { return playing != null && Time.time < endTime; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
        }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationClip c in clips)
                if (c.name == name)
                    return c;
            return null;
        }

        public bool Play()
        {
            return clips.Count > 0 && Play(clips[0].name);
        }

        public bool Play(string animation)
        {
            AnimationClip clip = GetClip(animation);
            if (clip == null)
                return false;
            playing = animation;
            endTime = Time.time + clip.length;
            startTime = stepped = Time.time;
            return true;
        }

        // 每帧由 Host 调用: 把本帧经过的事件送给本物体 (SendMessage)
        internal void Step()
        {
            AnimationClip clip = playing == null ? null : GetClip(playing);
            if (clip == null || stepped - startTime > clip.length)
                return;
            float from = stepped - startTime, to = Time.time - startTime;
            stepped = Time.time;
            foreach (AnimationEvent e in clip.events)
                if (e.time >= from && e.time < to)
                    gameObject.SendMessage(e.functionName, e.stringParameter);
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Stop()
        {
            playing = null;
        }
    }
}
