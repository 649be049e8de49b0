// Unity 引擎的替身 (stand-in for UnityEngine.Animation, AnimationClip, AnimationEvent, AnimationState): 按名字的动画片段, 按片段的速度播放其时长, 到时送出片段上的事件。
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless length is assigned. In Unity, length is read-only and
        /// comes from the clip data.
        /// </summary>
        public float length = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    // 片段的播放状态: 速度 (0 即停住) 与已播的时间
    public class AnimationState
    {
        public float speed = 1f;
        public float time;
    }

    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [System.NonSerialized]
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private float stepped;
        public string playing;

        public AnimationState this[string name]
        {
            get
            {
                if (GetClip(name) == null)
                    return null;
                if (!states.ContainsKey(name))
                    states[name] = new AnimationState();
                return states[name];
            }
        }

        public bool isPlaying
        {
            get { return playing != null && this[playing].time < GetClip(playing).length; }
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
            if (GetClip(animation) == null)
                return false;
            playing = animation;
            this[animation].time = 0f;
            stepped = Time.time;
            return true;
        }

        // 每帧由 Host 调用: 片段按其速度走过本帧, 把走过的事件送给本物体 (SendMessage)
        internal void Step()
        {
            AnimationClip clip = playing == null ? null : GetClip(playing);
            if (clip == null || this[playing].time > clip.length)
                return;
            AnimationState state = this[playing];
            float from = state.time;
            state.time += (Time.time - stepped) * state.speed;
            stepped = Time.time;
            foreach (AnimationEvent e in clip.events)
                if (e.time >= from && e.time < state.time)
                    gameObject.SendMessage(e.functionName, e.stringParameter);
        }

        // 不混合, fadeLength 只为与 Unity 同形
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Stop()
        {
            // Only clears playing and keeps each state's time, unlike Unity, whose Stop also
            // rewinds the stopped animations.
            playing = null;
        }
    }
}
