/*
 * Parses LPC text into an LPCValue by recursive descent over a shared position. A value is a
 * quoted string, an integer or float, an array written ({ a, b }) or a mapping written ([ k : v ])
 * whose keys must be integers or strings. Empty containers and a trailing comma before the closing
 * pair are accepted. Whitespace between tokens is skipped. Malformed input, or text left after the
 * top value, throws a FormatException giving the character position. Null input is read as empty
 * text and fails with "value expected".
 */
using System;
using System.Globalization;
using System.Text;

namespace Logic.LPC
{
    public static class LPCRestoreString
    {
        public static LPCValue RestoreFromString(string text)
        {
            text = text ?? "";
            int pos = 0;
            LPCValue v = ReadValue(text, ref pos);
            SkipSpace(text, ref pos);
            if (pos < text.Length)
            {
                throw Error("text after value", pos);
            }
            return v;
        }

        private static LPCValue ReadValue(string t, ref int p)
        {
            SkipSpace(t, ref p);
            if (p >= t.Length)
            {
                throw Error("value expected", p);
            }
            char c = t[p];
            if (c == '"')
            {
                return new LPCValue(ReadString(t, ref p));
            }
            if (c == '-' || c >= '0' && c <= '9')
            {
                return ReadNumber(t, ref p);
            }
            bool isMap = Is(t, p, "([");
            if (!isMap && !Is(t, p, "({"))
            {
                throw Error("unexpected '" + c + "'", p);
            }
            string close = isMap ? "])" : "})";
            LPCValue list = isMap ? LPCValueFactory.CreateMapping() : LPCValueFactory.CreateArray();
            p += 2;
            SkipSpace(t, ref p);
            while (!Is(t, p, close))
            {
                int at = p;
                LPCValue v = ReadValue(t, ref p);
                if (isMap)
                {
                    SkipSpace(t, ref p);
                    // The position moves past the expected colon even when it is missing, so the
                    // error points at p - 1.
                    if (!Is(t, p++, ":"))
                    {
                        throw Error("':' expected", p - 1);
                    }
                    LPCValue val = ReadValue(t, ref p);
                    // Float, array or mapping keys are rejected, and the error is reported at the
                    // key's start.
                    if (v.IsInt)
                    {
                        list.AsMapping[v.AsInt] = val;
                    }
                    else if (v.IsString)
                    {
                        list.AsMapping[v.AsString] = val;
                    }
                    else
                    {
                        throw Error("bad key", at);
                    }
                }
                else
                {
                    list.AsArray.Add(v);
                }
                SkipSpace(t, ref p);
                if (Is(t, p, ","))
                {
                    p++;
                    SkipSpace(t, ref p);
                }
                else if (!Is(t, p, close))
                {
                    throw Error("'" + close + "' expected", p);
                }
            }
            p += 2;
            return list;
        }

        private static string ReadString(string t, ref int p)
        {
            int start = p++;
            StringBuilder sb = new StringBuilder();
            while (p < t.Length && t[p] != '"')
            {
                char c = t[p++];
                if (c == '\\' && p < t.Length)
                {
                    // Backslash-n becomes a newline, and any other escaped character is kept as it
                    // is, so an escaped quote or backslash gives that character.
                    c = t[p] == 'n' ? '\n' : t[p];
                    p++;
                }
                sb.Append(c);
            }
            // Consumes the closing quote. Reaching the end without one throws, reported at the
            // opening quote.
            if (p++ >= t.Length)
            {
                throw Error("unclosed string", start);
            }
            return sb.ToString();
        }

        private static LPCValue ReadNumber(string t, ref int p)
        {
            int start = p++;
            // Takes every digit, dot, e and sign greedily, so "1-2" becomes one token and fails as
            // a bad number.
            while (p < t.Length && "0123456789.eE+-".IndexOf(t[p]) >= 0)
            {
                p++;
            }
            string s = t.Substring(start, p - start);
            // A dot or exponent makes a float: "3" is an int, while "3.0" and "1e5" are floats. An
            // integer too large for int, such as "3000000000", is not retried as a float and
            // throws.
            bool isFloat = s.IndexOfAny(new char[] { '.', 'e', 'E' }) >= 0;
            int i;
            float f;
            if (!isFloat && int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i))
            {
                return new LPCValue(i);
            }
            if (isFloat && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                return new LPCValue(f);
            }
            throw Error("bad number", start);
        }

        private static void SkipSpace(string t, ref int p)
        {
            while (p < t.Length && char.IsWhiteSpace(t[p]))
            {
                p++;
            }
        }

        private static bool Is(string t, int p, string s)
        {
            // Checks bounds first, so a match attempted near the end gives false instead of
            // throwing.
            return p + s.Length <= t.Length && string.CompareOrdinal(t, p, s, 0, s.Length) == 0;
        }

        private static FormatException Error(string msg, int pos)
        {
            return new FormatException("LPC: " + msg + " at " + pos);
        }
    }
}
