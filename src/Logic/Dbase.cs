/*
 * Keeps data in a nested LPC mapping and reads or writes it by slash-separated paths. Query walks
 * the path key by key and gives null as soon as a step is missing. Set turns any missing or
 * non-mapping step before the last into a new empty mapping, then writes the last key. Both
 * resolve keys through Get and Put. After every Set, each trigger whose fields include the path's
 * first segment is called with that segment and its current value.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    // 以 LPC 映射保存的数据库, 路径如 "a/b"
    public class Dbase
    {
        private LPCMapping data;
        private Dictionary<string, KeyValuePair<string[], Task>> triggers = new Dictionary<string, KeyValuePair<string[], Task>>();

        public Dbase(LPCMapping data)
        {
            this.data = data;
        }

        public LPCValue Query(string path)
        {
            LPCValue v = null;
            LPCMapping m = data;
            foreach (string key in path.Split('/'))
            {
                if (m == null)
                    return null;
                v = Get(m, key);
                // A non-mapping in the middle ends the walk. For "a/b/c" with b an int, the next
                // step sees null and returns null, but for "a/b" the int itself is returned.
                m = v != null && v.IsMapping ? v.AsMapping : null;
            }
            return v;
        }

        public T Query<T>(string path)
        {
            return Query<T>(path, default(T));
        }

        public T Query<T>(string path, T defaultValue)
        {
            LPCValue v = Query(path);
            return v == null ? defaultValue : Convert<T>(v);
        }

        /// <summary>
        /// int parses a string, so "12" gives 12 and "x" throws. string uses the LPC text form for
        /// non-strings. Any other T is a plain cast of the LPCValue, so T must be LPCValue or
        /// object.
        /// </summary>
        public static T Convert<T>(LPCValue v)
        {
            if (typeof(T) == typeof(int))
                return (T)(object)(v.IsString ? int.Parse(v.AsString) : v.AsInt);
            if (typeof(T) == typeof(float))
                return (T)(object)v.AsFloat;
            if (typeof(T) == typeof(string))
                return (T)(object)(v.IsString ? v.AsString : v.ToString());
            return (T)(object)v;
        }

        public void Set(string path, LPCValue value)
        {
            string[] keys = path.Split('/');
            LPCMapping m = data;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                LPCValue v = Get(m, keys[i]);
                if (v == null || !v.IsMapping)
                {
                    v = LPCValueFactory.CreateMapping();
                    Put(m, keys[i], v);
                }
                m = v.AsMapping;
            }
            Put(m, keys[keys.Length - 1], value);
            Trigger(keys[0]);
        }

        public void Delete(string path)
        {
            // Null reaches LPCMapping's setter, which removes the key. Missing steps on the way
            // are still created, and triggers still fire.
            Set(path, null);
        }

        public void RegisterTriggerField(string id, string[] fields, Task task)
        {
            triggers[id] = new KeyValuePair<string[], Task>(fields, task);
        }

        public void RemoveTriggerField(string id)
        {
            triggers.Remove(id);
        }

        private void Trigger(string field)
        {
            // Copies the triggers first so a task may register or remove triggers while the loop
            // runs.
            foreach (KeyValuePair<string[], Task> t in new List<KeyValuePair<string[], Task>>(triggers.Values))
                if (Array.IndexOf(t.Key, field) >= 0)
                    t.Value(field, new object[] { Query(field) });
        }

        // 数字的键按整数取
        private static LPCValue Get(LPCMapping m, string key)
        {
            int k;
            // An existing string key wins. Otherwise "3" reads integer key 3, and a non-numeric
            // key reads the string key, giving null if it is absent.
            if (m.ContainsKey(key) || !int.TryParse(key, out k))
                return m[key];
            return m[k];
        }

        private static void Put(LPCMapping m, string key, LPCValue value)
        {
            int k;
            if (!m.ContainsKey(key) && int.TryParse(key, out k))
                m[k] = value;
            else
                m[key] = value;
        }
    }
}
