/*
 * Expands a comma-separated list of numbers and ranges such as "1-3,5" into fixed-width strings
 * wrapped in the given prefix and suffix. Duplicates are dropped and first-seen order is kept, and
 * the result is joined with the separator from CompartStr.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ObviNix.Common.Base
{
    public static partial class Character
    {
        /// <summary>
        /// 将数字字符串转成数组,并带上指定的前缀或后缀,定长
        /// </summary>
        /// <param name="numString">数字字符串,以逗号分隔的数字或范围,如 1-3,5</param>
        /// <param name="unitLength">单元长度,不足时左补0</param>
        /// <param name="BefortFixText">前缀</param>
        /// <param name="LastFixText">后缀</param>
        /// <param name="numArray">数组,重复的不再加入</param>
        /// <param name="rtnText">以分隔字符组装的结果,出错时为出错的部分</param>
        /// <returns>数组的个数,出错返回-1</returns>
        public static int NumStringToNumArray(string numString, int unitLength, string BefortFixText, string LastFixText, out string[] numArray, out string rtnText)
        {
            List<string> list = new List<string>();
            numArray = new string[0];
            foreach (string part in numString.Split(','))
            {
                string item = part.Trim();
                if (item == "")
                    continue;
                // Each trimmed part must be one digit run or two digit runs joined by a single
                // hyphen, so signs, inner spaces or other text fail.
                Match match = Regex.Match(item, @"^(\d+)(-(\d+))?$");
                long start = match.Success ? long.Parse(match.Groups[1].Value) : 0;
                long end = match.Groups[3].Success ? long.Parse(match.Groups[3].Value) : start;
                // A reversed range such as 5-3 fails like bad text; rtnText then holds the
                // offending part, and numArray keeps what earlier parts produced.
                if (!match.Success || end < start)
                {
                    rtnText = "无效的数字或范围:" + item;
                    return -1;
                }
                for (long num = start; num <= end; num++)
                {
                    // Example: unitLength 3, prefix "A", no suffix turns 7 into "A007"; PadLeft
                    // never cuts, so 1234 stays "A1234".
                    string text = BefortFixText + num.ToString().PadLeft(unitLength, '0') + LastFixText;
                    if (!FindKeyInArray(numArray, text))
                    {
                        list.Add(text);
                        // The array is rebuilt after each addition because FindKeyInArray checks
                        // duplicates against numArray, not the list.
                        numArray = list.ToArray();
                    }
                }
            }
            rtnText = string.Join(CompartStr(), numArray);
            return numArray.Length;
        }
    }
}
