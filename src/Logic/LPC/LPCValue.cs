/*
 * Holds one LPC value (int, float, string, LPCArray or LPCMapping) in an untyped field. Is* tests
 * report its kind, and As* accessors throw InvalidCastException for the wrong kind. ToString
 * writes the text form that LPCRestoreString parses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Logic.LPC
{
    public class LPCValue
    {
        private object value;

        internal LPCValue(object value)
        {
            this.value = value;
        }

        public bool IsInt { get { return value is int; } }
        public bool IsFloat { get { return value is float; } }
        public bool IsString { get { return value is string; } }
        public bool IsArray { get { return value is LPCArray; } }
        public bool IsMapping { get { return value is LPCMapping; } }

        /// <summary>
        /// A float truncates toward zero: 2.9f gives 2, and -2.9f gives -2. An int widens in
        /// AsFloat.
        /// </summary>
        public int AsInt { get { return IsFloat ? (int)(float)value : (int)Get(IsInt, "int"); } }
        public float AsFloat { get { return IsInt ? (int)value : (float)Get(IsFloat, "float"); } }
        public string AsString { get { return (string)Get(IsString, "string"); } }
        public LPCArray AsArray { get { return (LPCArray)Get(IsArray, "array"); } }
        public LPCMapping AsMapping { get { return (LPCMapping)Get(IsMapping, "mapping"); } }

        private object Get(bool ok, string type)
        {
            if (!ok)
            {
                throw new InvalidCastException("LPCValue is not " + type);
            }
            return value;
        }

        public override string ToString()
        {
            if (IsInt)
            {
                return ((int)value).ToString(CultureInfo.InvariantCulture);
            }
            if (IsFloat)
            {
                string f = ((float)value).ToString("R", CultureInfo.InvariantCulture);
                // Round-trip formatting may omit the point: 3f prints "3", so ".0" is appended and
                // the text reads back as a float rather than an int.
                return f.IndexOf('.') < 0 && f.IndexOf('E') < 0 ? f + ".0" : f;
            }
            if (IsString)
            {
                // Backslashes are escaped first, so the backslashes added for quotes and newlines
                // are not doubled.
                return "\"" + ((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
            }
            List<string> parts = new List<string>();
            if (IsArray)
            {
                foreach (LPCValue v in AsArray)
                {
                    parts.Add(v.ToString());
                }
            }
            else
            {
                LPCMapping m = AsMapping;
                foreach (object k in m.Keys)
                {
                    // Wrapping the key prints string keys quoted and int keys bare. The value is
                    // fetched through the indexer matching the key's type.
                    parts.Add(new LPCValue(k) + " : " + (k is int ? m[(int)k] : m[(string)k]));
                }
            }
            string body = string.Join(", ", parts.ToArray());
            // An empty array prints "({ })", and a one-element array holding 1 prints "({ 1 })".
            return (IsArray ? "({ " : "([ ") + body + (body.Length > 0 ? " " : "") + (IsArray ? "})" : "])");
        }
    }
}
