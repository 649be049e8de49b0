using UnityEngine;

// 手机的缓存: 内存小的手机少放模型
public static class PhoneCache
{
    // 内存 (MB)
    public static int memSize = SystemInfo.systemMemorySize;
}
