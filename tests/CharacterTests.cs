/*
 * Exercises the string extension helpers and the static Character methods, each fact pairing
 * inputs with expected outputs: numeric and date recognition, bracket and separator edits,
 * de-duplicating splits, Chinese uppercase money text, byte-width measuring and cutting,
 * full-width and half-width conversion, number-range expansion, age parsing and XML building. The
 * facts share no state, and none of them prepares database rows.
 */
using System.Collections.Generic;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class CharacterTests
    {
        [Fact]
        public void NumberAndDateChecks()
        {
            Assert.True("12.5".IsNumeric());
            // Exponent notation is not counted as numeric, while a decimal point is.
            Assert.False("1e5".IsNumeric());
            Assert.True("0".IsInt());
            // A leading zero makes a multi-digit string fail IsInt, yet a lone "0" passes;
            // IsUnsign rejects zero.
            Assert.False("012".IsInt());
            Assert.False("0".IsUnsign());
            Assert.True("2012-08-31".IsDateTime());
            Assert.True("2012/12/31 23:59:59".IsDateTime());
            // Calendar validity is checked as well as the pattern: September has 30 days, and 29
            // February passes only in the leap year 2012.
            Assert.False("2012-09-31".IsDateTime());
            Assert.True("2012-02-29".IsDateTime());
            Assert.False("2011-02-29".IsDateTime());
            Assert.False("2012-13-01".IsDateTime());
            // A digit run without separators and a date with leading text are both refused, so the
            // whole string must be the date.
            Assert.False("123452012".IsDateTime());
            Assert.False("on 2012-08-31".IsDateTime());
        }

        [Fact]
        public void BracketSeparatorAndListHelpers()
        {
            // Everything between the brackets is replaced, commas and space included, and the
            // brackets themselves stay; a string with no opening bracket comes back unchanged.
            Assert.Equal("f(x)+1", "f(a, b)+1".ReplaceInBracket("x"));
            Assert.Equal("no bracket", "no bracket".ReplaceInBracket("x"));
            Assert.Equal("a[1]", "a[0]".ReplaceInBracket("1", '[', ']'));
            // Only the text from the last separator onward is dropped; when the given separator is
            // absent the string is untouched.
            Assert.Equal("a,b", "a,b,c".WipeLastSeparator());
            Assert.Equal("a-b", "a-b".WipeLastSeparator('|'));
            // Splitting on a multi-character separator keeps the first occurrence of each item in
            // order and drops later duplicates, so "a||b||a||c" gives a, b, c.
            Assert.Equal(new object[] { "a", "b", "c" }, "a||b||a||c".GetListFromString("||").ToArray());
            Assert.Equal(new object[] { "a", "b" }, "a,b,a".GetListFromString(",").ToArray());
        }

        [Fact]
        public void UpperMoney()
        {
            // 1020.56 reads as 壹仟 (one thousand), 零 for the empty hundreds place, 贰拾 (twenty), 元,
            // then 伍角 and 陆分 for the fraction and a closing 整; an amount under one fen gives an
            // empty string.
            Assert.Equal("壹仟零贰拾元伍角陆分整", Character.UpperMoney(1020.56m));
            Assert.Equal("壹拾万元整", Character.UpperMoney(100000m));
            Assert.Equal("", Character.UpperMoney(0.001m));
        }

        [Fact]
        public void AsciiLengthAndWidth()
        {
            // Each Chinese character counts as two bytes and each ASCII letter as one, so 中文ab is
            // 6; cutting at 3 cannot split 文 and stops after 中, while 5 keeps 中文a.
            Assert.Equal(6, "中文ab".GetStringASCIILength());
            Assert.Equal("中", "中文ab".GetSubStringASCII(3));
            Assert.Equal("中文a", "中文ab".GetSubStringASCII(5));
            Assert.Equal("ａｂ１", "ab1".ConvertDbcToSbc());
            Assert.Equal("ab1中", "ａｂ１中".ConvertSbcToDbc());
            // Letters are widened, but the \r\n pair and é pass through unchanged; in the reverse
            // direction the full-width ￥ stays as it is.
            Assert.Equal("ａ ｂ\r\né", "a b\r\né".ConvertDbcToSbc());
            Assert.Equal("a b￥", "ａ ｂ￥".ConvertSbcToDbc());
        }

        [Fact]
        public void NumStringToNumArray()
        {
            string[] items;
            string text;
            // The range 1-3 expands to 1, 2, 3, then 5 follows and the repeated 2 is dropped,
            // giving 4; each number is zero-padded to width 3, wrapped in A and B, and the text
            // output joins the items with |.
            Assert.Equal(4, Character.NumStringToNumArray("1-3,5,2", 3, "A", "B", out items, out text));
            Assert.Equal(new[] { "A001B", "A002B", "A003B", "A005B" }, items);
            Assert.Equal("A001B|A002B|A003B|A005B", text);

            List<string> list;
            // Input order is kept without sorting, and a width of 1 does not truncate 10.
            Assert.Equal(2, Character.NumStringToNumArray("10,9", 1, "", "", out list, out text));
            Assert.Equal(new[] { "10", "9" }, list);

            // An unparsable piece makes the call return -1 with an empty list and an error text
            // naming the piece; a descending range such as 5-3 is also refused.
            Assert.Equal(-1, Character.NumStringToNumArray("1,x2", 2, "", "", out list, out text));
            Assert.Empty(list);
            Assert.Contains("x2", text);
            Assert.Equal(-1, Character.NumStringToNumArray("5-3", 2, "", "", out items, out text));
        }

        [Fact]
        public void GetAgeInfoParsesUnits()
        {
            // The same ref variables are reused across calls, so each assert shows what one call
            // overwrote.
            int age = -1;
            string unit = "";
            "23月".GetAgeInfo(ref age, ref unit);
            // 月 gives unit M, 天 gives D and 岁 gives Y.
            Assert.Equal(new object[] { 23, "M" }, new object[] { age, unit });
            "5天".GetAgeInfo(ref age, ref unit);
            Assert.Equal(new object[] { 5, "D" }, new object[] { age, unit });
            "3岁".GetAgeInfo(ref age, ref unit);
            Assert.Equal(new object[] { 3, "Y" }, new object[] { age, unit });
            "93".GetAgeInfo(ref age, ref unit);
            // A bare number defaults to years, and non-numeric text resets the age to 0 with unit
            // Y.
            Assert.Equal(new object[] { 93, "Y" }, new object[] { age, unit });
            "abc".GetAgeInfo(ref age, ref unit);
            Assert.Equal(new object[] { 0, "Y" }, new object[] { age, unit });
        }

        [Fact]
        public void WriteXml()
        {
            // Tags come from the first array and inner text from the second, matched by position
            // under a root element; only that element is compared, so nothing before it, such as a
            // declaration, is checked.
            string xml = Character.WriteXml(new[] { "name", "age" }, new[] { "张三", "3" });
            Assert.Contains("<root><name>张三</name><age>3</age></root>", xml);
        }
    }
}
