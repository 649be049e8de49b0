/*
 * Helpers over Unity hierarchy lookups that return null instead of throwing when nothing matches.
 * The GetComponentsInChildren helpers include inactive objects.
 */
using UnityEngine;

public static class U3DUtil
{
    // 直接子物体
    public static GameObject FindChild(GameObject parent, string name)
    {
        // Transform.Find also takes a slash path such as 'A/B'.
        Transform t = parent.transform.Find(name);
        return t == null ? null : t.gameObject;
    }

    // 任意深度的子物体
    public static GameObject FindChildDeep(GameObject parent, string name)
    {
        // Returns the first match in GetComponentsInChildren order, inactive objects included. The
        // parent itself is skipped even when its name matches.
        foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
            if (t.name == name && t.gameObject != parent)
                return t.gameObject;
        return null;
    }

    public static T GetComponentInChildren<T>(GameObject ob) where T : Component
    {
        T[] all = GetComponentsInChildren<T>(ob);
        return all.Length > 0 ? all[0] : null;
    }

    public static T[] GetComponentsInChildren<T>(GameObject ob) where T : Component
    {
        return ob.GetComponentsInChildren<T>(true);
    }

    public static bool IsSamePoint(Vector3 a, Vector3 b)
    {
        // Points less than 0.01 apart count as the same.
        return Vector3.Distance(a, b) < 0.01f;
    }

    // 动画放完 (或没有动画); 给了片段名则看此片段自 startTime 起是否已放满 times 遍, 不管同物体上在放的别的片段
    public static bool IsAniEnd(GameObject ob, string aniName, float startTime, int times)
    {
        Animation ani = ob.GetComponentInChildren<Animation>();
        // Without a clip name, true when there is no Animation or it is not playing. With a name,
        // only elapsed time counts: a 1.5 s clip with times 2 ends 3 s after startTime, and a
        // missing clip counts as ended.
        if (ani == null || aniName == null)
            return ani == null || !ani.isPlaying;
        AnimationClip clip = ani.GetClip(aniName);
        return clip == null || Time.time - startTime >= clip.length * times;
    }
}
