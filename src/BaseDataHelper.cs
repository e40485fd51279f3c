using System;
using System.Linq;
using System.Text;
using System.Data;
using ObviNix.Common.DBBase;
using System.Windows.Forms;

namespace ObviNix.Common.Base
{
    /*##
    类:基础数据操作帮助类
    功能说明:实现基础数据操作帮助
    ##*/

    public static class BaseDataHelper
    {
        /*##
        函数说明:取功能点配置后的实际值
        参数:
            功能点代码
        ##*/
        public static EControlPropertyStatus GetFunctionPointProperty(string code, string name)
        {
            EControlPropertyStatus status = EControlPropertyStatus.None;

            if (string.IsNullOrEmpty(code))
                return status;

            DataTable role_dt = new DataTable();
            DataParamCol dc = new DataParamCol(
                new InputDataParam("code", code)
                );
            string sProp = " ";
            string sSql = "SELECT DEFAULT_PROPERTY FROM KTSYS_FUNCTION_POINT WHERE FUNCTION_POINT_CODE = :code";
            SystemInfo.DbData.ExecuteScalar<string>(sSql,dc,ref sProp);
            if (sProp == null)
                sProp = " ";

            sSql = "SELECT ROLE_CODE, PROPERTY FROM KTSYS_FUNCTION_POINT_ROLE WHERE FUNCTION_POINT_CODE = :code";
            SystemInfo.DbData.Retrieve(sSql, dc, ref role_dt);

            string sStaff = " ";
            DataParam[] dp = {
                                new InputDataParam("emp_id", SystemInfo.OperId),
                                new InputDataParam("code", code),
                             };
            dc = new DataParamCol(dp);
            sSql = "SELECT PROPERTY FROM KTSYS_FUNCTION_POINT_EMP WHERE EMP_ID = :emp_id AND FUNCTION_POINT_CODE = :code ";
            SystemInfo.DbData.ExecuteScalar<string>(sSql, dc, ref sStaff);
            if (sStaff == null)
                sStaff = " ";
            if (sStaff.CompareTo(sProp) > 0)
                sProp = sStaff;

            for (int iIndex = 0; iIndex < role_dt.Rows.Count; iIndex++)
            {
                string role = role_dt.Rows[iIndex]["PROPERTY"].ToString();
                if (role.CompareTo(sProp) > 0)
                    sProp = role;
            }

            if (sProp == " ")
            {
                //如果功能点没有配置,设为可增删改查
                sProp = "W";
                try
                {
                    string sFormCode = code.Substring(0, code.LastIndexOf("-"));
                    string insert = "INSERT INTO KTSYS_FUNCTION_POINT (FUNCTION_POINT_CODE ,FUNCTION_POINT_NAME ,FORM_CODE ,DEFAULT_PROPERTY) \r\n   VALUES (:pcode ,:pname ,:fcode ,:property) ";
                    DataParam[] ine_dp ={
                                     new InputDataParam("pcode",code),
                                     new InputDataParam("pname",name),
                                     new InputDataParam("fcode",sFormCode),
                                     new InputDataParam("property","W")
                                 };
                    dc = new DataParamCol(ine_dp);
                    SystemInfo.DbData.TransactionBegin();
                    int res = SystemInfo.DbData.ExecuteSql(insert, dc);
                    if (res == 1)
                    {
                        SystemInfo.DbData.TransactionCommit();
                    }
                    else
                    {
                        SystemInfo.DbData.TransactionRollback();
                    }
                }
                catch
                {
                }
            }

            switch (sProp)
            {
                case "H":
                    status = EControlPropertyStatus.Hide;
                    break;
                case "R":
                    status = EControlPropertyStatus.Read;
                    break;
                case "W":
                    status = EControlPropertyStatus.Write;
                    break;
                default:
                    status = EControlPropertyStatus.None;
                    break;
            }
            return status;
        }

        /*##
        函数说明:取当前操作员相关信息
        返回值:
            委托中发生的错误信息
        使用表:
            KTDIC_EMPLOYEE、KTDIC_DEPT
        ##*/
        public static bool OperLogin(string oper_code, string password, ref string error_message)
        {
            bool bSuccess = false;
            //从KTDIC_EMPLOYEE表中查找序列号，将其值赋予PUB_OPER
            DataParamCol dc = new DataParamCol(
                new InputDataParam("emp_code", oper_code));

            DataTable emp_tab = new DataTable();
            if (SystemInfo.DbData.Retrieve("SELECT * FROM KTDIC_EMPLOYEE WHERE EMP_CODE = :emp_code", dc, ref emp_tab) && emp_tab.Rows.Count == 1)
            {
                //检查此用户是否有效
                if (emp_tab.Rows[0]["USED_FLAG"].ToString() != "Y")
                {
                    error_message = "该用户已经停用， 请与管理员联系!";
                }
                else
                {
                    //检查口令
                    string pswd = emp_tab.Rows[0]["PASSWORD"].ToString();
                    Password pwd = new Password();
                    pswd = pwd.Decrypting(pswd);
                    if (pswd == password)
                    {
                        //设置当前操作员系统变量
                        SystemInfo.OperId = Converts.ConverToInt(emp_tab.Rows[0]["EMP_ID"],0);
                        SystemInfo.OperCode = Converts.ConverToString(emp_tab.Rows[0]["EMP_CODE"], "");
                        SystemInfo.OperName = emp_tab.Rows[0]["EMP_NAME"].ToString();
                        SystemInfo.OperDepartId = Converts.ConverToInt(emp_tab.Rows[0]["DEPT_ID"],0);
                        SystemInfo.OperInputCode = Converts.ConverToString(emp_tab.Rows[0]["INPUT_CHOICE"], "1");
                        SystemInfo.OperIsAdmin = emp_tab.Rows[0]["ADMIN_FLAG"].ToString() == "Y";
                        SystemInfo.EmpKindId = emp_tab.Rows[0]["EMP_KIND_ID"].ToString();

                        SystemInfo.OperGroupId = Converts.ConverToInt(emp_tab.Rows[0]["EMP_GROUP_ID"],0);
                        //从部门表找出部门名称
                        string sDeptName = "";
                        if (SystemInfo.DbData.ExecuteScalar<string>("SELECT DEPT_NAME FROM KTDIC_DEPT WHERE DEPT_ID = :id",
                               new DataParamCol("id", SystemInfo.OperDepartId),
                               ref sDeptName))
                        {
                            if (sDeptName == null)
                                SystemInfo.OperDepartName = "";
                            else
                                SystemInfo.OperDepartName = sDeptName;
                        }
                        string sGroupName = "";

                        if (SystemInfo.DbData.ExecuteScalar<string>("SELECT EMP_GROUP_NAME FROM KTDIC_EMP_GROUP WHERE EMP_GROUP_ID = :id",
                               new DataParamCol("id", SystemInfo.OperGroupId),
                               ref sGroupName))
                        {
                            if (sGroupName == null)
                                SystemInfo.OperGroupName = "";
                            else
                                SystemInfo.OperGroupName = sGroupName;
                        }

                        //读此操作员的医生标记
                        SystemInfo.OperIsDoctor = emp_tab.Rows[0]["DOCTOR_FLAG"].ToString() == "Y";
                        if (SystemInfo.OperIsDoctor)
                        {
                            dc = new DataParamCol(new InputDataParam("eid", SystemInfo.OperId));
                            string doctor_info_sql = "select * from KTDIC_DOCTOR_INFO where EMP_ID=:eid";
                            DataTable doctor_info_tab = new DataTable();
                            SystemInfo.DbData.Retrieve(doctor_info_sql, dc, ref doctor_info_tab);
                            if (doctor_info_tab.Rows.Count > 0)
                            {
                                SystemInfo.Prescription = doctor_info_tab.Rows[0]["PRESCRIPTION"].ToString();
                                SystemInfo.Narcotic = doctor_info_tab.Rows[0]["NARCOTIC"].ToString() == "Y";
                                SystemInfo.Psychotropic = doctor_info_tab.Rows[0]["PSYCHOTROPIC"].ToString() == "Y";
                                SystemInfo.Poison = doctor_info_tab.Rows[0]["POISON"].ToString() == "Y";
                                SystemInfo.SkinTest = doctor_info_tab.Rows[0]["SKIN_TEST"].ToString() == "Y";
                                SystemInfo.AntibioticLevels = Converts.ConverToInt(doctor_info_tab.Rows[0]["ANTIBIOTIC_LEVELS"], 0);
                            }
                        }
                        bSuccess = true;
                    }
                    else
                    {
                        error_message = "错误的口令!";
                    }
                }
            }
            else
            {
                error_message = "无此用户号!";
            }

            return bSuccess;
        }
        /*##
        ##
        取操作员所有角色并以空格分隔合并
        ##*/
        public static string GetOperRoleList()
        {
            DataParamCol dc = new DataParamCol(
                new InputDataParam("emp_id", SystemInfo.OperId));
            DataTable dtRole = new DataTable();


            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            SystemInfo.DbData.Retrieve("SELECT ROLE_CODE FROM KTSYS_ROLE_EMP WHERE EMP_ID = :emp_id", dc, ref dtRole);
            for (int iIndex = 0; iIndex < dtRole.Rows.Count; iIndex++)
            {
                sb.Append(dtRole.Rows[iIndex]["ROLE_CODE"].ToString());
                sb.Append(" ");
            }

            return sb.ToString();
        }
        /*##
        ##
        检查计算机是否有使用权限
        ##*/
        public static bool CheckComputerUsed()
        {
            DataParamCol dc = new DataParamCol(
                new InputDataParam("node", SystemInfo.ComputerID),
                new InputDataParam("roles", SystemInfo.OperRoleList)
                );
            int computer_count = 0;
            SystemInfo.DbData.ExecuteScalar<int>("SELECT COUNT(*) FROM KTSYS_COMPUTER_ROLE WHERE COMPUTER_CODE = :node AND INSTR(' ' || :roles || ' ' ,' ' || ROLE_CODE || ' ') > 0", dc, ref computer_count);
            return computer_count > 0;
        }
        /*##
        ##
        检查当前计算机在终端机表中是否已有记录,没有则新增记录
        ##*/
        public static bool IsNewComputer()
        {
            int iRet = 0;
            DataParamCol dc = new DataParamCol(
                new InputDataParam("node", SystemInfo.ComputerID));
            SystemInfo.DbData.ExecuteScalar<int>("SELECT COUNT(*) FROM KTSYS_COMPUTER WHERE COMPUTER_CODE = :node", dc, ref iRet);
            if (iRet != 1)
            {
                dc = new DataParamCol(
                    new InputDataParam("node", SystemInfo.ComputerID),
                    new InputDataParam("name", SystemInfo.ComputerName),
                    new InputDataParam("ip", SystemInfo.ComputerIp)
                    );
                SystemInfo.DbData.ExecuteSql("INSERT INTO KTSYS_COMPUTER (COMPUTER_CODE ,COMPUTER_NAME ,IP) VALUES (:node ,:name ,:ip)",dc);
            }
            return iRet == 1;
        }

        #region 界面菜单操作
        /*##
        ##
        函数说明 :从系统中取出菜单定义，序号为升序
        ##*/
        public static DataTable GetMenu()
        {
            string sSql = "";

            DataTable dt = new DataTable();
            string version = SystemInfo.DbData.GetType().ToString();

            if (version.IndexOf("Oracle") >= 0)
            {

                sSql = "SELECT M.ORDER_NO, M.TITLE, M.FUNCTION_CODE, M.ICO,\r\n" +
       "  M.PROMPT, M.OPEN_FLAG ,F.OBJECT_NAME, F.PARAMETER, MO.MODULE_FILENAME ,MO.SERIAL ,F.USED_FLAG \r\n" +
       "   FROM KTSYS_FUNCTION F, KTSYS_MENU M ,KTSYS_MODULE MO \r\n" +
       "   WHERE ( F.FUNCTION_CODE (+) = M.FUNCTION_CODE) AND MO.MODULE_CODE (+) = F.MODULE_CODE AND ( M.SYSTEM_CODE = :system_code ) \r\n" +
       "      AND ( M.FUNCTION_CODE IS NULL OR (SELECT COUNT(*) FROM KTSYS_FUNCTION_ROLE WHERE FUNCTION_CODE = M.FUNCTION_CODE AND INSTR(' ' || :roles || ' ' ,' ' || ROLE_CODE || ' ') > 0 ) > 0 \r\n" +
       "            OR (SELECT COUNT(*) FROM KTSYS_FUNCTION_EMP WHERE FUNCTION_CODE = M.FUNCTION_CODE AND EMP_ID = :emp_id) > 0 ) \r\n" +
       "   ORDER BY M.ORDER_NO ASC ";
            }
            else
            {

                sSql = "SELECT M.ORDER_NO, M.TITLE, M.FUNCTION_CODE, M.ICO, \r\n" +
       "  M.PROMPT, M.OPEN_FLAG ,F.OBJECT_NAME, F.PARAMETER, MO.MODULE_FILENAME ,MO.SERIAL ,F.USED_FLAG \r\n" +
       "   FROM KTSYS_FUNCTION F, KTSYS_MENU M ,KTSYS_MODULE MO \r\n" +
       "   WHERE ( F.FUNCTION_CODE =* M.FUNCTION_CODE) AND MO.MODULE_CODE =* F.MODULE_CODE AND ( M.SYSTEM_CODE = @system_code ) \r\n" +
       "      AND ( M.FUNCTION_CODE IS NULL OR (SELECT COUNT(*) FROM KTSYS_FUNCTION_ROLE WHERE FUNCTION_CODE = M.FUNCTION_CODE AND CHARINDEX(' ' + ROLE_CODE + ' ' ,' ' + @roles + ' ') > 0 ) > 0 \r\n" +
       "            OR (SELECT COUNT(*) FROM KTSYS_FUNCTION_EMP WHERE FUNCTION_CODE = M.FUNCTION_CODE AND EMP_ID = :emp_id) > 0 ) \r\n" +
       "   ORDER BY M.ORDER_NO ASC ";
            }

            DataParamCol dc = new DataParamCol(
                new InputDataParam("system_code", SystemInfo.SystemCode),
                new InputDataParam("roles", SystemInfo.OperRoleList),
                new InputDataParam("emp_id", SystemInfo.OperId)
                );
            SystemInfo.DbData.Retrieve(sSql, dc, ref dt);

            return dt;
        }

        /*##
        函数说明 :从系统中取出操作员的默认菜单序号，如没有，则返回空串
        ##*/
        public static string GetDefaultFunctionOrderNo()
        {
            DataParamCol dc = new DataParamCol(
                new InputDataParam("system_code", SystemInfo.SystemCode),
                new InputDataParam("emp_id", SystemInfo.OperId)
                );

            string order_no = "";
            SystemInfo.DbData.ExecuteScalar<string>("SELECT ORDER_NO FROM KTSYS_EMP_MENU WHERE SYSTEM_CODE = :system_code AND EMP_ID = :emp_id ", dc, ref order_no);

            return order_no;
        }
        public static string GetModuleSerial(string module_name)
        {
            string sql = "SELECT SERIAL FROM KTSYS_MODULE WHERE MODULE_FILENAME = :filename";
            string serial = "";
            SystemInfo.DbData.ExecuteScalar<string>(sql,new DataParamCol(new InputDataParam("filename", module_name)), ref serial);
            return serial;
        }

        #endregion
        public static DataTable GetSystemInfo()
        {
            DataParamCol dc = new DataParamCol(new InputDataParam("code", SystemInfo.SystemCode));
            string sql = "SELECT * FROM KTSYS_SYSTEM WHERE SYSTEM_CODE  = :code";
            DataTable dt = new DataTable();
            SystemInfo.DbData.Retrieve(sql, dc, ref dt);
            return dt;
        }
        public static string GetDataBaseName()
        {
            string dbName = System.Configuration.ConfigurationManager.AppSettings.Get("DataBase").ToUpper();
            return dbName;
        }

        /*##
        函数说明：读取系统注册参数
            UserName    数据库链接用户名
            DBPassWord  数据库链接用户密码
            DataSource  数据库连接网络名
            LastDate    构建程序最后访问日期
            UserSerial  用户序号
        ##*/
        public static void GetBaseInfo(ref string user_serial, ref string user_name, ref string data_source, ref string db_password, ref string last_date)
        {
            user_name = System.Configuration.ConfigurationManager.AppSettings.Get("UserName");
            db_password = System.Configuration.ConfigurationManager.AppSettings.Get("DBPassWord");
            data_source = System.Configuration.ConfigurationManager.AppSettings.Get("DataSource");
            last_date = System.Configuration.ConfigurationManager.AppSettings.Get("LastDate");
            user_serial = System.Configuration.ConfigurationManager.AppSettings.Get("UserSerial");
        }
        /*##
        函数说明:取员工未关闭的有效通知信息
        ##*/
        public static DataTable GetEmpNoticeInfo()
        {
            string sSql = "SELECT INFO.NOTICE_NO, INFO.NOTICE_TITLE, INFO.NOTICE_CONTENT ,INFO.END_TIME \r\n"
                        + "   FROM KTSYS_NOTICE_INFO INFO ,KTSYS_NOTICE_DETAIL DTL \r\n"
                        + "   WHERE DTL.NOTICE_NO = INFO.NOTICE_NO AND DTL.EMP_ID = :EMP_ID AND INFO.END_TIME > SYSDATE AND DTL.STATUS = 'N'";
            DataParamCol DC = new DataParamCol();
            DC.Add("emp_id", SystemInfo.OperId);
            DataTable Results = new DataTable();
            SystemInfo.DbData.Retrieve(sSql, DC, ref Results);
            return Results;
        }
    }
}
