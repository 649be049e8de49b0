/*
 * Holds a serialized path string on a placed effect object.
 */
using UnityEngine;

// 地图上摆放的特效, 记着它的资源路径
public class InstanceEffectPath : MonoBehaviour
{
    public string path;
}
