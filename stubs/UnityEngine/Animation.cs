// Unity 引擎的替身 (stand-in for UnityEngine.Animation): 按名字的动画片段, 播放一个片段的时长。
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        private float endTime = -1f;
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
            return true;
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
