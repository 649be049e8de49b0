/*
 * Walks the player transform to a point next to arrest point 710006 at 0.5 units per second, while
 * two other transforms keep their starting offsets from it. All three are then set idle. IsPlaying
 * is true for the whole walk.
 */
using UnityEngine;
using System.Collections;

// 黑市角色和小兵移动
public class NewbieStart_MoveSolider : MonoBehaviour {

    public bool IsPlaying { get; set; }

    void Awake() {
        IsPlaying = false;
    }

    public void Play(Transform me, Transform leader, Transform solider) {
        Coroutine.DispatchService(
            _Play(me, leader, solider),
            gameObject,
            () => {
                IsPlaying = false;
            }
        );
    }

    private IEnumerator _Play(Transform me, Transform leader, Transform solider) {
        IsPlaying = true;
        try {
            Vector3 start = me.position;
            // The offsets are captured once, so the group keeps its formation. Each frame, the
            // leader and solider are placed at the player's new position plus these offsets.
            Vector3 leaderOffset = leader.position - start;
            Vector3 soliderOffset = solider.position - start;

            Vector3 target = TaskInstanceArrestPoint.GetPoints(710006)[0] + new Vector3(-0.07f, -0.12f, 0f);

            me.GetComponentInChildren<AnimationPlay>().Play("unarmed_walk", 0.1f);
            leader.GetComponentInChildren<AnimationPlay>().Play("walk", 0.1f);
            solider.GetComponentInChildren<AnimationPlay>().Play("walk", 0.1f);

            // Ends when IsSamePoint reports the target reached. MoveTowards never overshoots, so
            // at 0.5 per second a 1-unit walk takes about 2 seconds.
            while (!U3DUtil.IsSamePoint(me.position, target)) {
                me.position = Vector3.MoveTowards(me.position, target, Time.deltaTime * 0.5f);
                leader.position = me.position + leaderOffset;
                solider.position = me.position + soliderOffset;

                yield return null;
            }

            NewBie.Idle(me.GetComponentInChildren<UserGO>());
            NewBie.Idle(leader.GetComponentInChildren<NpcGO>());
            NewBie.Idle(solider.GetComponentInChildren<NpcGO>());
        } finally {
            IsPlaying = false;
        }
    }
}
