/*
 * Static string helpers, most of them extension methods: format checks for numbers, integers and
 * dates; bracket and separator trimming; splitting a delimited string into a de-duplicated list;
 * writing an amount in Chinese capital numerals; length and cutting where a char above 255 counts
 * as two; half-width and full-width conversion; age parsing; and building a flat XML document. The
 * methods share no state and work only on their arguments.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace ObviNix.Common.Base
{
    /// <summary>
    /// 对字符的处理.主要是为了对字符的处理成为系统的规则,方便后面的使用
    /// </summary>
    public static partial class Character
    {
        //根据系统编程规定的分隔字符串的分隔字符
        public static string CompartStr()
        {
            // The separator is a constant, so changing it here changes it for every caller at
            // once.
            return "|";
        }
        public static bool IsNumeric(this string value)
        {
            // Accepts only unsigned digits with an optional fractional part: "12" and "3.5" pass,
            // while "-1", ".5" and "1." fail.
            if (string.IsNullOrEmpty(value)) return false;
            return Regex.IsMatch(value, @"^\d+(\.\d+)?$");
        }

        public static bool IsInt(this string value)
        {
            // Accepts 0 or an unsigned integer without leading zeros, so "007" and "-3" fail;
            // there is no length limit, so a match can still exceed the int range.
            if (string.IsNullOrEmpty(value)) return false;
            return Regex.IsMatch(value, @"^(0|[1-9][0-9]*)$");
        }
        public static bool IsUnsign(this string value)
        {
            // Only positive integers without leading zeros pass, so unlike IsInt, "0" fails here.
            return Regex.IsMatch(value, @"^[1-9]\d*$");
        }
        public static bool IsDateTime(this string strValue)
        {
            if (strValue == null)
                return false;

            // The pattern allows a year from 1000 to 2999, then an optional month, day and
            // HH:mm:ss time with optional .fff, with '-' or '/' between date parts and a space
            // before the time; the code below only checks the day against the month length.
            string model = @"^[1-2]{1}[0-9]{3}((-|\/){1}(([0]?[1-9]{1})|(1[0-2]{1}))((-|\/){1}((([0]?[1-9]{1})|([1-2]{1}[0-9]{1})|(3[0-1]{1})))( (([0-1]{1}[0-9]{1})|2[0-3]{1}):([0-5]{1}[0-9]{1}):([0-5]{1}[0-9]{1})(\.[0-9]{3})?)?)?)?$";
            Regex reg = new Regex(model);
            if (reg.IsMatch(strValue))
            {
                int yearSep = -1, monSep = -1;
                int timeSep = -1;

                // The separator kind comes from whether any '-' exists; a string that mixes '-'
                // and '/' finds no second separator of that kind and returns true without the day
                // check.
                if (-1 != (yearSep = strValue.IndexOf("-")))
                {
                    monSep = strValue.IndexOf("-", yearSep + 1);
                    timeSep = strValue.IndexOf(":");
                }
                else
                {
                    yearSep = strValue.IndexOf("/");
                    monSep = strValue.IndexOf("/", yearSep + 1);
                    timeSep = strValue.IndexOf(":");
                }
                // Year-only and year-month strings have no second separator and are accepted here.
                if (-1 == monSep)
                    return true;
                // With no time, Length + 3 lets the day length computed below reach the end of the
                // string.
                if (-1 == timeSep)
                    timeSep = strValue.Length + 3;
                int intYear = Convert.ToInt32(strValue.Substring(0, yearSep));
                int intMon = Convert.ToInt32(strValue.Substring(yearSep + 1, monSep - yearSep - 1));
                // The day ends three characters before the first ':' (the space plus two hour
                // digits). For "2020-2-29 08:00:00", monSep is 6 and timeSep is 12, so the day is
                // Substring(7, 2) = "29".
                int intDay = Convert.ToInt32(strValue.Substring(monSep + 1, timeSep - monSep - 4));

                // Months 1, 3, 5 and 7 (odd, below 8) and 8, 10 and 12 (even, from 8) allow 31
                // days; the other months except February allow 30.
                if ((intMon < 8 && (1 == intMon % 2)) || (intMon >= 8 && (0 == intMon % 2)))
                {//月份为 1、3、5、7、8、10、12大月
                    if (intDay < 32)
                        return true;
                }
                else if (2 != intMon)
                {
                    if (intDay < 31)
                        return true;
                }
                else
                {//闰年计算  获得天数
                    // Gregorian leap rule: 2000 and 2024 are leap years, 1900 is not. February
                    // allows 29 days in a leap year and 28 otherwise, so "2023-02-29" returns
                    // false.
                    if ((0 == intYear % 400) || ((0 == intYear % 4) && (0 < intYear % 100)))
                    {
                        if (intDay < 30)
                            return true;
                    }
                    else if (intDay < 29)
                        return true;
                }
            }
            return false;
        }
        //替换在括号中的内容
        public static string ReplaceInBracket(this string source_str, string replace_str)
        {
            // Uses round brackets, so "f(a,b)" with "x" gives "f(x)".
            return source_str.ReplaceInBracket(replace_str, '(', ')');

        }
        // 将源字符串中指定字符之间的字符用目标字符替换
        public static string ReplaceInBracket(this string source_str, string replace_str, char start_char, char end_char)
        {
            //取得起始位置的字符
            int start_pos = source_str.IndexOf(start_char);

            // Both positions are first occurrences, so only the first pair is replaced and the
            // brackets themselves are kept.
            int end_pos = source_str.IndexOf(end_char);

            if (start_pos == -1 || end_pos == -1)
                return source_str;

            //组装返回的字符串
            return source_str.Substring(0, start_pos + 1) + replace_str + source_str.Substring(end_pos, source_str.Length - end_pos);
        }

        //剥去末尾的指定字符
        public static string WipeLastSeparator(this string source_str)
        {
            return source_str.WipeLastSeparator(',');
        }

        //剥去字符串中最后一个指定字符之后的字符串
        public static string WipeLastSeparator(this string source_str, char wipe_char)
        {
            //查找字符串中最后一个指定字符的位置
            int last_index = source_str.LastIndexOf(wipe_char);

            // Everything from the last separator on is dropped, not only a trailing one: "1,2,3"
            // gives "1,2" and "a,b," gives "a,b". A separator at index 0 only, or none at all,
            // leaves the string unchanged.
            if (last_index > 0)
            {
                //获得字符串
                source_str = source_str.Substring(0, last_index);
            }

            //返回字符串
            return source_str;
        }
        //分隔组装的字符串
        public static ArrayList GetListFromString(this string source_str, string split_str)
        {

            // Returns distinct pieces in first-seen order: "a|b|a" split on "|" gives [a, b]. A
            // leading separator yields an empty first piece, a trailing one adds nothing, and an
            // empty source gives an empty list.
            ArrayList list = new ArrayList();

            int start = 0;


            while (start < source_str.Length)
            {

                //查找字符串中是否有分隔符
                int target = source_str.IndexOf(split_str, start);

                if (target >= 0)
                {
                    string subStr = source_str.Substring(start, target - start);
                    if (!list.Contains(subStr))
                        list.Add(subStr);
                    // With an empty split_str, IndexOf keeps returning start; Math.Max advances
                    // the scan by at least one character so the loop ends.
                    start = target + Math.Max(split_str.Length, 1);
                }
                else
                {
                    if (!list.Contains(source_str.Substring(start)))
                        list.Add(source_str.Substring(start));
                    break;
                }


            }

            return list;
        }

        public static string UpperMoney(decimal money)
        {
            // CH1 maps each digit value to its capital numeral. CH2 lists place units from largest
            // on the left down to fen on the right, and its 12 entries cover at most 12 digits,
            // which is amounts up to 9999999999.99.
            string[] CH1 = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
            string CH2 = "十亿仟佰拾万仟佰拾元角分";
            //数值取四舍五入,并换算成以分为单位
            money = decimal.Round(money, 2) * 100.00m;

            string capstr, numstr;
            // The amount is now in fen, so 1005.2 becomes 100520 plus decimal places, which are
            // cut at the '.' below. A zero amount returns an empty string.
            if (money == Convert.ToDecimal(0.0000)) return "";
            string sstr1 = money.ToString();

            int ipos1 = sstr1.IndexOf('.');
            if (ipos1 > 0)
                sstr1 = sstr1.Substring(0, ipos1);
            int ilength = sstr1.Length;
            string achar;
            string sstr2 = "整";
            int ipos2 = CH2.Length - 1;
            int ipos_no;
            numstr = "";
            capstr = "";
            // Digits are read right to left while ipos2 moves through CH2 from fen upward. Trace
            // for 100520: the 0 fen adds nothing, 2 gives 贰角, 5 gives 伍元, the 0 before 5 gives 零,
            // the 0 in "00" adds nothing, and 1 gives 壹仟, which yields 壹仟零伍元贰角整.
            for (int i = ilength - 1; i >= 0; i--)
            {
                achar = sstr1.Substring(i, 1);
                // Any char other than a digit or space, such as a leading '-', ends the loop, so a
                // negative amount is written without its sign.
                if ("9876543210 ".IndexOf(achar) < 0)
                    break;

                ipos_no = int.Parse(achar);
                capstr = CH1.GetValue(ipos_no).ToString();
                numstr = CH2.Substring(ipos2, 1);
                if (achar == "0")
                {
                    // A zero at 元, 万 or 亿 keeps the unit but drops the numeral. A zero followed by
                    // another zero writes nothing, so runs of zeros collapse. A lone zero writes 零
                    // without a unit, except in the fen place, where it writes nothing.
                    if ("元,万,亿".IndexOf(numstr) >= 0) capstr = "";
                    else if (i < ilength - 1 && sstr1.Substring(i, 2) == "00") { numstr = ""; capstr = ""; }
                    else
                    {
                        numstr = "";
                        if (i == ilength - 1)
                            capstr = "";
                    }
                }
                sstr2 = capstr + numstr + sstr2;
                ipos2--;
            }
            return sstr2;
        }
        //取得字符占用多少个ASCII的位置，汉字要占据2个ascii的位置，其他的都子占一个
        public static int GetStringASCIILength(this string orastr)
        {
            // Each char above 255 adds one more to the count, so "ab中" gives 4.
            int ilen = orastr.Length;
            foreach (char achar in orastr.ToCharArray())
                if (Convert.ToInt32(achar) > 255) ilen++;
            return ilen;
        }
        /// <summary>
        /// 截取指定的ASCII长度的字符
        /// </summary>
        public static string GetSubStringASCII(this string orastr, int len)
        {
            char[] a = orastr.ToCharArray();
            int i = 0;
            // Each char costs one, and a char above 255 costs one more inside the body. For "a中"
            // with len 2, 'a' leaves 1 and 中 drives it to -1, so the step back below drops 中 and
            // returns "a"; with len 3, both fit.
            for (i = 0; (i < a.Length) && (len > 0); i++, len--)
                if (Convert.ToInt32(a[i]) > 255) len--;

            if (len < 0) i--;
            return orastr.Substring(0, i);
        }
        /// <summary>
        /// 半角到全角转换
        /// </summary>
        public static string ConvertDbcToSbc(this string str)
        {
            char[] c = str.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                byte[] bb = Encoding.Unicode.GetBytes(c, i, 1);
                // Bytes are UTF-16 little-endian, low byte first. Printable ASCII 33 to 126 moves
                // to U+FF01 to U+FF5E, so 'A' (U+0041) becomes U+FF21; the space and chars above
                // U+00FF stay as they are.
                if (bb.Length == 2 && bb[1] == 0 && bb[0] > 32 && bb[0] < 127)
                {
                    bb[0] = (byte)(bb[0] - 32);
                    bb[1] = 255;
                    c[i] = Encoding.Unicode.GetChars(bb)[0];
                }
            }
            return new string(c);
        }
        /// <summary>
        /// 全角到半角的转换
        /// </summary>
        public static string ConvertSbcToDbc(this string str)
        {
            char[] c = str.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                byte[] bb = Encoding.Unicode.GetBytes(c, i, 1);
                // This reverses ConvertDbcToSbc, mapping U+FF01 to U+FF5E back to 33 to 126; the
                // full-width space U+3000 lies outside that range and stays.
                if (bb.Length == 2 && bb[1] == 255 && bb[0] > 0 && bb[0] < 95)
                {
                    bb[0] = (byte)(bb[0] + 32);
                    bb[1] = 0;
                    c[i] = Encoding.Unicode.GetChars(bb)[0];
                }
            }
            return new string(c);
        }
        /// <summary>
        /// 将数字字符串转成数组,并带上指定的前缀或后缀,定长
        /// </summary>
        /// <param name="numString">数字字符串</param>
        /// <param name="unitLength">单元长度</param>
        /// <param name="BefortFixText">前缀</param>
        /// <param name="LastFixText">后缀</param>
        /// <param name="numArray">数组</param>
        public static int NumStringToNumArray(string numString, int unitLength, string BefortFixText, string LastFixText, out List<string> numArray, out string rtnText)
        {
            string[] retArray;
            // Delegates to the string[] overload and copies only the first rtnint items it
            // reports; the return value is that same count.
            int rtnint = NumStringToNumArray(numString, unitLength, BefortFixText, LastFixText, out retArray, out rtnText);
            numArray = new List<string>();
            for (int i = 0; i < rtnint; i++)
                numArray.Add(retArray[i]);
            return rtnint;
        }
        private static bool FindKeyInArray(string[] strs, string key)
        {
            if (strs == null)
                return false;
            int i;
            for (i = 0; i < strs.Length; i++)
                if (strs[i] == key) break;
            // True only when the loop broke on an exact, case-sensitive match before the end; a
            // null array returns false.
            return (i < strs.Length);
        }
        /// <param name="ageandunit">年龄的字符串,不带单位的字符传,格式是93或23月或4月之类的字符串</param>
        /// <param name="age">年龄数值</param>
        /// <param name="ageunit">单位代码</param>
        public static void GetAgeInfo(this string ageandunit, ref int age, ref string ageunit)
        {
            // Defaults are set first, so after a failure the caller gets age 0 with whatever unit
            // was set before the failure, for example M for "x月".
            age = 0;
            ageunit = "Y";
            try
            {
                string unit = "";
                // A single character is parsed whole with no unit taken from it; "23月" gives M and
                // 23, and "93" gives Y and 93.
                if (ageandunit.Length >= 2)
                    unit = ageandunit.Substring(ageandunit.Length - 1, 1);
                switch (unit)
                {
                    case "天":
                        ageunit = "D";
                        age = int.Parse(ageandunit.Substring(0, ageandunit.Length - 1));
                        break;
                    case "月":
                        ageunit = "M";
                        age = int.Parse(ageandunit.Substring(0, ageandunit.Length - 1));
                        break;
                    case "岁":
                        ageunit = "Y";
                        age = int.Parse(ageandunit.Substring(0, ageandunit.Length - 1));
                        break;
                    // When the last character is not a known unit, the whole string is parsed as
                    // years; non-numeric text or null ends in the empty catch.
                    default:
                        age = int.Parse(ageandunit.Substring(0, ageandunit.Length));
                        break;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// 组装XML，元素和内容一一对应
        /// </summary>
        /// <param name="element">元素</param>
        /// <param name="content">内容</param>
        /// <returns>XML正文</returns>
        public static string WriteXml(string[] element, string[] content)
        {
            // element and content are paired by index, so content needs at least as many items as
            // element.
            string rtnString = "";
            using (System.IO.StringWriter stsw = new System.IO.StringWriter())
            {
                // Writing into a StringWriter makes the XML declaration report UTF-16. WriteString
                // escapes markup in the content, while an invalid element name throws. The output
                // has the form root, then one child per element holding its content.
                XmlTextWriter sw = new XmlTextWriter(stsw);
                sw.WriteStartDocument();
                sw.WriteStartElement("root");
                for (int i = 0; i < element.Length; i++)
                {
                    sw.WriteStartElement(element[i]);
                    sw.WriteString(content[i]);
                    sw.WriteEndElement();
                }
                sw.WriteEndElement();
                sw.WriteEndDocument();
                rtnString = stsw.ToString();
            }
            return rtnString;
        }
    }
}
