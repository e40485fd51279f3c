/*
 * Exercises the report query service end to end. A helper registers the shared server, and the
 * tests then read report templates, run dataset queries against seeded employee rows and check
 * that an unregistered server refuses every call. The last test checks that registration fails
 * when the configured service address has no listener. A failed call is expected to return false
 * and explain itself in ErrorMessage.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Points the process-wide SystemInfo at Oracle and registers its shared report server with
        /// this machine's ID; ErrorMessage doubles as the assertion text, so a failed registration
        /// shows its reason.
        /// </summary>
        private static QueryReportServer Registered()
        {
            SystemInfo.SetSystemInfo("ORACLE");
            QueryReportServer server = SystemInfo.ReportDataServer;
            Assert.True(server.Register(SystemInfo.ComputerID), server.ErrorMessage);
            Assert.True(server.IsRegister);
            return server;
        }

        [Fact]
        public void ReportTemplates()
        {
            QueryReportServer server = Registered();
            byte[] format = null;
            string[] parms = null, names = null, queries = null, code = null;
            // A known report fills all five ref outputs: the template bytes, one parameter name,
            // one dataset name with its query, and code text.
            Assert.True(server.GetReportInfo("dept_employees", ref format, ref parms, ref names, ref queries, ref code), server.ErrorMessage);
            Assert.Contains("<report>", Encoding.UTF8.GetString(format));
            Assert.Equal(new[] { "dept_id" }, parms);
            Assert.Equal(new[] { "EMP" }, names);
            Assert.StartsWith("SELECT EMP_CODE", queries[0]);
            Assert.Contains("Title()", code[0]);

            byte[] xtra = null;
            Assert.True(server.GetXtraReportInfo("dept_employees", ref xtra), server.ErrorMessage);
            // The Xtra template for the same report must match the format bytes above.
            Assert.Equal(format, xtra);

            // An unknown report returns false and puts the report name in the message.
            Assert.False(server.GetReportInfo("no_such", ref format, ref parms, ref names, ref queries, ref code));
            Assert.Contains("no_such", server.ErrorMessage);
            Assert.False(server.GetXtraReportInfo("no_such", ref xtra));
            Assert.Contains("no_such", server.ErrorMessage);
        }

        [Fact]
        public void RetrieveFillsATableFromTheDatabase()
        {
            // Seeds two employees in department 5 and one in department 6, so the counts below
            // depend only on these rows.
            Db.Clear("KTDIC_EMPLOYEE");
            Db.Exec("INSERT INTO KTDIC_EMPLOYEE (EMP_ID, EMP_CODE, EMP_NAME, DEPT_ID) VALUES (1, 'E1', '甲', 5)");
            Db.Exec("INSERT INTO KTDIC_EMPLOYEE (EMP_ID, EMP_CODE, EMP_NAME, DEPT_ID) VALUES (2, 'E2', '乙', 5)");
            Db.Exec("INSERT INTO KTDIC_EMPLOYEE (EMP_ID, EMP_CODE, EMP_NAME, DEPT_ID) VALUES (3, 'E3', '丙', 6)");
            QueryReportServer server = Registered();

            DataTable table = new DataTable();
            // An empty query runs the stored EMP query with 5 bound to dept_id, giving the two
            // department-5 rows with E2's name second.
            Assert.True(server.Retrieve("dept_employees", "EMP", new object[] { 5 }, "", ref table), server.ErrorMessage);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("乙", table.Rows[1]["EMP_NAME"]);

            table = new DataTable();
            // A non-empty query replaces the stored one, and its :dept_id placeholder still takes
            // the value 6.
            Assert.True(server.Retrieve("dept_employees", "EMP", new object[] { 6 }, "SELECT EMP_NAME FROM KTDIC_EMPLOYEE WHERE DEPT_ID = :dept_id", ref table), server.ErrorMessage);
            Assert.Equal("丙", table.Rows[0]["EMP_NAME"]);
            Assert.False(server.Retrieve("dept_employees", "NONE", new object[] { 6 }, "", ref table));
            Assert.Contains("NONE", server.ErrorMessage);
        }

        [Fact]
        public void CallsBeforeRegisterAreRefused()
        {
            // A server that never registered refuses template and Retrieve calls, and rejects an
            // empty computer ID with a message naming MAC.
            QueryReportServer server = new QueryReportServer();
            byte[] format = null;
            Assert.False(server.GetXtraReportInfo("dept_employees", ref format));
            Assert.Contains("查询服务不能使用!", server.ErrorMessage);
            Assert.False(server.Register(""));
            Assert.Contains("MAC", server.ErrorMessage);
            DataTable table = new DataTable();
            Assert.False(server.Retrieve("dept_employees", "EMP", new object[] { 5 }, "", ref table));
            Assert.Contains("报表注册服务没有成功", server.ErrorMessage);
        }

        [Fact]
        public void ServiceNotListening()
        {
            // a fresh domain, whose config names a port nothing listens on
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            // Moves the QueryReport address to port 9 in a copied config; a new AppDomain is
            // needed because a domain reads its config file only at creation.
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile), @"127\.0\.0\.1:\d+/QueryReport", "127.0.0.1:9/QueryReport"));
            AppDomain domain = AppDomain.CreateDomain("not listening", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                // Register runs inside that domain through a MarshalByRefObject proxy, and the
                // message comes back by ref.
                Register register = (Register)domain.CreateInstanceAndUnwrap(typeof(Register).Assembly.FullName, typeof(Register).FullName);
                string message = "";
                Assert.False(register.Run(ref message));
                Assert.NotEqual("", message);
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        public class Register : MarshalByRefObject
        {
            /// <summary>
            /// Registers a fresh server with a fixed twelve-character ID and returns both the
            /// outcome and the message.
            /// </summary>
            public bool Run(ref string message)
            {
                QueryReportServer server = new QueryReportServer();
                bool registered = server.Register("02FC00000001");
                message = server.ErrorMessage;
                return registered;
            }
        }
    }
}
