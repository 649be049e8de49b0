/*
 * Animates this camera's orthographic size between its size at Awake and targetSize. Enlarge and
 * Normal act on the last awakened instance, so Awake must run before either is called. Motion blur
 * is switched off at start.
 */
using System.Collections;
using UnityEngine;

public class CombatCameraSizeCtr:MonoBehaviour
{
    private static CombatCameraSizeCtr instance;

    private float defaultSize = 3.75f;

    public float targetSize = 6.5f;

    void Awake()
    {
        instance = this;
        defaultSize = camera.orthographicSize;
        GetComponent<MotionBlur>().enabled = false;
    }

    public static void Enlarge( float aniLen )
    {
        instance.Play( aniLen, instance.targetSize );
    }

    public static void Normal( float aniLen )
    {
        instance.Play( aniLen, instance.defaultSize );
    }

    private void Play( float aniLen, float target )
    {
        // Stopping first lets a new zoom replace one that is still running.
        StopAllCoroutines();
        StartCoroutine( _Play( aniLen, target ) );
    }

    private IEnumerator _Play( float aniLen, float target )
    {
        // Uses a constant rate that covers the gap in aniLen seconds; for example, 3.75 to 6.5
        // over 0.5 s is 5.5 units per second. Overshoot is clamped below, so the equality test
        // ends the loop.
        float speed = ( target - camera.orthographicSize ) / aniLen;

		while( camera.orthographicSize != target )
		{
			camera.orthographicSize += speed * Time.deltaTime;

			if( speed > 0f && camera.orthographicSize > target )
			{
				camera.orthographicSize = target;
			}

			if( speed < 0f && camera.orthographicSize < target )
			{
				camera.orthographicSize = target;
			}

			yield return null;
		}
    }
}
