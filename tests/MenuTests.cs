/*
 * Tests what BaseDataHelper supplies to menus and forms: function-point visibility, the operator's
 * menu rows, module serials, the default menu entry, system info and notices. The constructor
 * clears every table involved and sets operator 7 with the DOCTOR role in system OUTP, which the
 * queries use to pick role, employee and system rows. Each fact inserts only the rows it needs, so
 * the expected results follow from those inserts alone.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class MenuTests
    {
        public MenuTests()
        {
            Db.Clear("KTSYS_FUNCTION_POINT", "KTSYS_FUNCTION_POINT_ROLE", "KTSYS_FUNCTION_POINT_EMP", "KTSYS_MENU", "KTSYS_FUNCTION",
                "KTSYS_MODULE", "KTSYS_FUNCTION_ROLE", "KTSYS_FUNCTION_EMP", "KTSYS_EMP_MENU", "KTSYS_SYSTEM", "KTSYS_NOTICE_INFO", "KTSYS_NOTICE_DETAIL");
            SystemInfo.OperId = 7;
            SystemInfo.OperRoleList = "DOCTOR ";
            SystemInfo.SystemCode = "OUTP";
        }

        [Fact]
        public void FunctionPointTakesTheHighestSetting()
        {
            // The status is the highest of the default, role and employee settings, ranked H below
            // R below W: the default H is raised to Read by the DOCTOR role and to Write by the
            // employee row.
            Db.Exec("INSERT INTO KTSYS_FUNCTION_POINT (FUNCTION_POINT_CODE, DEFAULT_PROPERTY) VALUES ('FORM1-SAVE', 'H')");
            Db.Exec("INSERT INTO KTSYS_FUNCTION_POINT_ROLE (FUNCTION_POINT_CODE, ROLE_CODE, PROPERTY) VALUES ('FORM1-SAVE', 'DOCTOR', 'R')");
            Assert.Equal(EControlPropertyStatus.Read, BaseDataHelper.GetFunctionPointProperty("FORM1-SAVE", "保存"));
            Db.Exec("INSERT INTO KTSYS_FUNCTION_POINT_EMP (EMP_ID, FUNCTION_POINT_CODE, PROPERTY) VALUES (7, 'FORM1-SAVE', 'W')");
            Assert.Equal(EControlPropertyStatus.Write, BaseDataHelper.GetFunctionPointProperty("FORM1-SAVE", "保存"));
            Db.Exec("INSERT INTO KTSYS_FUNCTION_POINT (FUNCTION_POINT_CODE, DEFAULT_PROPERTY) VALUES ('FORM1-HIDE', 'H')");
            // With no role or employee row the default applies, and an empty code gives None.
            Assert.Equal(EControlPropertyStatus.Hide, BaseDataHelper.GetFunctionPointProperty("FORM1-HIDE", "隐藏"));
            Assert.Equal(EControlPropertyStatus.None, BaseDataHelper.GetFunctionPointProperty("", ""));
        }

        [Fact]
        public void UnknownFunctionPointIsRegisteredAsWrite()
        {
            // An unknown code is inserted with the given name, a form code taken from the text
            // before the hyphen and default W, and the call returns Write.
            Assert.Equal(EControlPropertyStatus.Write, BaseDataHelper.GetFunctionPointProperty("FORM2-PRINT", "打印"));
            DataTable row = Db.Query("SELECT FUNCTION_POINT_NAME, FORM_CODE, DEFAULT_PROPERTY FROM KTSYS_FUNCTION_POINT WHERE FUNCTION_POINT_CODE = 'FORM2-PRINT'");
            Assert.Equal(new object[] { "打印", "FORM2", "W" }, row.Rows[0].ItemArray);
        }

        [Fact]
        public void MenuRowsForTheOperatorInOrder()
        {
            // F1 reaches the operator through the DOCTOR role and module M1, while F2 comes
            // through an employee grant but points at M9, which has no module row; F3 is granted
            // to nobody, menu 01 is a heading without a function, and the INP row belongs to
            // another system.
            Db.Exec("INSERT INTO KTSYS_MODULE (MODULE_CODE, MODULE_FILENAME, SERIAL) VALUES ('M1', 'Outp.dll', 'S-01')");
            Db.Exec("INSERT INTO KTSYS_FUNCTION (FUNCTION_CODE, MODULE_CODE, OBJECT_NAME, PARAMETER, USED_FLAG) VALUES ('F1', 'M1', 'Outp.Register', 'p', 'Y')");
            Db.Exec("INSERT INTO KTSYS_FUNCTION (FUNCTION_CODE, MODULE_CODE, OBJECT_NAME, USED_FLAG) VALUES ('F2', 'M9', 'Outp.Charge', 'Y')");
            Db.Exec("INSERT INTO KTSYS_FUNCTION (FUNCTION_CODE, MODULE_CODE, OBJECT_NAME, USED_FLAG) VALUES ('F3', 'M1', 'Outp.Secret', 'Y')");
            Db.Exec("INSERT INTO KTSYS_FUNCTION_ROLE (FUNCTION_CODE, ROLE_CODE) VALUES ('F1', 'DOCTOR')");
            Db.Exec("INSERT INTO KTSYS_FUNCTION_EMP (FUNCTION_CODE, EMP_ID) VALUES ('F2', 7)");
            Db.Exec("INSERT INTO KTSYS_MENU (SYSTEM_CODE, ORDER_NO, TITLE, FUNCTION_CODE) VALUES ('OUTP', '0102', '收费', 'F2')");
            Db.Exec("INSERT INTO KTSYS_MENU (SYSTEM_CODE, ORDER_NO, TITLE, FUNCTION_CODE) VALUES ('OUTP', '0101', '挂号', 'F1')");
            Db.Exec("INSERT INTO KTSYS_MENU (SYSTEM_CODE, ORDER_NO, TITLE) VALUES ('OUTP', '01', '门诊')");
            Db.Exec("INSERT INTO KTSYS_MENU (SYSTEM_CODE, ORDER_NO, TITLE, FUNCTION_CODE) VALUES ('OUTP', '0103', '保密', 'F3')");
            Db.Exec("INSERT INTO KTSYS_MENU (SYSTEM_CODE, ORDER_NO, TITLE) VALUES ('INP', '01', '住院')");

            // Rows come back in ORDER_NO order rather than insert order (01, 0101, 0102); 保密 is
            // left out because F3 has no grant, and the INP row because of its system code.
            DataTable menu = BaseDataHelper.GetMenu();
            Assert.Equal(new[] { "门诊", "挂号", "收费" }, menu.Rows.Cast<DataRow>().Select(r => r["TITLE"].ToString()));
            // Module columns come from KTSYS_MODULE, so F2 with the unknown M9 still appears, with
            // DBNull for MODULE_FILENAME.
            Assert.Equal("Outp.dll", menu.Rows[1]["MODULE_FILENAME"]);
            Assert.Equal("S-01", menu.Rows[1]["SERIAL"]);
            Assert.Equal("Outp.Charge", menu.Rows[2]["OBJECT_NAME"]);
            Assert.Equal(DBNull.Value, menu.Rows[2]["MODULE_FILENAME"]);
            // Once the role list no longer matches DOCTOR as a whole word, 挂号 drops out, while the
            // heading and the employee-granted 收费 remain.
            SystemInfo.OperRoleList = "DOCTORS ";
            Assert.Equal(new[] { "门诊", "收费" }, BaseDataHelper.GetMenu().Rows.Cast<DataRow>().Select(r => r["TITLE"].ToString()));

            Assert.Equal("S-01", BaseDataHelper.GetModuleSerial("Outp.dll"));
            // The default entry stays empty until KTSYS_EMP_MENU has a row for this operator and
            // system.
            Assert.Equal("", BaseDataHelper.GetDefaultFunctionOrderNo());
            Db.Exec("INSERT INTO KTSYS_EMP_MENU (SYSTEM_CODE, EMP_ID, ORDER_NO) VALUES ('OUTP', 7, '0101')");
            Assert.Equal("0101", BaseDataHelper.GetDefaultFunctionOrderNo());
            Db.Exec("INSERT INTO KTSYS_SYSTEM (SYSTEM_CODE, SYSTEM_NAME) VALUES ('OUTP', '门诊系统')");
            Assert.Equal("门诊系统", BaseDataHelper.GetSystemInfo().Rows[0]["SYSTEM_NAME"]);
        }

        [Fact]
        public void NoticesAreOpenAndUnexpiredOnly()
        {
            // Only notice 1 qualifies for operator 7: notice 2 ended yesterday, notice 3 has
            // status Y, and the row for employee 8 does not count.
            Db.Exec("INSERT INTO KTSYS_NOTICE_INFO (NOTICE_NO, NOTICE_TITLE, END_TIME) VALUES (1, '开放', :t)", "t", DateTime.Now.AddDays(1));
            Db.Exec("INSERT INTO KTSYS_NOTICE_INFO (NOTICE_NO, NOTICE_TITLE, END_TIME) VALUES (2, '过期', :t)", "t", DateTime.Now.AddDays(-1));
            Db.Exec("INSERT INTO KTSYS_NOTICE_INFO (NOTICE_NO, NOTICE_TITLE, END_TIME) VALUES (3, '已关闭', :t)", "t", DateTime.Now.AddDays(1));
            Db.Exec("INSERT INTO KTSYS_NOTICE_DETAIL (NOTICE_NO, EMP_ID, STATUS) VALUES (1, 7, 'N')");
            Db.Exec("INSERT INTO KTSYS_NOTICE_DETAIL (NOTICE_NO, EMP_ID, STATUS) VALUES (2, 7, 'N')");
            Db.Exec("INSERT INTO KTSYS_NOTICE_DETAIL (NOTICE_NO, EMP_ID, STATUS) VALUES (3, 7, 'Y')");
            Db.Exec("INSERT INTO KTSYS_NOTICE_DETAIL (NOTICE_NO, EMP_ID, STATUS) VALUES (1, 8, 'N')");

            DataTable notices = BaseDataHelper.GetEmpNoticeInfo();
            Assert.Single(notices.Rows);
            Assert.Equal("开放", notices.Rows[0]["NOTICE_TITLE"]);
        }
    }
}
