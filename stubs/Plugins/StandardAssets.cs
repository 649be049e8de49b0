// 第三方资源的替身 (stand-ins for Standard Assets' MotionBlur and the Weapon Trail asset's WeaponTrail and AnimationController): 游戏只用到类型与 enabled。
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}

public class WeaponTrail : MonoBehaviour
{
}

public class AnimationController : MonoBehaviour
{
}
