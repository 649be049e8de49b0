/*
 * Checks the LPC text parser. The case covers nested mappings, arrays, escapes, negative and float
 * numbers, trailing commas and integer keys. Printing the result gives a canonical form that
 * parses back to the same text. Each malformed input raises FormatException.
 */
using System;
using Logic.LPC;
using Xunit;

namespace Tests
{
    public class LPCTests
    {
        [Fact]
        public void ParsesNestedTextAndRoundTrips()
        {
            // The array ends with a trailing comma and a newline follows it. The printed form
            // drops the comma and the extra whitespace.
            string text = "([ \"name\" : \"a \\\"b\\\" \\\\c\\n\",\n 7 : ({ -3, 1.5, ({ }), }),\n \"m\" : ([ 1 : 2 ]) ])";
            LPCValue v = LPCRestoreString.RestoreFromString(text);
            Assert.True(v.IsMapping);
            Assert.Equal("a \"b\" \\c\n", v.AsMapping["name"].AsString);
            LPCArray arr = v.AsMapping[7].AsArray;
            Assert.Equal(3, arr.Count);
            Assert.Equal(-3, arr[0].AsInt);
            Assert.True(arr[1].IsFloat);
            Assert.Equal(1.5f, arr[1].AsFloat);
            // AsInt on the float 1.5 truncates it to 1, while IsFloat still reports the float
            // kind.
            Assert.Equal(1, arr[1].AsInt);
            Assert.Equal(0, arr[2].AsArray.Count);
            Assert.Equal(2, v.AsMapping["m"].AsMapping[1].AsInt);
            // Typed accessors throw InvalidCastException when the value is of another kind.
            Assert.Throws<InvalidCastException>(() => arr[0].AsString);

            string printed = v.ToString();
            // Reparsing the printed text and printing it again gives identical text.
            Assert.Equal(printed, LPCRestoreString.RestoreFromString(printed).ToString());
            Assert.Equal("([ \"name\" : \"a \\\"b\\\" \\\\c\\n\", 7 : ({ -3, 1.5, ({ }) }), \"m\" : ([ 1 : 2 ]) ])", printed);
        }

        [Theory]
        [InlineData("")]
        [InlineData("({ 1, 2")]
        [InlineData("([ \"a\" 1 ])")]
        [InlineData("([ ({ }) : 1 ])")]
        [InlineData("\"abc")]
        [InlineData("12 13")]
        [InlineData("@")]
        [InlineData("-")]
        public void MalformedTextThrows(string text)
        {
            Assert.Throws<FormatException>(() => LPCRestoreString.RestoreFromString(text));
        }
    }
}
