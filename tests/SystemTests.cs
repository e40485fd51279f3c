/*
 * Checks the start-up environment. SystemInfo is expected to fill in machine identity and run path
 * and to open the database for the configured name, and the connection settings are read from the
 * program config. The remaining tests cover the fallback for an unknown input layout and
 * RunExeFile starting a program only once and replacing it on ReStart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class SystemTests
    {
        [Fact]
        public void SetSystemInfoFillsTheComputerAndOpensTheDatabase()
        {
            SystemInfo.SetSystemInfo(BaseDataHelper.GetDataBaseName());
            // The computer ID must be twelve uppercase hex digits and the IP a dotted,
            // non-loopback address; OperId stays -1.
            Assert.Matches("^[0-9A-F]{12}$", SystemInfo.ComputerID);
            Assert.Matches(@"^\d+\.\d+\.\d+\.\d+$", SystemInfo.ComputerIp);
            Assert.NotEqual("127.0.0.1", SystemInfo.ComputerIp);
            Assert.Equal(Environment.MachineName, SystemInfo.ComputerName);
            Assert.Equal(-1, SystemInfo.OperId);
            // RunFile holds no separator, so RunPath must end with one for the two to join into
            // the executable path.
            Assert.Equal(Application.ExecutablePath, SystemInfo.RunPath + SystemInfo.RunFile);
            Assert.DoesNotContain(Path.DirectorySeparatorChar.ToString(), SystemInfo.RunFile);
            Assert.True(SystemInfo.DbData.IsOpen, SystemInfo.DbData.ErrorMessage);
            Assert.NotNull(SystemInfo.ReportDataServer);
            Assert.NotNull(SystemInfo.MessageDataServer);
        }

        [Fact]
        public void SettingsFromTheProgramConfig()
        {
            Assert.Equal("ORACLE", BaseDataHelper.GetDataBaseName());
            string serial = null, user = null, source = null, password = null, last = null;
            // Only user, source and password are checked; serial is ignored and the last value
            // stays null.
            BaseDataHelper.GetBaseInfo(ref serial, ref user, ref source, ref password, ref last);
            Assert.Equal(new[] { "OBVINIX", "127.0.0.1:3306/ORCL", "obvinix" }, new[] { user, source, password });
            Assert.Null(last);
        }

        [Fact]
        public void UnknownImeLeavesTheDefaultLanguage()
        {
            // An unmatched layout name leaves the current input language at the default.
            IME.SetIme("no such layout");
            Assert.Equal(InputLanguage.DefaultInputLanguage.LayoutName, InputLanguage.CurrentInputLanguage.LayoutName);
        }

        [Fact]
        public void RunStartsOnceAndReStartReplaces()
        {
            // a copy of bash named obvwait.exe that waits in the script BASH_ENV names
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "wait.sh");
            File.WriteAllText(script, "sleep 30\n");
            File.Copy("/bin/bash", Path.Combine(dir, "obvwait.exe"));
            Environment.SetEnvironmentVariable("BASH_ENV", script);
            try
            {
                RunExeFile runner = new RunExeFile();
                runner.Run(dir, "obvwait.exe");
                // A second Run while a copy is alive starts nothing, so the single ID is
                // unchanged; ReStart ends that copy and starts a new one.
                int first = Running().Single();
                runner.Run(dir, "obvwait.exe");
                Assert.Equal(first, Running().Single());
                runner.ReStart(dir, "obvwait.exe");
                Assert.NotEqual(first, Running().Single());
            }
            finally
            {
                // Kills any copy still alive and clears BASH_ENV, which is process-wide and would
                // otherwise reach later tests.
                foreach (int id in Running())
                    Process.GetProcessById(id).Kill();
                Environment.SetEnvironmentVariable("BASH_ENV", null);
            }
        }

        private static int[] Running()
        {
            // Waits half a second so a process just started or killed shows correctly; the lookup
            // name omits .exe because process names carry no extension.
            Thread.Sleep(500);
            return Process.GetProcessesByName("obvwait").Select(p => p.Id).ToArray();
        }
    }
}
