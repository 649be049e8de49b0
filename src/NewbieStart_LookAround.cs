/*
 * Turns one transform through three headings, 135, 225 and 180 degrees on y at speed 150, waiting
 * for each turn to finish before starting the next. IsPlaying is true for the whole sequence and
 * cleared in finally.
 */
using UnityEngine;
using System.Collections;

// 介绍环境
public class NewbieStart_LookAround : MonoBehaviour {

    public bool IsPlaying { get; set; }

    void Awake() {
        IsPlaying = false;
    }

    public void Play(Transform t) {
        Coroutine.DispatchService(
            _Play(t),
            gameObject,
            () => {
                IsPlaying = false;
            }
        );
    }

    private IEnumerator _Play(Transform t) {
        IsPlaying = true;
        try {
            // The loop body runs exactly once.
            for (int i = 0; i < 1; i++) {
                Scene_Rotate sr = Scene_Rotate.Play(gameObject, t, new Vector3(0f, 135f, 0f), 150f);
                while (sr.IsPlaying)
                    yield return null;

                sr = Scene_Rotate.Play(gameObject, t, new Vector3(0f, 225f, 0f), 150f, true);
                while (sr.IsPlaying)
                    yield return null;

                sr = Scene_Rotate.Play(gameObject, t, new Vector3(0f, 180f, 0f), 150f);
                while (sr.IsPlaying)
                    yield return null;
            }
        } finally { IsPlaying = false; }
    }

}
