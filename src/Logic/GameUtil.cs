/*
 * Holds small helpers: a millisecond tick from frame time, splitting on a whole separator string
 * while keeping empty parts, and turning server seconds into UTC+8 time.
 */
using System;
using UnityEngine;

namespace Logic
{
    public static class GameUtil
    {
        // 毫秒计时, 随帧推进
        public static int Tick
        {
            get { return (int)(Time.time * 1000); }
        }

        public static string[] Explode(string str, string separator)
        {
            return str.Split(new string[] { separator }, StringSplitOptions.None);
        }

        // 服务器时间 (秒) 转为服务器所在的东八区时间
        public static DateTime GetServerTime(int time)
        {
            return new DateTime(1970, 1, 1).AddSeconds(time + 8 * 3600);
        }
    }
}
