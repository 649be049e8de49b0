/*
 * Runs game coroutines from one list that a CoroutineRunner object, created on first dispatch,
 * steps every frame. Each dispatch steps its routine once at once; a WaitForMSeconds yield then
 * delays the next step by that many milliseconds, and any other yield resumes next frame. A
 * routine ends when MoveNext returns false or throws, and its onEnd is then queued through
 * Scheduler; a routine bound to an owner is disposed once the owner is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 游戏自己的协程服务: 绑定在所有者物体上, 所有者销毁即停
public static class Coroutine
{
    public delegate void OnEnd();

    private class Service
    {
        public IEnumerator routine;
        public GameObject owner;
        public bool bound;
        public OnEnd onEnd;
        public float wakeTime;
        public string name;
    }

    private static List<Service> services = new List<Service>();
    private static GameObject runner;

    public static void DispatchService(IEnumerator routine, GameObject owner, OnEnd onEnd = null, string name = null)
    {
        // If the runner object was destroyed, leftover services are dropped before a new runner is
        // made.
        if (runner == null)
        {
            services.Clear();
            runner = new GameObject("CoroutineService");
            runner.AddComponent<CoroutineRunner>();
        }
        Service s = new Service();
        s.routine = routine;
        s.owner = owner;
        // A null owner means the routine is never cut short by owner destruction.
        s.bound = owner != null;
        s.onEnd = onEnd;
        s.name = name;
        services.Add(s);
        Step(s);
    }

    // 停掉按名字派发的协程
    public static void StopService(string name)
    {
        services.RemoveAll(delegate(Service s) { return s.name == name; });
    }

    // 每帧由 CoroutineRunner 调用
    public static void Update()
    {
        // Iterates a copy because steps remove finished services and routines may dispatch new
        // ones during the loop.
        foreach (Service s in services.ToArray())
        {
            if (s.bound && s.owner == null)
            {
                services.Remove(s);
                IDisposable d = s.routine as IDisposable;
                if (d != null)
                    d.Dispose();
                continue;
            }
            if (Time.time >= s.wakeTime)
                Step(s);
        }
    }

    private static void Step(Service s)
    {
        bool more = false;
        try
        {
            more = s.routine.MoveNext();
        }
        catch (Exception e)
        {
            // An exception ends the routine like a normal finish, including its onEnd.
            Debug.LogException(e);
        }
        if (!more)
        {
            services.Remove(s);
            if (s.onEnd != null)
                Scheduler.Call(delegate() { s.onEnd(); });
            return;
        }
        WaitForMSeconds w = s.routine.Current as WaitForMSeconds;
        // Example: yielding WaitForMSeconds of 250 at Time.time 3.0 sets wakeTime 3.25; yielding
        // null sets a wake time just past now, so the routine runs next frame.
        s.wakeTime = w != null ? Time.time + w.milliseconds / 1000f : Time.time + 0.0001f;
    }
}
