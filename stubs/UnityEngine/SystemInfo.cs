// Unity 引擎的替身 (stand-in for UnityEngine.SystemInfo): 机器的内存 (MB)。
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int systemMemorySize = 2048;
    }
}
