/*
 * Maps string or integer keys to LPC values and remembers the order in which keys were first
 * added, so Keys, and the printing that walks it, follow insertion order. Reading a missing key
 * gives null, and assigning null removes the key instead of storing it. Keys returns a read-only
 * view.
 */
using System.Collections.Generic;

namespace Logic.LPC
{
    public class LPCMapping
    {
        private Dictionary<object, LPCValue> values = new Dictionary<object, LPCValue>();
        private List<object> keys = new List<object>();

        public LPCValue this[string key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        public LPCValue this[int key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public ICollection<object> Keys { get { return keys.AsReadOnly(); } }

        public void Remove(object key)
        {
            if (values.Remove(key))
            {
                keys.Remove(key);
            }
        }

        private LPCValue Get(object key)
        {
            LPCValue v;
            values.TryGetValue(key, out v);
            return v;
        }

        private void Set(object key, LPCValue value)
        {
            if (value == null)
            {
                Remove(key);
                return;
            }
            // Only a new key is appended, so overwriting a value keeps the key's original
            // position.
            if (!values.ContainsKey(key))
            {
                keys.Add(key);
            }
            values[key] = value;
        }
    }
}
