/*
 * GetPoints returns the world positions of the direct children of the room's 驻点 object, in
 * hierarchy order; callers take index 0 as the first point.
 */
using System.Collections.Generic;
using UnityEngine;

// 房间的驻点: 房间下 "驻点" 的子物体, 按顺序
public static class TaskInstanceArrestPoint
{
    public static List<Vector3> GetPoints(int rno)
    {
        List<Vector3> points = new List<Vector3>();
        foreach (Transform t in TaskInstanceMap.FindRoom(rno).transform.Find("驻点"))
            points.Add(t.position);
        return points;
    }
}
