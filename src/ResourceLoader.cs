/*
 * RawObject loads synchronously and returns null when the asset is missing or is not a T.
 */
using UnityEngine;

// 同步读取资源
public class ResourceLoader<T, TParser> where T : Object
{
    public static T RawObject(string path)
    {
        return Resources.Load(path) as T;
    }
}
