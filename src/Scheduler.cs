/*
 * Call runs the delegate synchronously and logs any exception, so the caller goes on to its next
 * step.
 */
using System;
using UnityEngine;

public static class Scheduler
{
    public delegate void SafeCallFunc();

    // 立即调用, 记下抛出的异常而不中断调用者
    public static void Call(SafeCallFunc func)
    {
        try
        {
            func();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
