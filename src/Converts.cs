/*
 * Converts loosely typed values, usually DataRow cells, into CLR types with a caller-supplied
 * fallback. It also prepares values for database parameters by mapping null-like input to
 * DBNull.Value, and moves DataSet and DataTable contents to and from XML strings and files. The
 * object-to-type readers do not throw on bad data: null, DBNull, text that fails the Character
 * check and any conversion exception all yield default_value, and each DataRow overload just
 * indexes the column and forwards. The SetDb* writers do the opposite and let conversion errors
 * reach the caller. The XML writers share one pattern: serialize into a MemoryStream as UTF-16
 * with no byte order mark, copy the bytes out, decode and trim; the readers parse with external
 * resolution switched off and let ReadXml build the tables.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Xml;

namespace ObviNix.Common.Base
{
    /// <summary>
    /// 将数据类型转换为系统数据类型
    /// </summary>
    public static class Converts
    {
 
      
        #region "以下是 从object 转换到 其他类型 "

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static DateTime ConverToDateTime(object obj, DateTime default_value)
        {
            // Null and DBNull are tested first, so a missing database value maps straight to
            // default_value without reaching Convert.
            if (obj is DBNull || obj == null)
            {
                return default_value;
            }
            try
            {
                // Convert.ToDateTime parses strings with the current culture; text such as "abc",
                // or a value with no DateTime conversion such as an int, throws and lands in the
                // catch, which returns default_value.
                return Convert.ToDateTime(obj);
            }
            catch
            {
                return default_value;
            }
        }

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="col_name"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static DateTime ConverToDateTime(DataRow dr, string col_name, DateTime default_value)
        {
            // The column lookup runs here, outside the try in the object overload, so a column
            // name missing from dr's table raises ArgumentException from the DataRow indexer
            // instead of returning default_value.
            return ConverToDateTime(dr[col_name], default_value);
        }


        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Int16 ConverToShort(object obj, Int16 default_value)
        {
            // The || order matters: obj.ToString() is only reached after null has been excluded.
            // Its text must then pass Character.IsInt before Convert is tried, and anything that
            // check rejects returns default_value without an exception.
            if (obj is DBNull || obj == null || !Character.IsInt(obj.ToString()))
            {
                return default_value;
            }
            try
            {
                // Text that passes the check but does not fit in 16 bits, for example 70000, makes
                // Convert.ToInt16 throw OverflowException, and the catch turns that into
                // default_value.
                return Convert.ToInt16(obj);
            }
            catch
            {
                return default_value;
            }
        }

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="col_name"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Int16 ConverToShort(DataRow dr, string col_name, Int16 default_value)
        {
            // Same column rule as the DateTime row overload: an unknown col_name throws instead of
            // returning the default.
            return ConverToShort(dr[col_name], default_value);
        }

     
      
        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Int32 ConverToInt(object obj, Int32 default_value)
        {
            // Same screening as ConverToShort, widened to Int32: "42" gives 42, while DBNull or
            // null gives default_value.
            if (obj is DBNull || obj == null || !Character.IsInt(obj.ToString()))
            {
                return default_value;
            }
            try
            {
                // A value such as 3000000000 that passes the text check overflows Int32 here and
                // falls back to default_value.
                return Convert.ToInt32(obj);
            }
            catch
            {
                return default_value;
            }
        }

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="col_name"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Int32 ConverToInt(DataRow dr, string col_name, Int32 default_value)
        {
            return ConverToInt(dr[col_name], default_value);
        }


        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Int64 ConverToLong(object obj, Int64 default_value)
        {
            // Same screening as the other integer readers; only the target range changes to Int64.
            if (obj is DBNull || obj == null || !Character.IsInt(obj.ToString()))
            {
                return default_value;
            }
            try
            {
                return Convert.ToInt64(obj);
            }
            catch
            {
                return default_value;
            }
        }

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="col_name"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Int64 ConverToLong(DataRow dr, string col_name, Int64 default_value)
        {
            return ConverToLong(dr[col_name], default_value);
        }


        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Decimal ConverToDecimal(object obj, Decimal default_value)
        {
            // The Decimal and Double readers screen with Character.IsNumeric instead of IsInt, so
            // whatever that method accepts beyond plain integers can reach Convert.
            if (obj is DBNull || obj == null || !Character.IsNumeric(obj.ToString()))
            {
                return default_value;
            }
            try
            {
                // Convert.ToDecimal parses strings with the current culture, so the accepted
                // decimal separator depends on the thread's culture; a parse or overflow failure
                // returns default_value.
                return Convert.ToDecimal(obj);
            }
            catch
            {
                return default_value;
            }
        }

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="col_name"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Decimal ConverToDecimal(DataRow dr, string col_name, Decimal default_value)
        {
            return ConverToDecimal(dr[col_name], default_value);
        }


        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Double ConverToDouble(object obj, Double default_value)
        {
            if (obj is DBNull || obj == null || !Character.IsNumeric(obj.ToString()))
            {
                return default_value;
            }
            try
            {
                return Convert.ToDouble(obj);
            }
            catch
            {
                return default_value;
            }
        }

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="col_name"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static Double ConverToDouble(DataRow dr, string col_name, Double default_value)
        {
            return ConverToDouble(dr[col_name], default_value);
        }


        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static string ConverToString(object obj, string default_value)
        {
            // Only null and DBNull take the fallback; an empty string comes back as an empty
            // string, not as default_value.
            if (obj is DBNull || obj == null)
            {
                return default_value;
            }
            try
            {
                // Convert.ToString formats numbers and dates with the current culture, so a
                // DateTime cell comes back in the local date format.
                return Convert.ToString(obj);
            }
            catch
            {
                return default_value;
            }
        }

        /// <summary>
        /// 从object 转换到 具体类型
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="col_name"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static string ConverToString(DataRow dr, string col_name, string default_value)
        {
            return ConverToString(dr[col_name], default_value);
        }

        #endregion

        #region "以下是 数据库相关的类型转换 "

        /// <summary>
        /// 插入数据库,
        /// 当obj为空时插入数据库里的null
        /// 当obj不为空时插入数据库里的具体值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object SetDbDateTime(object obj)
        {
            // These writers treat three cases as "no value" and send DBNull.Value: null; DBNull
            // itself, compared by reference, which matches because DBNull.Value is the single
            // instance; and any object whose ToString is empty, so "" becomes NULL in the
            // database.
            if (obj == null || obj == DBNull.Value || obj.ToString() == string.Empty)
            {
                return DBNull.Value;
            }
            // There is no try here: a non-empty value that cannot be converted, such as "abc",
            // throws FormatException to the caller instead of becoming DBNull.
            return Convert.ToDateTime(obj);
        }


        /// <summary>
        /// 插入数据库,
        /// 当obj为空时插入数据库里的null
        /// 当obj不为空时插入数据库里的具体值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object SetDbInt(object obj)
        {
            if (obj == null || obj == DBNull.Value || obj.ToString() == string.Empty)
            {
                return DBNull.Value;
            }
            // SetDbInt("12") returns a boxed 12, SetDbInt("") returns DBNull.Value, and
            // SetDbInt("1.5") throws FormatException.
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 插入数据库,
        /// 当obj为空时插入数据库里的null
        /// 当obj不为空时插入数据库里的具体值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object SetDbLong(object obj)
        {
            if (obj == null || obj == DBNull.Value || obj.ToString() == string.Empty)
            {
                return DBNull.Value;
            }
            return Convert.ToInt64(obj);
        }

        /// <summary>
        /// 插入数据库,
        /// 当obj为空时插入数据库里的null
        /// 当obj不为空时插入数据库里的具体值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object SetDbDecimal(object obj)
        {
            if (obj == null || obj == DBNull.Value || obj.ToString() == string.Empty)
            {
                return DBNull.Value;
            }
            return Convert.ToDecimal(obj);
        }

        /// <summary>
        /// 插入数据库,
        /// 当obj为空时插入数据库里的null
        /// 当obj不为空时插入数据库里的具体值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object SetDbString(object obj)
        {
            if (obj == null || obj == DBNull.Value || obj.ToString() == string.Empty)
            {
                return DBNull.Value;
            }

            // Whitespace-only text is not empty, so " " is stored as a space rather than as NULL.
            return obj.ToString();
        }

        #endregion

        #region "以下是DataSet和XML格式之间进行转换 "

        /// <summary>
        /// *==============
        /// * 从DataSet转换成XML
        /// *==============
        /// <summary>
        /// 从DataSet对象转换为XML文件
        /// </summary>
        /// <param name="xmlDS">需要转换的DataSet对象</param>
        /// <returns>XML文件</returns>
        public static string DataSetToXML(DataSet xmlDS)
        {
            // Both start as null so the finally block can tell whether the writer was ever
            // created.
            MemoryStream stream = null;
            XmlTextWriter writer = null;
            try
            {
                //序列化DataTable格式的数据集
                stream = new MemoryStream();
                // UnicodeEncoding(false, false) writes little-endian UTF-16 with no byte order
                // mark, so the bytes decode with the plain UnicodeEncoding below without a leading
                // U+FEFF character.
                writer = new XmlTextWriter(stream, new UnicodeEncoding(false, false));
                xmlDS.WriteXml(writer);
                int count = (int)stream.Length;
                byte[] arr = new byte[count];
                // After writing, the stream position sits at the end, so it is rewound before the
                // bytes are copied into arr.
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(arr, 0, count);
                //返回Unicode编码格式的文件
                UnicodeEncoding utf = new UnicodeEncoding();
                return utf.GetString(arr).Trim();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }


        /// <summary>
        /// *==========================================
        /// * 从 DataTable 转换成XML
        /// * ( 从DataSet中选择一个DataTable,转换为XML字符串 )
        /// *==========================================
        /// <summary>
        /// 将 DataTable 转换成 Xml
        /// </summary>
        /// <param name="dt"> DataTable </param>
        /// <returns>返回 xml 字符串</returns>
        public static string DataTableToXml(DataTable dt)
        {
            // A null table yields an empty string rather than an exception.
            if (dt != null)
            {
                MemoryStream stream = null;
                XmlTextWriter writer = null;
                try
                {
                    //序列化DataTable格式的数据集
                    stream = new MemoryStream();
                    writer = new XmlTextWriter(stream, new UnicodeEncoding(false, false));
                    // DataTable.WriteXml needs a TableName; an unnamed table throws
                    // InvalidOperationException, which is passed on to the caller.
                    dt.WriteXml(writer);
                    int count = (int)stream.Length;
                    byte[] arr = new byte[count];
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Read(arr, 0, count);
                    //返回Unicode编码格式的文件
                    UnicodeEncoding utf = new UnicodeEncoding();
                    string strXml = utf.GetString(arr).Trim();
                    return strXml;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (writer != null)
                    {
                        // Writer and stream are released in finally, so they close on both the
                        // return path and the exception path.
                        writer.Close();
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            return "";
        }


        /// <summary>
        /// 通过索引可以实现
        /// 从 DataSet 对象中选择指定的表转换为 XML
        /// </summary>
        /// <param name="ds">DataSet 对象</param>
        /// <param name="tableIndex">表索引,若为-1则转换第0张表</param>
        /// <returns></returns>
        public static string DataTableToXml(DataSet ds, int tableIndex)
        {
            // -1 stands for the first table, so tableIndex -1 and 0 both give Tables[0]; any other
            // index outside the collection throws IndexOutOfRangeException from the indexer.
            if (tableIndex != -1)
            {
                return DataTableToXml(ds.Tables[tableIndex]);
            }
            return DataTableToXml(ds.Tables[0]);
        }

        /// <summary>
        /// 将 dataview 的 table 转为 xml 字符串
        /// </summary>
        /// <param name="dv"></param>
        /// <returns></returns>
        public static string DataTableToXml(DataView dv)
        {
            // The whole underlying table is serialized; the view's row filter and sort order are
            // not applied.
            return DataTableToXml(dv.Table);
        }


        /// <summary>
        /// 从 DataTable 转换成XML
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="path">Xml路径</param>
        /// <param name="xmlFilePath">Xml文件名</param>
        /// <returns></returns>
        public static bool DataTableToXmlFile(DataTable dt, string path, string xmlFilePath)
        {
            // Returns false without touching the disk when dt is null or no file name is given;
            // path itself may be empty.
            if (dt != null && !string.IsNullOrEmpty(xmlFilePath))
            {
                MemoryStream stream = null;
                XmlTextWriter writer = null;
                try
                {
                    //序列化DataTable格式的数据集
                    stream = new MemoryStream();
                    writer = new XmlTextWriter(stream, new UnicodeEncoding(false, false));
                    dt.WriteXml(writer);
                    int count = (int)stream.Length;
                    byte[] arr = new byte[count];
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Read(arr, 0, count);
                    //返回Unicode编码格式的文件
                    UnicodeEncoding utf = new UnicodeEncoding();

                    //写XML文件
                    StreamWriter sw = new StreamWriter(Path.Combine(path, xmlFilePath));
                    // The declaration says utf-8 because StreamWriter(string) writes UTF-8 by
                    // default, so the UTF-16 text decoded above is re-encoded to match it. The
                    // file is overwritten if it exists, and Path.Combine ignores path when
                    // xmlFilePath is absolute.
                    sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sw.WriteLine(utf.GetString(arr).Trim());
                    sw.Close();

                    // true means the file was written; I/O errors such as a missing directory are
                    // passed on as exceptions, not reported as false.
                    return true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// 从 DataSet 对象中选择指定的表转换为 XML
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="tableIndex"></param>
        /// <param name="path"></param>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static bool DataTableToXmlFile(DataSet ds, Int32 tableIndex, string path, string xmlFilePath)
        {
            // Same -1 rule as DataTableToXml(DataSet, int): -1 and 0 both write Tables[0].
            if (tableIndex != -1)
            {
                return DataTableToXmlFile(ds.Tables[tableIndex], path, xmlFilePath);
            }
            return DataTableToXmlFile(ds.Tables[0], path, xmlFilePath);
        }

        /// <summary>
        /// 从 DataSet 对象中选择指定的表转换为 XML
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="path"></param>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static bool DataTableToXmlFile(DataSet ds, string path, string xmlFilePath)
        {
            // Passing -1 selects the first table of the set.
            return DataTableToXmlFile(ds, -1, path, xmlFilePath);
        }

        /// <summary>
        /// 将 dataview 的 table 转为 xml 字符串
        /// </summary>
        /// <param name="dv"></param>
        /// <returns></returns>
        public static bool DataTableToXmlFile(DataView dv, string path, string xmlFilePath)
        {
            // As with the string version, the DataView's filter is ignored and the full table is
            // written.
            return DataTableToXmlFile(dv.Table, path, xmlFilePath);
        }



        /// <summary>
        /// *=====================
        /// * 从XML转换成 DataSet
        /// *=====================
        /// <summary>
        /// 将Xml转换成Dataset
        /// </summary>
        /// <param name="xmlStr">Xml</param>
        /// <returns></returns>
        public static DataSet XmlToDataSet(string xmlStr)
        {
            // Null or empty input returns null, so the DataTable helpers built on this method
            // throw NullReferenceException for such input.
            if (!string.IsNullOrEmpty(xmlStr))
            {
                StringReader strStream = null;
                XmlTextReader Xmlrdr = null;
                try
                {
                    DataSet ds = new DataSet();
                    strStream = new StringReader(xmlStr);
                    Xmlrdr = new XmlTextReader(strStream);
                    // A null XmlResolver stops the reader from fetching external DTDs or entities
                    // referenced in the text.
                    Xmlrdr.XmlResolver = null;
                    // ReadXml builds the tables from the elements. For XML produced by
                    // DataTableToXml, which carries no schema, column types are inferred, so the
                    // values come back as strings.
                    ds.ReadXml(Xmlrdr);
                    return ds;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (Xmlrdr != null)
                    {
                        Xmlrdr.Close();
                        strStream.Close();
                        strStream.Dispose();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 将Xml转换成DataTable
        /// </summary>
        /// <param name="xmlStr">Xml字符串</param>
        /// <returns></returns>
        public static DataTable XmlToDatatTable(string xmlStr, int tableIndex)
        {
            // tableIndex is applied directly, with none of the -1 handling the writers use; an
            // index past the parsed tables throws IndexOutOfRangeException.
            return XmlToDataSet(xmlStr).Tables[tableIndex];
        }

        /// <summary>
        /// 将Xml转换成 DataTable
        /// </summary>
        /// <param name="xmlStr">Xml字符串</param>
        /// <returns></returns>
        public static DataTable XmlToDatatTable(string xmlStr)
        {
            return XmlToDataSet(xmlStr).Tables[0];
        }


        /// <summary>
        /// 将Xml转换成 DataSet
        /// </summary>
        /// <param name="path"></param>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static DataSet XmlFileToDataSet(string path, string xmlFilePath)
        {
            // Only an empty file name short-circuits to null; a missing file makes
            // XmlDocument.Load throw, and that exception reaches the caller.
            if (!string.IsNullOrEmpty(xmlFilePath))
            {
                StringReader strStream = null;
                XmlTextReader Xmlrdr = null;
                try
                {
                    XmlDocument docNode = new XmlDocument();
                    docNode.XmlResolver = null;
                    // The file is loaded through XmlDocument first, which honours the encoding
                    // named in its declaration, and its InnerXml string is then re-parsed, so
                    // ReadXml reads text that is already decoded.
                    docNode.Load(Path.Combine(path, xmlFilePath));

                    DataSet ds = new DataSet();
                    strStream = new StringReader(docNode.InnerXml);
                    Xmlrdr = new XmlTextReader(strStream);
                    Xmlrdr.XmlResolver = null;
                    ds.ReadXml(Xmlrdr);
                    return ds;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (Xmlrdr != null)
                    {
                        Xmlrdr.Close();
                        strStream.Close();
                        strStream.Dispose();
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 将Xml转换成DataTable
        /// </summary>
        /// <param name="path"></param>
        /// <param name="xmlFilePath"></param>
        /// <param name="tableIndex"></param>
        /// <returns></returns>
        public static DataTable XmlFileToDataTable(string path, string xmlFilePath, int tableIndex)
        {
            // As with XmlToDatatTable, an empty file name yields null from XmlFileToDataSet, and
            // indexing Tables then throws NullReferenceException.
            return XmlFileToDataSet(path, xmlFilePath).Tables[tableIndex];
        }

        /// <summary>
        /// 将Xml转换成DataTable
        /// </summary>
        /// <param name="path"></param>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static DataTable XmlFileToDataTable(string path, string xmlFilePath)
        {
            return XmlFileToDataSet(path, xmlFilePath).Tables[0];
        }
        #endregion
    }
}
