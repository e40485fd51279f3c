using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using ObviNix.Common.DBBase;

namespace ObviNix.Common.Base
{
    /*##
    类:系统参数设置公共函数
    功能说明:
        1.设置系统配置信息的存取
        2.系统配置信息的分类存储与使用
        3.分类优先级:个人配置,机器配置,系统配置
    ##*/

    public static class ConfigFunction
    {
        /*##
        函数说明:获取系统参数 
            (1)参数限定为个人配置且指定用户有指定参数,用此值
            (2)参数限定为计算机配置且指定计算机有指定参数,用此值
            (3)否则取系统参数表中的值
        ##*/
        public static string GetSystemConfigBase(string varname)
        {
            //取通用的值
            string sRet = "";

            string sSql = "SELECT PARAMETER_VALUE ,RESTRICT_TYPE FROM KTSYS_PARAMETER WHERE PARAMETER_NAME = :paraname";
            DataParamCol dc = new DataParamCol(
                new InputDataParam("paraname", varname)
                );
            DataTable dt = new DataTable();
            if (SystemInfo.DbData.Retrieve(sSql, dc, ref dt) && dt.Rows.Count == 1)
            {
                sRet = dt.Rows[0]["PARAMETER_VALUE"].ToString();

                //检查业务范围是否优先于公共范围
                switch (dt.Rows[0]["RESTRICT_TYPE"].ToString())
                {
                    case "PERSONAL"://个人配置
                        string personal = ConfigFunction.GetEmpConfig(varname);
                        if (personal != "")
                            sRet = personal;
                        break;
                    case "COMPUTER"://计算机配置
                        string computer = ConfigFunction.GetComputerConfig(varname);
                        if (computer != "")
                            sRet = computer;
                        break;
                }
            }

            return sRet;
        }
        /*##
        函数说明:获取系统参数 
            (1)如果指定用户有指定参数,用此值
            (2)如果指定计算机有指定参数,用此值
            (3)取系统参数表中的参数
            (4)判断此参数是否按子系统进行配置,用此值
		参数：
			默认值，参数标题，值类型
        ##*/
        public static string GetSystemConfig(string varname, object defaultValue, string paramTitle, string para_type)
        {
            string varvalue = GetSystemConfig(varname);
            if (varvalue == null || varvalue == "")
            {
	            varvalue = defaultValue.ToString();
                CreateSystemConfig(varname, defaultValue, para_type, paramTitle, "Y", "SYSTEM", "");
            }
	
            return varvalue;
        }
        /*##
        函数说明:获取系统参数 
            (1)如果指定用户有指定参数,用此值
            (2)如果指定计算机有指定参数,用此值
            (3)取系统参数表中的参数
            (4)判断此参数是否按子系统进行配置,用此值
		参数：
			默认值，参数标题，值类型,可修改性
        ##*/
        public static string GetSystemConfig(string name, string default_value, string title, string type, string modify, string describe)
        {
            string varvalue = GetSystemConfig(name);
            if (varvalue == null || varvalue == "")
            {
                varvalue = default_value.ToString();
                CreateSystemConfig(name, default_value, type, title, modify,"SYSTEM", describe);
            }

            return varvalue;
        }
        /*##
        ##
        函数说明:修改系统参数,无该系统参数时,不插入参数
        参数：
            varname系统参数文本标示
            varvalue 系统参数值
        
        UPDATE KTSYS_PARAMETER SET PARAMETER_VALUE = ? \
            WHERE PARAMETER_NAME = ?
        ##*/
        public static bool SetSystemConfig(string varname, object varvalue)
        {
            string sSql = "UPDATE KTSYS_PARAMETER SET PARAMETER_VALUE = :paravalue"
                        + " WHERE PARAMETER_NAME = :paraname";
            DataParamCol dc = new DataParamCol(
                new InputDataParam("paravalue", varvalue),
                new InputDataParam("paraname", varname)
                );
            return SystemInfo.DbData.ExecuteSql(sSql, dc) == 1;
        }
        /*##
        ##
        函数说明:新的系统参数项目
        
        INSERT INTO KTSYS_PARAMETER ( PARAMETER_NAME,PARAMETER_VALUE,PARAMETER_TYPE,PARAMETER_NAME_CHN, \
            MODIFY_TYPE,RESTRICT_TYPE,DESCRIBE) \
            VALUES (?,?,?,?,?,?,?) 
        ##*/
        public static bool CreateSystemConfig(string paraname, object paravalue, string paratype, string title, string modify_type, string restrict_type, string describe)
        {
            string sSql = "INSERT INTO KTSYS_PARAMETER (PARAMETER_NAME, PARAMETER_VALUE, PARAMETER_TYPE, PARAMETER_NAME_CHN, MODIFY_TYPE, RESTRICT_TYPE ,DESCRIBE)     VALUES (:parameter_name , :parameter_value , :parameter_type , :parameter_name_chn , :modify_type , :restrict_type , :describe) ";

            DataParamCol dc = new DataParamCol();
            dc.Add("parameter_name", paraname);
            dc.Add("parameter_value", paravalue.ToString());
            dc.Add("parameter_type", paratype);
            dc.Add("parameter_name_chn", title);
            dc.Add("modify_type", modify_type);
            dc.Add("restrict_type", restrict_type);
            dc.Add("describe", describe);

            int iRet = SystemInfo.DbData.ExecuteSql(sSql, dc);
            if (iRet == -1)
            {
                MessageBox.Show("新增参数失败:" + SystemInfo.DbData.ErrorMessage, "错误");
            }
            return iRet == 1;
        }

        /*##
        ##
        函数说明:获取单个系统参数（可分系统进行维护）
        1.取变量对应的按当前系统配置的参数值，没有再取变量的通用参数
        ##*/
        public static string GetSystemConfig(string varname)
        {
            string sRslt = GetSystemConfigBase(varname + "$" + SystemInfo.OrgSubShortCode);
            if (sRslt == string.Empty)
                sRslt = GetSystemConfigBase(varname);
            return sRslt;
        }
        /*##
		函数说明：取用户个人的配置参数
		SELECT PARAMETER_VALUE FROM KTSYS_PARAMETER_EMP \
                WHERE EMP_ID = ? AND PARAMETER_NAME = ?
		##*/
        public static string GetEmpConfig(string varname)
        {
            string varvalue = "";

            string sSql = "SELECT PARAMETER_VALUE FROM KTSYS_PARAMETER_EMP WHERE EMP_ID = :operid AND PARAMETER_NAME = :paraname";
            DataParamCol dc = new DataParamCol(
                new InputDataParam("operid", SystemInfo.OperId),
                new InputDataParam("paraname", varname)
                );
            object oRet = null;

            SystemInfo.DbData.ExecuteScalar(sSql, dc, ref oRet);
            if (oRet != null && !Convert.IsDBNull(oRet))
            {
                varvalue = oRet.ToString();
            }

            return varvalue;
        }
        /*##
        ##
        参数：
			默认值，参数标题，值类型
        ##*/
        public static string GetEmpConfig(string varname, object defaultValue, string paramTitle, string para_type)
        {
            string varvalue = GetEmpConfig(varname);
            if (varvalue == null || varvalue == "")
            {
                varvalue = defaultValue.ToString();
                CreateEmpConfig(varname, defaultValue, para_type, paramTitle, "");
            }

            return varvalue;
        }
        /*##
		函数说明：修改用户的某项配置参数 
		修改成功返回 true
		UPDATE KTSYS_PARAMETER_EMP SET PARAMETER_VALUE = ? \
                WHERE EMP_ID = ? AND PARAMETER_NAME = ?
		##*/
        public static bool SetEmpConfig(string varname, object varvalue)
        {
            string sSql = "UPDATE KTSYS_PARAMETER_EMP SET PARAMETER_VALUE = :varvalue"
                        + " WHERE EMP_ID = :operid AND PARAMETER_NAME = :paraname";
            DataParamCol dc = new DataParamCol(
                new InputDataParam("varvalue", varvalue.ToString()),
                new InputDataParam("operid", SystemInfo.OperId),
                new InputDataParam("paraname", varname)
                );
            return SystemInfo.DbData.ExecuteSql(sSql, dc) == 1;
        }

        /*##
		函数说明：增加一项用户配置参数 
        INSERT INTO KTSYS_PARAMETER_EMP \
            (EMP_ID,PARAMETER_NAME,PARAMETER_VALUE,PARAMETER_TYPE,PARAMETER_NAME_CHN,DESCRIBE) \
            VALUES (?,?,?,?,?,?)
		##*/
        public static bool CreateEmpConfig(string paraname, object paravalue, string paratype, string title, string describe)
        {
            string sSql = "INSERT INTO KTSYS_PARAMETER_EMP (EMP_ID, PARAMETER_NAME, PARAMETER_VALUE, PARAMETER_TYPE, PARAMETER_NAME_CHN, DESCRIBE)     VALUES ( :emp_id, :paraname, :paravalue, :paratype, :title, :describe) ";

            DataParamCol dc = new DataParamCol();
            dc.AddBatch("emp_id", SystemInfo.OperId,
                        "paraname", paraname,
                        "paravalue", paravalue.ToString(),
                        "paratype", paratype,
                        "title", title,
                        "describe",describe
                        );

            return SystemInfo.DbData.ExecuteSql(sSql, dc) == 1;
        }
        /*##
		函数说明：取计算机（终端）的配置参数
		SELECT PARAMETER_VALUE FROM KTSYS_PARAMETER_COMPUTER \
                WHERE COMPUTER_CODE = ? AND PARAMETER_NAME = ?
		##*/
        public static string GetComputerConfig(string varname)
        {
            string varvalue = "";
            string sSql = "SELECT PARAMETER_VALUE FROM KTSYS_PARAMETER_COMPUTER WHERE COMPUTER_CODE = :node AND PARAMETER_NAME = :paraname ";

            DataParamCol dc = new DataParamCol(
                new InputDataParam("node", SystemInfo.ComputerID),
                new InputDataParam("paraname", varname)
                );

            object oRet = null;

            SystemInfo.DbData.ExecuteScalar(sSql, dc, ref oRet);

            if (oRet != null && !Convert.IsDBNull(oRet))
            {
                varvalue = oRet.ToString();
            }

            return varvalue;
        }
        /*##
        ##
        参数：
			默认值，参数标题
        ##*/
        public static string GetComputerConfig(string varname, object defaultValue, string paramTitle)
        {
            string varvalue = GetComputerConfig(varname);
            if (varvalue == null || varvalue == "")
            {
                varvalue = defaultValue.ToString();
                CreateComputerConfig(varname, defaultValue, "C", paramTitle, paramTitle);
            }
            return varvalue;
        }
        /*##
		函数说明：修改计算机（终端）的配置参数,无该参数时新增并返回 false
		UPDATE KTSYS_PARAMETER_COMPUTER SET PARAMETER_VALUE = ? \
                WHERE COMPUTER_CODE = ? AND PARAMETER_NAME = ?
		##*/
        public static bool SetComputerConfig(string varname, object varvalue, string paramTitle)
        {
            int count = 0;
            SystemInfo.DbData.ExecuteScalar<int>("SELECT COUNT(*) FROM KTSYS_PARAMETER_COMPUTER WHERE COMPUTER_CODE = :node AND PARAMETER_NAME = :paraname",
                new DataParamCol(new InputDataParam("node", SystemInfo.ComputerID), new InputDataParam("paraname", varname)), ref count);

            if (count == 0)
            {
                CreateComputerConfig(varname, varvalue, "C", paramTitle, paramTitle);
                return false;
            }

            return SetComputerConfig(varname, varvalue);
        }
        /*##
		函数说明：修改计算机（终端）的配置参数
		UPDATE KTSYS_PARAMETER_COMPUTER SET PARAMETER_VALUE = ? \
                WHERE COMPUTER_CODE = ? AND PARAMETER_NAME = ?
		##*/
        public static bool SetComputerConfig(string varname, object varvalue)
        {
            string sSql = "UPDATE KTSYS_PARAMETER_COMPUTER SET PARAMETER_VALUE = :varvalue"
                    + " WHERE COMPUTER_CODE = :node AND PARAMETER_NAME = :paraname";
            DataParamCol dc = new DataParamCol(
                new InputDataParam("varvalue", varvalue.ToString()),
                new InputDataParam("node", SystemInfo.ComputerID),
                new InputDataParam("paraname", varname)
                );
            return SystemInfo.DbData.ExecuteSql(sSql, dc) == 1;
        }

        /*##
		函数说明：增加一项计算机（终端）配置参数 
        INSERT INTO KTSYS_PARAMETER_COMPUTER \
            (COMPUTER_CODE,PARAMETER_NAME,PARAMETER_VALUE,PARAMETER_TYPE,PARAMETER_NAME_CHN,DESCRIBE) \
            VALUES (?,?,?,?,?,?)
		##*/
        public static bool CreateComputerConfig(string paraname, object paravalue, string paratype, string title, string describe)
        {
            string sSql = "INSERT INTO KTSYS_PARAMETER_COMPUTER (COMPUTER_CODE, PARAMETER_NAME, PARAMETER_VALUE, PARAMETER_TYPE, PARAMETER_NAME_CHN, DESCRIBE)     VALUES ( :node, :paraname, :paravalue, :paratype, :title, :describe)";

            DataParamCol dc = new DataParamCol();
            dc.AddBatch("node", SystemInfo.ComputerID,
                        "paraname", paraname,
                        "paravalue", paravalue.ToString(),
                        "paratype", paratype,
                        "title", title,
                        "describe", describe
                        );

            return SystemInfo.DbData.ExecuteSql(sSql, dc) == 1;
        }
        /*##
        函数说明：ORACLE数据库系统参数获取
        ##*/
        public static string GetOldSystemConfig(string prog, string paraname)
        {
            string Ora_User = GetOracleUser(SystemInfo.OrgSubShortCode);//获取用户缩写
            string sRslt = "";
            if (!string.IsNullOrEmpty(Ora_User) && Regex.IsMatch(Ora_User, @"^[A-Za-z0-9_$#]+$"))
            {
                string sSql = "SELECT VVALUE FROM " + Ora_User + ".SYSVAR WHERE PROG =:prog and VNAME = :paraname";
                DataParamCol dc = new DataParamCol(
                new InputDataParam("prog", prog),
                new InputDataParam("paraname", paraname)
                );
                DataTable dt = new DataTable();
                if (SystemInfo.DbData.Retrieve(sSql, dc, ref dt) && dt.Rows.Count == 1)
                {
                    sRslt = dt.Rows[0]["VVALUE"].ToString();
                }
            }
            return sRslt;
        }
        /*##
        函数说明：取旧系统中的科室缩写，区分是哪个科室
        ##*/
        public static string GetOracleUser(string code)
        {
            string res = "";
            string sql = "SELECT USERBZ FROM FDMCB WHERE DM = :dm";
            DataParamCol dc = new DataParamCol(
                new InputDataParam("dm",code)
                );
            object oRet = null;
            SystemInfo.DbData.ExecuteScalar(sql, dc, ref oRet);
            if (oRet != null && !Convert.IsDBNull(oRet))
            {
                res = oRet.ToString();
            }
            return res;
        }
    }
}
