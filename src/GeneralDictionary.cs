/*
 * Reads and deletes rows in the dictionary tables KTSYS_DICTIONARY and KTSYS_DICTIONARY_TABLE
 * through the shared SystemInfo.DbData connection. Every query binds its values as InputDataParam
 * entries whose names match the :name placeholders in the SQL text. The deletes, the default-value
 * query and the list query check IsOpen first and fall back to false, "" or an empty table. The
 * ID, code and name lookups instead catch any exception and return -1 or null.
 */
using System.Text;
using System.Data;
using ObviNix.Common.DBBase;

namespace ObviNix.Common.Base
{
    public static class GeneralDictionary
    {
        /// <summary>
        ///  返回字典名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static object GetDictValue(string id)
        {
            // Passes table, key column, key value and result column to GetValue and returns
            // whatever it yields, untyped.
            return SystemInfo.DbData.GetValue("KTSYS_DICTIONARY", "DT_ID", id, "DT_NAME");
        }

        /// <summary>
        /// 判断子典是否已经存在
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsDictExist(string id)
        {
            return  SystemInfo.DbData.IsExist("KTSYS_DICTIONARY", "DT_ID", id);
        }

        /// <summary>
        /// 删除指定的字典数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeleteDict(string id)
        {
            DataParamCol param = new DataParamCol(new DataParam[]{
                    new InputDataParam("did", id)
            });

            // && short-circuits, so nothing runs on a closed connection. true needs ExecuteSql to
            // report exactly 1, so an id that matches no rows or several rows gives false.
            return SystemInfo.DbData.IsOpen && SystemInfo.DbData.ExecuteSql(
                "DELETE KTSYS_DICTIONARY WHERE DT_ID = :did", param) == 1;
        }

        /// <summary>
        /// 判断子典大类是否已经存在
        /// </summary>
        /// <param name="tabid"></param>
        /// <returns></returns>
        public static bool IsDictTableExist(string tabid)
        {
            return  SystemInfo.DbData.IsExist("KTSYS_DICTIONARY_TABLE", "DT_TB_TABLE_CODE", tabid);
        }

        /// <summary>
        /// 删除子典大类及相关字典信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeleteTableDict(string id)
        {
            DataParamCol param = new DataParamCol(new DataParam[]{
                    new InputDataParam("did", id)
            });

            // Only KTSYS_DICTIONARY_TABLE is targeted; entries in KTSYS_DICTIONARY for that code
            // are not removed by this statement.
            return SystemInfo.DbData.IsOpen && SystemInfo.DbData.ExecuteSql(
                "DELETE KTSYS_DICTIONARY_TABLE WHERE DT_TB_TABLE_CODE = :did", param) == 1;
        }

        /// <summary>
        /// 返回指定类别下默认的代码值
        /// </summary>
        /// <param name="type_name"></param>
        /// <returns></returns>
        public static string GetDictDefaultValue(string type_name)
        {
            DataParamCol param = new DataParamCol(new DataParam[]{
                    new InputDataParam("did", type_name)
            });

            if (SystemInfo.DbData.IsOpen)
            {
                string val = "";
                // val starts as "" and is filled through ref; only rows of that DT_TYPE flagged
                // DT_DEFAULT_IS = 'Y' qualify.
                SystemInfo.DbData.ExecuteScalar<string>("SELECT DT_CODE FROM KTSYS_DICTIONARY WHERE DT_TYPE = :did AND DT_DEFAULT_IS = 'Y'", param, ref val);
                return val;
             }

            return "";
        }

        /// <summary>
        /// 返回编码代表的对象ID，返回值小于0的时候表明没有找到指定的ID
        /// </summary>
        /// <param name="type"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static int GetDictID(string type, string code)
        {
            DataParamCol param = new DataParamCol(new DataParam[]{
                    new InputDataParam("idvalue", code),
                    new InputDataParam("type", type)
            });

            string sql = "SELECT DT_ID FROM KTSYS_DICTIONARY WHERE DT_CODE = :idvalue AND DT_TYPE = :type";
            int result;
            try
            {
                // obj is preset to -1 so that value survives if ExecuteScalar does not overwrite
                // it. Its return flag is ignored here, there is no IsOpen check, and any exception
                // also maps to -1.
                int obj = -1;
                SystemInfo.DbData.ExecuteScalar<int>(sql, param, ref obj);
                result = obj;
                
            }
            catch
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// 返回指定大类里的编码值对应的汉字名称
        /// </summary>
        /// <param name="type"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetDictNameByCode(string type, string code)
        {
            DataParamCol param = new DataParamCol(new DataParam[]{
                    new InputDataParam("idvalue", code),
                    new InputDataParam("type", type)
            });

            string sql = "SELECT DT_NAME FROM KTSYS_DICTIONARY WHERE DT_CODE = :idvalue AND DT_TYPE = :type";

            try
            {
                string obj = null;
                // The name is returned only when ExecuteScalar reports success; a false result or
                // an exception both give null.
                if (SystemInfo.DbData.ExecuteScalar<string>(sql, param, ref obj))
                {
                    return obj;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 返回指定大类里的ID值对应的编码
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetDictCode(string type, string id)
        {
            DataParamCol param = new DataParamCol(new DataParam[]{
                    new InputDataParam("idvalue", id),
                    new InputDataParam("type", type)
            });

            string sql = "SELECT DT_CODE FROM KTSYS_DICTIONARY WHERE DT_ID = :idvalue AND DT_TYPE = :type";
            try
            {
                string obj = null;
                // Same success rule as GetDictNameByCode: null means the row was not found or the
                // query failed.
                if (SystemInfo.DbData.ExecuteScalar<string>(sql, param, ref obj))
                {
                    return obj;
                }
                return null;  
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 返回一个指定的代码类里的字典列表
        /// </summary>
        /// <param name="param_type"></param>
        /// <param name="param_where"></param>
        /// <param name="param_use"></param>
        /// <returns></returns>
        public static DataTable GetDictList(string param_type, string param_where, bool param_use)
        {
            // This fresh, empty table is what comes back when the connection is closed.
            DataTable dt = new DataTable();

            DataParamCol param = new DataParamCol(new DataParam[]{
                    new InputDataParam("type", param_type)
            });

            if (SystemInfo.DbData.IsOpen)
            {
                System.Text.StringBuilder sql = new StringBuilder();
                sql.Append("SELECT DT_ID, DT_TYPE, DT_NAME, DT_CODE, DT_USE FROM KTSYS_DICTIONARY WHERE DT_TYPE = :type");
                // param_use picks exactly one of DT_USE 'Y' or 'N', so no call returns both active
                // and inactive entries.
                if (param_use)
                {
                    sql.Append(" AND DT_USE = 'Y' ");
                }
                else
                {
                    sql.Append(" AND DT_USE = 'N' ");
                }

                // param_where must not be null, since its Length is read. A non-empty value is
                // appended verbatim after " and ", so "DT_CODE LIKE 'A%'" yields "... AND DT_USE =
                // 'Y'  and DT_CODE LIKE 'A%'".
                if (param_where.Length > 0)
                {
                    sql.Append(" and " + param_where);
                }

                SystemInfo.DbData.Retrieve(sql.ToString(), param, ref dt);
            }
            return dt;
        }
 
    }
}
