using UnityEngine;

// 包内自带 (不用下载) 的资源: Resources/builtin/<name>
public static class BuiltinResourceM
{
    public static Object Get(string name)
    {
        return Resources.Load("builtin/" + name);
    }
}
