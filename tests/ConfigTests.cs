/*
 * Tests the layered configuration lookup in ConfigFunction against KTSYS_PARAMETER, its
 * per-employee and per-computer tables, and the older SYSVAR and FDMCB store. The constructor
 * empties those tables and fixes SystemInfo.OperId and ComputerID, which select the employee and
 * computer rows. The Parameter helper inserts a system row whose restrict type is SYSTEM, PERSONAL
 * or COMPUTER. The facts show how that restrict type decides which override wins, how reads given
 * a default create missing rows, and when the setters report success.
 */
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class ConfigTests
    {
        public ConfigTests()
        {
            // Each fact starts from empty tables, and the operator and computer identity are set
            // before any per-employee or per-computer call.
            Db.Clear("KTSYS_PARAMETER", "KTSYS_PARAMETER_EMP", "KTSYS_PARAMETER_COMPUTER", "FDMCB", "SYSVAR");
            SystemInfo.OperId = 7;
            SystemInfo.ComputerID = "PC01";
        }

        private static void Parameter(string name, string value, string restrict)
        {
            Db.Exec("INSERT INTO KTSYS_PARAMETER (PARAMETER_NAME, PARAMETER_VALUE, RESTRICT_TYPE) VALUES (:n, :v, :r)", "n", name, "v", value, "r", restrict);
        }

        [Fact]
        public void SystemValueWithPersonalAndComputerPriority()
        {
            Parameter("PRINTER", "system", "SYSTEM");
            Parameter("FONT", "system", "PERSONAL");
            Parameter("PORT", "system", "COMPUTER");
            Assert.Equal("system", ConfigFunction.GetSystemConfig("FONT"));
            // An override counts only where the system row's restrict type allows it: the personal
            // value wins for a PERSONAL parameter, the computer value for a COMPUTER one, and a
            // computer value for a SYSTEM parameter is ignored.
            Assert.True(ConfigFunction.CreateEmpConfig("FONT", "mine", "C", "字体", ""));
            Assert.True(ConfigFunction.CreateComputerConfig("PORT", "COM2", "C", "端口", ""));
            Assert.True(ConfigFunction.CreateComputerConfig("PRINTER", "here", "C", "打印机", ""));
            Assert.Equal("mine", ConfigFunction.GetSystemConfig("FONT"));
            Assert.Equal("COM2", ConfigFunction.GetSystemConfig("PORT"));
            Assert.Equal("system", ConfigFunction.GetSystemConfig("PRINTER"));

            // A row named with the $00 suffix takes precedence over the plain name, and an unknown
            // name reads as an empty string.
            Parameter("PRINTER$00", "branch", "SYSTEM");
            Assert.Equal("branch", ConfigFunction.GetSystemConfig("PRINTER"));
            Assert.Equal("", ConfigFunction.GetSystemConfig("MISSING"));
        }

        [Fact]
        public void FirstReadCreatesTheDefault()
        {
            // A read given a default writes that default as a new row on first use, so a later
            // plain read returns it; numeric defaults come back as text.
            Assert.Equal("5", ConfigFunction.GetSystemConfig("RETRY", 5, "重试次数", "N"));
            Assert.Equal("5", ConfigFunction.GetSystemConfigBase("RETRY"));
            Assert.Equal("A4", ConfigFunction.GetSystemConfig("PAPER", "A4", "纸张", "C", "N", "说明"));
            Assert.Equal("1", ConfigFunction.GetEmpConfig("ZOOM", 1, "缩放", "N"));
            Assert.Equal("1", ConfigFunction.GetEmpConfig("ZOOM"));
            Assert.Equal("COM1", ConfigFunction.GetComputerConfig("PORT", "COM1", "端口"));
            Assert.Equal("COM1", ConfigFunction.GetComputerConfig("PORT"));
        }

        [Fact]
        public void SetValues()
        {
            Parameter("RETRY", "1", "SYSTEM");
            // SetSystemConfig only updates an existing system row and returns false when the name
            // is absent.
            Assert.True(ConfigFunction.SetSystemConfig("RETRY", 3));
            Assert.Equal("3", ConfigFunction.GetSystemConfig("RETRY"));
            Assert.False(ConfigFunction.SetSystemConfig("MISSING", 3));

            // SetEmpConfig likewise needs an existing personal row before it reports success.
            Assert.False(ConfigFunction.SetEmpConfig("ZOOM", 2));
            ConfigFunction.CreateEmpConfig("ZOOM", 1, "N", "缩放", "");
            Assert.True(ConfigFunction.SetEmpConfig("ZOOM", 2));
            Assert.Equal("2", ConfigFunction.GetEmpConfig("ZOOM"));

            // SetComputerConfig behaves differently: for a missing row it inserts the value yet
            // returns false, it returns true when it updates, and the description argument is
            // optional.
            Assert.False(ConfigFunction.SetComputerConfig("PORT", "COM3", "端口"));
            Assert.Equal("COM3", ConfigFunction.GetComputerConfig("PORT"));
            Assert.True(ConfigFunction.SetComputerConfig("PORT", "COM4", "端口"));
            Assert.True(ConfigFunction.SetComputerConfig("PORT", "COM5"));
            Assert.Equal("COM5", ConfigFunction.GetComputerConfig("PORT"));

            // A computer row created without a value counts as existing, so setting it updates the
            // row and returns true.
            Db.Exec("INSERT INTO KTSYS_PARAMETER_COMPUTER (COMPUTER_CODE, PARAMETER_NAME) VALUES ('PC01', 'BAUD')");
            Assert.True(ConfigFunction.SetComputerConfig("BAUD", "9600", "波特率"));
            Assert.Equal("9600", ConfigFunction.GetComputerConfig("BAUD"));
        }

        [Fact]
        public void OldSystemConfig()
        {
            // GetOldSystemConfig finds nothing until FDMCB holds a row with DM '00' whose USERBZ
            // equals the UserName app setting; only then is SYSVAR read by program and variable
            // name, and an unknown variable still gives an empty string.
            Db.Exec("INSERT INTO SYSVAR (PROG, VNAME, VVALUE) VALUES ('OUTP', 'DAYS', '30')");
            Assert.Equal("", ConfigFunction.GetOldSystemConfig("OUTP", "DAYS"));
            Db.Exec("INSERT INTO FDMCB (DM, USERBZ) VALUES ('00', :user)", "user", System.Configuration.ConfigurationManager.AppSettings["UserName"]);
            Assert.Equal("30", ConfigFunction.GetOldSystemConfig("OUTP", "DAYS"));
            Assert.Equal("", ConfigFunction.GetOldSystemConfig("OUTP", "WEEKS"));
        }
    }
}
