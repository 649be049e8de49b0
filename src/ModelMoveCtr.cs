/*
 * Moves this object each frame toward a target point at 200 units per second while keeping its z.
 * Because MoveTowards never overshoots, the object reaches the target, and isMoving then turns
 * false.
 */
using UnityEngine;

// 模型的移动: 可移动的根走向地图上的目标点
public class ModelMoveCtr : MonoBehaviour
{
    // 每秒的像素
    private const float speed = 200f;

    public bool isMoving;
    private Vector3 target;

    public void MoveTo(float x, float y)
    {
        target = new Vector3(x, y, transform.position.z);
        isMoving = true;
    }

    void Update()
    {
        if (!isMoving)
            return;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        isMoving = transform.position != target;
    }
}
