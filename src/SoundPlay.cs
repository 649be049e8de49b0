/*
 * Only looped files are recorded in playing. Every play is logged, and StopByType removes entries
 * by their full file path.
 */
using System.Collections.Generic;
using UnityEngine;

// 声音: 只记下在放的声音 (无声卡), 并打印出来
public static class SoundPlay
{
    public static List<string> playing = new List<string>();

    // 音乐名对应的文件
    public static string GetSoundFile(string name)
    {
        return "Sounds/" + name;
    }

    public static void Play(string file, bool loop, bool checkDup)
    {
        // Only recorded files can be caught, so a one-shot sound is never seen as a duplicate.
        if (checkDup && playing.Contains(file))
            return;
        PlayWithoutCheckDup(file, loop, checkDup);
    }

    public static void PlayWithoutCheckDup(string file, bool loop, bool checkDup)
    {
        Debug.Log("sound: " + file + (loop ? " (loop)" : ""));
        if (loop)
            playing.Add(file);
    }

    public static void StopByType(string type, bool stopAll)
    {
        // Removes every entry equal to "Sounds/" plus type, e.g. "bgm" removes "Sounds/bgm".
        playing.RemoveAll(delegate(string file) { return file == GetSoundFile(type); });
        Debug.Log("sound stopped: " + GetSoundFile(type));
    }
}
