/*
 * Database access base that opens one connection in its constructor from the DataSource, UserName
 * and DBPassWord app settings, through the provider factory a subclass names. Every command goes
 * through CreateCommand, which clears ErrorMessage, attaches any open transaction, binds the
 * DataParamCol and lets the subclass adjust it in PrepareCommand. Failures do not escape: they set
 * ErrorMessage and the public method returns -1, false or a fallback value. One transaction at a
 * time is held in a field, so TransactionBegin must come before the commands meant to run inside
 * it, and Commit or Rollback ends it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace ObviNix.Common.DBBase
{
    /// <summary>
    /// 数据库访问基类:按程序配置(DataSource、UserName、DBPassWord)自行连接,
    /// 出错时不抛出异常,错误信息放在ErrorMessage中,调用返回false或-1
    /// </summary>
    public abstract class DbBase
    {
        /// <summary>
        /// Stays null when the factory lookup fails; later calls then fail inside their own try
        /// blocks and report through ErrorMessage.
        /// </summary>
        private DbConnection connection;
        /// <summary>
        /// Non-null only between TransactionBegin and TransactionEnd; every command created
        /// meanwhile joins it.
        /// </summary>
        private DbTransaction transaction;
        private string errorMessage = "";

        /// <summary>
        /// 用注册的数据提供程序连接数据库
        /// </summary>
        /// <param name="providerName">数据提供程序的固定名称</param>
        protected DbBase(string providerName)
        {
            // Any failure here is only recorded, and the object is still built, so callers must
            // check IsOpen before use.
            try
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder["Data Source"] = ConfigurationManager.AppSettings.Get("DataSource");
                builder["User Id"] = ConfigurationManager.AppSettings.Get("UserName");
                builder["Password"] = ConfigurationManager.AppSettings.Get("DBPassWord");

                connection = DbProviderFactories.GetFactory(providerName).CreateConnection();
                connection.ConnectionString = builder.ConnectionString;
                connection.Open();
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
            }
        }

        /// <summary>
        /// 取数据库时间的语句
        /// </summary>
        protected abstract string DBTimeSql { get; }

        /// <summary>
        /// 按数据库的要求调整命令(语句与参数)
        /// </summary>
        protected abstract void PrepareCommand(DbCommand cmd);

        /// <summary>
        /// 数据库是否已连接
        /// </summary>
        public bool IsOpen
        {
            get { return connection != null && connection.State == ConnectionState.Open; }
        }

        /// <summary>
        /// 最后一次操作的错误信息
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        private DbCommand CreateCommand(string sql, DataParamCol paramlist)
        {
            // Clearing here makes ErrorMessage describe only the latest command; the transaction
            // methods set it but never clear it.
            errorMessage = "";
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = transaction;
            if (paramlist != null)
            {
                foreach (DataParam param in paramlist)
                {
                    DbParameter dp = cmd.CreateParameter();
                    dp.ParameterName = param.Name;
                    dp.Direction = param.Direction;
                    // A null value becomes DBNull.Value, so the database receives NULL.
                    dp.Value = param.Value ?? DBNull.Value;
                    cmd.Parameters.Add(dp);
                }
            }
            // Runs last, after the parameters exist, because a subclass may rename both the
            // placeholders in the text and the parameters themselves.
            PrepareCommand(cmd);
            return cmd;
        }

        /// <summary>
        /// 执行语句,返回影响的行数,出错返回-1
        /// </summary>
        public int ExecuteSql(string sql, DataParamCol paramlist)
        {
            try
            {
                using (DbCommand cmd = CreateCommand(sql, paramlist))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
                return -1;
            }
        }

        /// <summary>
        /// 取第一行第一列的值,有行返回true,无行或出错返回false且不改变value
        /// </summary>
        public bool ExecuteScalar(string sql, DataParamCol paramlist, ref object value)
        {
            try
            {
                using (DbCommand cmd = CreateCommand(sql, paramlist))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // On no rows, value is left as the caller set it, so the caller's initial
                    // value serves as the default.
                    if (!reader.Read())
                        return false;
                    value = reader.GetValue(0);
                    return true;
                }
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
                return false;
            }
        }

        /// <summary>
        /// 取第一行第一列的值并转换为T,空值为default(T)
        /// </summary>
        public bool ExecuteScalar<T>(string sql, DataParamCol paramlist, ref T value)
        {
            object obj = null;
            if (!ExecuteScalar(sql, paramlist, ref obj))
                return false;
            try
            {
                // Example: decimal 3 with T int gives 3; DBNull gives 0; a string such as "abc"
                // fails to convert, sets ErrorMessage and returns false with value unchanged.
                value = Convert.IsDBNull(obj) ? default(T) : (T)Convert.ChangeType(obj, typeof(T));
                return true;
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
                return false;
            }
        }

        /// <summary>
        /// 查询数据到表中
        /// </summary>
        public bool Retrieve(string sql, DataParamCol paramlist, ref DataTable table)
        {
            try
            {
                using (DbCommand cmd = CreateCommand(sql, paramlist))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // A table passed in is reused and DataTable.Load adds to what it already
                    // holds, so rows from earlier calls can remain.
                    if (table == null)
                        table = new DataTable();
                    table.Load(reader);
                    return true;
                }
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
                return false;
            }
        }

        /// <summary>
        /// 取表中指定键值所在行的某列的值,没有时返回null
        /// </summary>
        public object GetValue(string table, string keyColumn, object keyValue, string valueColumn)
        {
            object value = null;
            // The table and column names go into the SQL text, while the key is bound as
            // :keyvalue, which the subclass adapts to its provider. No row or an error gives null.
            ExecuteScalar("SELECT " + valueColumn + " FROM " + table + " WHERE " + keyColumn + " = :keyvalue",
                new DataParamCol("keyvalue", keyValue), ref value);
            return value;
        }

        /// <summary>
        /// 表中是否有此列值的行
        /// </summary>
        public bool IsExist(string table, string column, object value)
        {
            int count = 0;
            // count stays 0 on error, so a failed query reads the same as no matching row.
            ExecuteScalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + column + " = :keyvalue",
                new DataParamCol("keyvalue", value), ref count);
            return count > 0;
        }

        /// <summary>
        /// 开始事务,已有事务时不再开始
        /// </summary>
        public void TransactionBegin()
        {
            try
            {
                // A second begin does nothing, so nested begin and commit pairs are not counted:
                // the first Commit or Rollback ends the shared transaction.
                if (transaction == null)
                    transaction = connection.BeginTransaction();
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
            }
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        public void TransactionCommit()
        {
            TransactionEnd(true);
        }

        /// <summary>
        /// 回滚事务
        /// </summary>
        public void TransactionRollback()
        {
            TransactionEnd(false);
        }

        private void TransactionEnd(bool commit)
        {
            // Ending when nothing was begun does nothing and leaves ErrorMessage as it was.
            if (transaction == null)
                return;
            try
            {
                if (commit)
                    transaction.Commit();
                else
                    transaction.Rollback();
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
            }
            finally
            {
                // The field is cleared even when Commit or Rollback throws, so a new transaction
                // can begin afterwards.
                transaction.Dispose();
                transaction = null;
            }
        }

        /// <summary>
        /// 取数据库的当前时间,出错时返回DateTime.MinValue
        /// </summary>
        public DateTime GetDBTime()
        {
            object value = null;
            // DBTimeSql comes from the subclass; DateTime.MinValue signals any failure, including
            // no row.
            if (ExecuteScalar(DBTimeSql, null, ref value))
                return Convert.ToDateTime(value);
            return DateTime.MinValue;
        }
    }
}
