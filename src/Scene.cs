/*
 * Two statics track the scenes: built is the last scene awakened, and playing is the one StartPlay
 * promoted. Update moves on when the latest sequence ends, and TryPlayNextScene moves on early
 * when called with that sequence. A scene clears playing and destroys its object only after its
 * last sequence has started and all sequences have ended.
 */
using System.Collections.Generic;
using UnityEngine;

// 一个回合的场景: 依次放其中的段; 命中时提前放下一段, 最后一段命中则让出给下一场景 (nextsceneWhenHit 为真时不提前)
public class Scene : MonoBehaviour
{
    private static Scene built;
    private static Scene playing;

    public bool nextsceneWhenHit;
    public List<Sequence> sequences = new List<Sequence>();
    /// <summary>
    /// Index of the next sequence to start; next - 1 is the latest one started.
    /// </summary>
    private int next;

    void Awake()
    {
        built = this;
    }

    public static bool IsScenePlaying()
    {
        return playing != null;
    }

    public static void StartPlay()
    {
        // Nothing happens if no scene has awakened since the last StartPlay.
        if (built == null)
        {
            return;
        }
        playing = built;
        // Cleared so the same scene cannot be started twice.
        built = null;
        playing.PlayNext();
    }

    public static void TryPlayNextScene(Scene scene, Sequence sequence)
    {
        // Ignored unless the sequence is the latest one started, e.g. with next = 2 only
        // sequences[1] counts.
        if (scene.sequences.IndexOf(sequence) != scene.next - 1)
        {
            return;
        }
        if (scene.next < scene.sequences.Count)
        {
            scene.PlayNext();
        }
        else if (playing == scene)
        {
            playing = null;
        }
    }

    private void PlayNext()
    {
        // Requires next < sequences.Count; both callers check this first.
        sequences[next++].Play();
    }

    void Update()
    {
        if (next == 0 || !sequences[next - 1].IsEnd)
        {
            return;
        }
        if (next < sequences.Count)
        {
            PlayNext();
            return;
        }
        // All sequences must have ended, because early starts can leave earlier sequences still
        // running.
        foreach (Sequence s in sequences)
        {
            if (!s.IsEnd)
            {
                return;
            }
        }
        if (playing == this)
        {
            playing = null;
        }
        Destroy(gameObject);
    }
}
