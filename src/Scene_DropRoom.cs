/*
 * Runs as a coroutine on owner. Rooms drop one after another, and IsPlaying turns false after the
 * last room lands.
 */
using System.Collections;
using UnityEngine;

// 演出: 房间显出, 从上方落到原位
public class Scene_DropRoom
{
    private const float height = 2f;
    private const float speed = 4f;

    public bool IsPlaying = true;

    public static Scene_DropRoom Play(GameObject owner, bool show, int[] rooms)
    {
        Scene_DropRoom s = new Scene_DropRoom();
        Coroutine.DispatchService(s._Play(show, rooms), owner);
        return s;
    }

    private IEnumerator _Play(bool show, int[] rooms)
    {
        foreach (int rno in rooms)
        {
            Transform room = TaskInstanceMap.FindRoom(rno).transform;
            // The resting position is saved before any offset is applied.
            Vector3 pos = room.localPosition;
            // With show false the room is hidden, but the drop motion still runs.
            room.gameObject.SetActive(show);
            // Example: 2 units at 4 units per second takes about half a second per room.
            for (float h = height; h > 0f; h -= speed * Time.deltaTime)
            {
                room.localPosition = pos + Vector3.up * h;
                yield return null;
            }
            // Snaps to the saved position, since the last step can stop short of zero.
            room.localPosition = pos;
        }
        IsPlaying = false;
    }
}
