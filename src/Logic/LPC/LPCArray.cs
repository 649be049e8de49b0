/*
 * An ordered list of LPC values that can be indexed, appended to and enumerated in insertion
 * order. It backs the array kind of LPCValue. An index outside 0..Count-1 throws, as List does.
 */
using System.Collections;
using System.Collections.Generic;

namespace Logic.LPC
{
    public class LPCArray : IEnumerable<LPCValue>
    {
        private List<LPCValue> items = new List<LPCValue>();

        public int Count { get { return items.Count; } }

        public LPCValue this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void Add(LPCValue value)
        {
            items.Add(value);
        }

        public IEnumerator<LPCValue> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
