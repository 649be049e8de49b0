// Unity 引擎的替身 (stand-in for UnityEngine.Resources): 读输出目录中的 Resources 副本。
// .prefab 文本: 每行一个物体, "子路径: 组件 组件", 无冒号的行是根物体的组件; Animation(片段,片段) 带动画片段, 组件(字段=值) 设其公开的字符串字段;
// "[子路径:] @片段 秒 函数 [参数]" 是该物体动画片段上的事件。
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            Object ob;
            if (loaded.TryGetValue(path, out ob))
                return ob;
            string dir = Path.Combine(root, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
                    continue;
                ob = Read(file);
                ob.name = Path.GetFileName(path);
                loaded[path] = ob;
                return ob;
            }
            return null;
        }

        private static Object Read(string file)
        {
            switch (Path.GetExtension(file).ToLower())
            {
                case ".prefab":
                    return ReadPrefab(file);
                case ".png":
                case ".jpg":
                case ".tga":
                    return new Texture();
                case ".ogg":
                case ".wav":
                case ".mp3":
                    return new AudioClip();
                // Every other extension, such as .mat, loads as a TextAsset of the file's text,
                // while Unity loads such files as their own asset types.
                default:
                    TextAsset t = new TextAsset();
                    t.text = File.ReadAllText(file);
                    return t;
            }
        }

        private static GameObject ReadPrefab(string file)
        {
            GameObject root = new GameObject(Path.GetFileNameWithoutExtension(file), false);
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                GameObject go = root;
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    foreach (string part in line.Substring(0, colon).Trim().Split('/'))
                    {
                        Transform child = go.transform.Find(part);
                        if (child == null)
                        {
                            GameObject c = new GameObject(part, false);
                            c.transform.parentT = go.transform;
                            go.transform.children.Add(c.transform);
                            child = c.transform;
                        }
                        go = child.gameObject;
                    }
                    line = line.Substring(colon + 1);
                }
                if (line.Trim().StartsWith("@"))
                {
                    string[] w = line.Trim().Substring(1).Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    AnimationEvent e = new AnimationEvent();
                    e.time = float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
                    e.functionName = w[2];
                    e.stringParameter = w.Length > 3 ? w[3] : string.Empty;
                    go.animation.GetClip(w[0]).events.Add(e);
                    continue;
                }
                foreach (string token in line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int p = token.IndexOf('(');
                    Component c = go.AddComponent(p < 0 ? token : token.Substring(0, p));
                    if (p >= 0 && c is Animation)
                        foreach (string clip in token.Substring(p + 1).TrimEnd(')').Split(','))
                            ((Animation)c).AddClip(new AnimationClip(), clip);
                    else if (p >= 0)
                    {
                        string[] kv = token.Substring(p + 1).TrimEnd(')').Split('=');
                        c.GetType().GetField(kv[0]).SetValue(c, kv[1]);
                    }
                }
            }
            return root;
        }
    }
}
