/*
 * Marks an object gray by the presence of this component; start and stop add or remove it at most
 * once.
 */
using UnityEngine;

// 变灰: 挂着本组件的物体显示为灰色
public class GrayCtr : MonoBehaviour
{
    public static bool IsGray(GameObject ob)
    {
        return ob.GetComponent<GrayCtr>() != null;
    }

    public static void StartGray(GameObject ob)
    {
        if (!IsGray(ob))
            ob.AddComponent<GrayCtr>();
    }

    public static void StopGray(GameObject ob)
    {
        if (IsGray(ob))
            DestroyImmediate(ob.GetComponent<GrayCtr>());
    }
}
