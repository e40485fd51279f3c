/*
 * Switches the active keyboard input language by layout name, and builds an input-code string for
 * text by looking up each character in KTSYS_INPUTCODE. The lookup picks its result column from
 * input_type, and the length-limited overload cuts the result of the unlimited one.
 */
using System;

using System.Windows.Forms;
using ObviNix.Common.DBBase;

namespace ObviNix.Common.Base
{
    /// <summary>
    /// 输入法相关操作
    /// </summary>
    public static class IME
    {

        /// <summary>
        /// 设置键盘的输入法，切换到指定的输入法(不需要给出输入法的具体形式，如 0804000 )
        /// </summary>
        /// <param name="ime_name"></param>
        public static void SetIme(string ime_name)
        {

            // Resetting to the default first means an unknown ime_name leaves the default language
            // active; the LayoutName match is exact and case-sensitive.
            InputLanguage.CurrentInputLanguage = InputLanguage.DefaultInputLanguage; //InputLanguage 类 请查询 MSDN中的描述。 
            foreach (InputLanguage language in InputLanguage.InstalledInputLanguages)
            {
                if (language.LayoutName == ime_name)
                {

                    InputLanguage.CurrentInputLanguage = language;
                    break;
                }
            }

        }

        /// <summary>
        /// 根据设定转化为输入码简码
        /// 加入参数可以设置不同的input_type
        /// </summary>
        /// <param name="source"></param>
        /// <param name="input_type">Ｂ为不带音标简拼，Ｓ带音标简拼，Ｆ全拼？</param>
        /// <returns></returns>
        public static string GetInputCode(string source, string input_type)
        {
            string result = "";

            //列名后缀只允许字母、数字和下划线
            if (!string.IsNullOrEmpty(input_type) && !System.Text.RegularExpressions.Regex.IsMatch(input_type, "^[A-Za-z0-9_]+$"))
            {
                // input_type is concatenated into the column name, so any other character makes
                // the method return source unchanged. A null or empty input_type passes and
                // selects the column INPUTCODE.
                return source;
            }
             
            string sql = "SELECT INPUTCODE" + input_type + " FROM KTSYS_INPUTCODE WHERE CHAR_CHN = :cchar";
            // One query runs per character of source; a null source throws NullReferenceException
            // here.
            for (int i = 0; i < source.Length; i++)
            {

                object obj;
                DataParamCol param = new DataParamCol(
                    new DataParam[] { 
                        new InputDataParam("cchar", source[i].ToString())
                   });

                obj = null;
                SystemInfo.DbData.ExecuteScalar(sql, param, ref obj);

                // Characters with no row or a NULL code are copied through, so "A1" with no
                // matches stays "A1".
                if (obj != null && !Convert.IsDBNull(obj))
                {//如果查询到
                    result += obj.ToString();
                }
                else
                {
                    //如果不成功。 则原样输出
                    result = result + source[i].ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// 根据设定转化为输入码简码
        /// 加入参数可以设置不同的input_type
        /// </summary>
        /// <param name="source"></param>
        /// <param name="input_type">Ｂ为不带音标简拼，Ｓ带音标简拼，Ｆ全拼？</param>
        /// <param name="max_len">限制最大长度</param>
        /// <returns></returns>
        public static string GetInputCode(string source, string input_type, int max_len)
        {
            string val = GetInputCode(source, input_type);
            // When max_len is equal to or below the length, Substring cuts the result, so "zgr"
            // with max_len 2 gives "zg"; a negative max_len throws ArgumentOutOfRangeException.
            if (max_len > val.Length)
            {
                return val;
            }
            else
            {
                return val.Substring(0, max_len);
            }
        }
    }
}
