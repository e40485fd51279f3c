/*
 * Tests operator login and terminal checks in BaseDataHelper. The constructor stores employee 7
 * (in use, department 3, group 4, with doctor rights) and employee 8 (not in use), both with the
 * password "right" in its Password-encrypted form. A successful OperLogin fills SystemInfo from
 * the employee, department, group and doctor rows. The role facts then read KTSYS_ROLE_EMP and
 * KTSYS_COMPUTER_ROLE for the current operator and computer.
 */
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class LoginTests
    {
        public LoginTests()
        {
            Db.Clear("KTDIC_EMPLOYEE", "KTDIC_DEPT", "KTDIC_EMP_GROUP", "KTDIC_DOCTOR_INFO", "KTSYS_ROLE_EMP", "KTSYS_COMPUTER_ROLE", "KTSYS_COMPUTER");
            // The password column holds the encrypted form, while OperLogin is given the plain
            // text.
            string password = new Password().Encrypting("right");
            Db.Exec("INSERT INTO KTDIC_EMPLOYEE (EMP_ID, EMP_CODE, EMP_NAME, PASSWORD, USED_FLAG, DEPT_ID, EMP_GROUP_ID, EMP_KIND_ID, INPUT_CHOICE, ADMIN_FLAG, DOCTOR_FLAG) VALUES (7, 'D007', '王医生', :pwd, 'Y', 3, 4, 'DOC', '2', 'N', 'Y')", "pwd", password);
            Db.Exec("INSERT INTO KTDIC_EMPLOYEE (EMP_ID, EMP_CODE, EMP_NAME, PASSWORD, USED_FLAG) VALUES (8, 'D008', '停用', :pwd, 'N')", "pwd", password);
            Db.Exec("INSERT INTO KTDIC_DEPT (DEPT_ID, DEPT_NAME) VALUES (3, '内科')");
            Db.Exec("INSERT INTO KTDIC_EMP_GROUP (EMP_GROUP_ID, EMP_GROUP_NAME) VALUES (4, '一组')");
            Db.Exec("INSERT INTO KTDIC_DOCTOR_INFO (EMP_ID, PRESCRIPTION, NARCOTIC, PSYCHOTROPIC, POISON, SKIN_TEST, ANTIBIOTIC_LEVELS) VALUES (7, 'P1', 'Y', 'N', 'Y', 'N', 2)");
        }

        [Fact]
        public void RightPasswordFillsTheOperator()
        {
            string message = "";
            Assert.True(BaseDataHelper.OperLogin("D007", "right", ref message), message);
            Assert.Equal(7, SystemInfo.OperId);
            Assert.Equal("D007", SystemInfo.OperCode);
            Assert.Equal("王医生", SystemInfo.OperName);
            Assert.Equal(3, SystemInfo.OperDepartId);
            Assert.Equal("内科", SystemInfo.OperDepartName);
            Assert.Equal(4, SystemInfo.OperGroupId);
            Assert.Equal("一组", SystemInfo.OperGroupName);
            Assert.Equal("2", SystemInfo.OperInputCode);
            Assert.Equal("DOC", SystemInfo.EmpKindId);
            Assert.False(SystemInfo.OperIsAdmin);
            Assert.True(SystemInfo.OperIsDoctor);
            Assert.Equal("P1", SystemInfo.Prescription);
            // Doctor flags Y read as true and N as false, so narcotic and poison are set while
            // psychotropic and skin test are not.
            Assert.True(SystemInfo.Narcotic && SystemInfo.Poison);
            Assert.False(SystemInfo.Psychotropic || SystemInfo.SkinTest);
            Assert.Equal(2, SystemInfo.AntibioticLevels);

            // A NULL antibiotic level reads as 0 on the next login instead of making it fail.
            Db.Exec("UPDATE KTDIC_DOCTOR_INFO SET ANTIBIOTIC_LEVELS = NULL WHERE EMP_ID = 7");
            Assert.True(BaseDataHelper.OperLogin("D007", "right", ref message), message);
            Assert.Equal(0, SystemInfo.AntibioticLevels);
        }

        [Fact]
        public void WrongPasswordStoppedUserAndUnknownCodeAreRefused()
        {
            string message = "";
            // Each refusal leaves its own message in the ref argument, and a stopped user gets the
            // stopped message even with the right password.
            Assert.False(BaseDataHelper.OperLogin("D007", "wrong", ref message));
            Assert.Equal("错误的口令!", message);
            Assert.False(BaseDataHelper.OperLogin("D008", "right", ref message));
            Assert.Equal("该用户已经停用， 请与管理员联系!", message);
            Assert.False(BaseDataHelper.OperLogin("NOBODY", "right", ref message));
            Assert.Equal("无此用户号!", message);
        }

        [Fact]
        public void RolesAndTerminal()
        {
            Db.Exec("INSERT INTO KTSYS_ROLE_EMP (EMP_ID, ROLE_CODE) VALUES (7, 'NURSE')");
            Db.Exec("INSERT INTO KTSYS_ROLE_EMP (EMP_ID, ROLE_CODE) VALUES (7, 'DOCTOR')");
            Db.Exec("INSERT INTO KTSYS_COMPUTER_ROLE (COMPUTER_CODE, ROLE_CODE) VALUES ('PC01', 'DOCTOR')");
            SystemInfo.OperId = 7;
            SystemInfo.ComputerID = "PC01";
            SystemInfo.ComputerName = "ward-1";
            SystemInfo.ComputerIp = "127.0.0.1";

            // GetOperRoleList returns space-separated role codes in no asserted order, which
            // SortedWords splits and sorts before comparing.
            SystemInfo.OperRoleList = BaseDataHelper.GetOperRoleList();
            Assert.Equal(new[] { "DOCTOR", "NURSE" }, SortedWords(SystemInfo.OperRoleList));
            // CheckComputerUsed passes only when one of the operator's roles is assigned to this
            // computer, matched as a whole word, so DOCTORS does not match DOCTOR.
            Assert.True(BaseDataHelper.CheckComputerUsed());
            SystemInfo.OperRoleList = "NURSE ";
            Assert.False(BaseDataHelper.CheckComputerUsed());
            SystemInfo.OperRoleList = "DOCTORS ";
            Assert.False(BaseDataHelper.CheckComputerUsed());
            // Giving the computer the NURSE role as well lets the reloaded list pass.
            Db.Exec("INSERT INTO KTSYS_COMPUTER_ROLE (COMPUTER_CODE, ROLE_CODE) VALUES ('PC01', 'NURSE')");
            SystemInfo.OperRoleList = BaseDataHelper.GetOperRoleList();
            Assert.True(BaseDataHelper.CheckComputerUsed());

            // The first call returns false and the second true, and afterwards exactly one
            // KTSYS_COMPUTER row holds PC01 with the name and IP set above, so the row is written
            // only once.
            Assert.False(BaseDataHelper.IsNewComputer());
            Assert.True(BaseDataHelper.IsNewComputer());
            Assert.Equal(1, Db.Query("SELECT * FROM KTSYS_COMPUTER WHERE COMPUTER_CODE = 'PC01' AND COMPUTER_NAME = 'ward-1' AND IP = '127.0.0.1'").Rows.Count);
        }

        private static string[] SortedWords(string text)
        {
            string[] words = text.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            System.Array.Sort(words);
            return words;
        }
    }
}
