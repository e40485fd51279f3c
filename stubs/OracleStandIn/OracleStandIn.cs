// Stand-in for the Oracle data provider (invariant name "Oracle.ManagedDataAccess.Client"),
// which can't be had here. It hands on to MariaDB (started with sql_mode=ORACLE) through
// MySqlConnector: an Oracle user is its own schema, so the connection opens the database named
// like the User Id, and the command turns what Oracle takes and MariaDB doesn't into MariaDB's
// form, only as far as the library's SQL needs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace OracleStandIn
{
    public sealed class OracleStandInFactory : DbProviderFactory
    {
        public static readonly OracleStandInFactory Instance = new OracleStandInFactory();

        public override DbConnection CreateConnection()
        {
            return new OracleStandInConnection();
        }
    }

    public sealed class OracleStandInConnection : DbConnection
    {
        private readonly MySqlConnection inner = new MySqlConnection();
        private string connectionString = "";

        // Data Source=host[:port][/service];User Id=user;Password=password
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                var oracle = new DbConnectionStringBuilder { ConnectionString = connectionString };
                // Unlike the Oracle provider, only host and an optional port are read: a service
                // name after / is ignored, a TNS alias is taken as a host name, and a missing port
                // means 3306 rather than Oracle's 1521.
                Match source = Regex.Match(Get(oracle, "Data Source"), @"^([^:/]+)(:(\d+))?");
                var mysql = new MySqlConnectionStringBuilder
                {
                    Server = source.Groups[1].Value,
                    Port = source.Groups[3].Success ? uint.Parse(source.Groups[3].Value) : 3306,
                    UserID = Get(oracle, "User Id"),
                    Password = Get(oracle, "Password"),
                    Database = Get(oracle, "User Id"),
                };
                inner.ConnectionString = mysql.ConnectionString;
            }
        }

        private static string Get(DbConnectionStringBuilder builder, string key)
        {
            object value;
            return builder.TryGetValue(key, out value) ? value.ToString() : "";
        }

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        public override void Open() { inner.Open(); }
        public override void Close() { inner.Close(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleStandInCommand(inner.CreateCommand(), this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OracleStandInCommand : DbCommand
    {
        private readonly MySqlCommand inner;
        private DbConnection connection;

        internal OracleStandInCommand(MySqlCommand inner, DbConnection connection)
        {
            this.inner = inner;
            this.connection = connection;
        }

        /// <summary>
        /// The text is stored as given and rewritten into MariaDB's form only at execution, where
        /// OracleCommand sends it unchanged; reading CommandText back shows the Oracle form.
        /// </summary>
        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return connection; } set { connection = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (MySqlTransaction)value; } }
        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            inner.CommandText = ToMariaDb(CommandText);
            return inner.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            inner.CommandText = ToMariaDb(CommandText);
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            inner.CommandText = ToMariaDb(CommandText);
            return inner.ExecuteScalar();
        }

        internal static string ToMariaDb(string sql)
        {
            // :name placeholders become @name
            sql = Regex.Replace(sql, @"(?<![:\w]):(\w+)", "@$1");
            // Oracle's optional FROM after DELETE
            sql = Regex.Replace(sql, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
            // DESCRIBE is reserved in MariaDB, not in Oracle
            sql = Regex.Replace(sql, @"(?<![`""\w])DESCRIBE(?![`""\w])", "`DESCRIBE`", RegexOptions.IgnoreCase);
            return OuterJoins(sql);
        }

        // FROM A a, B b ... WHERE b.x (+) = a.y  becomes  FROM A a LEFT JOIN B b ON b.x = a.y ...
        private static string OuterJoins(string sql)
        {
            const string joinCondition = @"(\w+)\.(\w+)\s*\(\+\)\s*=\s*(\w+\.\w+)";
            MatchCollection joins = Regex.Matches(sql, joinCondition);
            Match from = Regex.Match(sql, @"\bFROM\s+(.*?)\s+WHERE\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (joins.Count == 0 || !from.Success)
                return sql;

            Dictionary<string, string> tables = from.Groups[1].Value.Split(',')
                .Select(t => t.Trim().Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                .ToDictionary(t => t.Length > 1 ? t[1] : t[0], t => string.Join(" ", t), StringComparer.OrdinalIgnoreCase);
            List<string> joined = new List<string>();
            foreach (Match join in joins)
            {
                string alias = join.Groups[1].Value;
                joined.Add(" LEFT JOIN " + tables[alias] + " ON " + alias + "." + join.Groups[2].Value + " = " + join.Groups[3].Value);
                tables.Remove(alias);
            }
            string fromClause = "FROM " + string.Join(", ", tables.Values) + string.Concat(joined) + " WHERE";
            string where = Regex.Replace(sql.Substring(from.Index + from.Length), joinCondition, "1 = 1");
            return sql.Substring(0, from.Index) + fromClause + where;
        }
    }
}
