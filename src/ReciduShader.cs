/*
 * Leaves a fading afterimage trail behind a moving character model. SetEnable finds the model by
 * rid, attaches this component if needed, and stops any trail already running. When enabled, it
 * starts a coroutine that checks the position every stopTime seconds. Each time the model has
 * moved more than 0.1 units since the last copy, it clones the model, strips the clone's top-level
 * components except Transform, and hands the clone to ReciduShaderFadeout.
 */
using System.Collections;
using UnityEngine;

public class ReciduShader : MonoBehaviour
{
    /// <summary>
    /// Interval between position checks in seconds. The default 0.05 is a 50 ms wait, and zero or
    /// below checks every frame.
    /// </summary>
    public float stopTime = 0.05f;

    //---------------------------------------------------------------------------
    public static void SetEnable(string rid, bool enable, float stopTime)
    {
        GameObject model = CharModel.FindModel(rid);
        ReciduShader rs = model.GetComponent<ReciduShader>();
        if (rs == null)
        {
            rs = model.AddComponent<ReciduShader>();
        }
        // Always stops the previous trail first, so enabling twice does not run two trails and
        // disabling just stops it.
        Coroutine.StopService(rs.coroutineName);
        rs.stopTime = stopTime;
        if (enable) rs.StartPlay();
    }

    public static void SetEnable(string rid, bool enable)
    {
        SetEnable(rid, enable, 0.05f);
    }
    
    //---------------------------------------------------------------------------
    public string coroutineName = string.Empty;
    void StartPlay()
    {
        // An inactive model starts no trail.
        if (gameObject.activeInHierarchy)
        {
            // The coroutine is registered under this component's instance id, which is the name
            // SetEnable stops later.
            Coroutine.DispatchService(_Generate(), gameObject, null, coroutineName = GetInstanceID().ToString());
        }
    }

    IEnumerator _Generate()
    {
        Vector3 pos = transform.position;
        while (true)
        {
            if (stopTime > 0)
            {
                yield return new WaitForMSeconds(stopTime * 1000);
            }
            else
            {
                yield return null;
            }
            if (Vector3.Distance(transform.position, pos) > 0.1f)
            {
                GameObject o = Instantiate(this.gameObject) as GameObject;
                Component[] coms = o.GetComponents(typeof(Component));
                foreach (Component c in coms)
                {
                    if (c is Transform) continue;//这个gameObject是transform了，且CCTransform继承transform，因此需要continue，否则会出错
                    Destroy(c);
                }
                o.AddComponent<ReciduShaderFadeout>();
                o.transform.position = transform.position;
                o.transform.rotation = transform.rotation;
                pos = transform.position;
            }
        }
    }
}
