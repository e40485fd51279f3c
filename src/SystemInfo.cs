/*
 * Process-wide static state for the client: operator and organization details, machine identity,
 * run path, and the database, report and message service objects. SetSystemInfo must run first. It
 * reads the executable path, identifies the machine by network MAC or processor ID, and creates
 * DbData through SetDBBase plus the two service objects. Log and Times use DbData, OperId and
 * ComputerID from here. Nothing is locked, and every value is shared by all threads.
 */
using System;
using ObviNix.Common.DBBase;
using System.Windows.Forms;
using System.Management;
using System.ServiceModel;
using Microsoft.Win32;
namespace ObviNix.Common.Base
{
    public static class SystemInfo
    {
        private static string orgHeadName;  //总院名称
        private static string orgHeadCode;//总院机构编码
        private static string orgSubCode;//分院机构编码
        private static string orgSubName; //分院名称
        private static int operId;  //用户ID
        private static string operCode;  //用户编码
        private static string operName; //用户名称
        private static int operDepartId;//用户科室
        private static string operDepartName; //科室名称
        private static int operGroupId; //用户班组
        private static string operGroupName;// 班组名称
        private static string operRoleList; //角色列表
        private static string operInputCode; //输入码
        private static bool operIsAdmin; //是否控制台管理员
        private static bool operIsDoctor; //是否医疗人员

        private static string computerIp;//本机IP
        private static string computerID;  //本机ID
        private static string computerName;//本机名称

        private static string runPath;//表示当前的执行目录
        private static string runFile;
        private static string systemCode;//模块编码
        private static string systemName;//模块名称
        private static string copyWrite;//版权
        private static DateTime lastDate;//系统时间
        /// <summary>
        /// These are plain public fields with no setter logic, so any code can overwrite them.
        /// </summary>
        public static string ProvinceCode;//省编号
        public static string CityCode; //市编码
        public static string CountyCode; //区编码
        public static string TownCode;   //镇编码
        public static string Prescription; //处方号
        public static int AntibioticLevels; //抗菌药物等级
        public static string empKindId;//职工类型

        /// <summary>
        /// Null until SetDBBase runs; only SetDBBase assigns it.
        /// </summary>
        private static DbBase dbData = null;//数据库访问

        /// <summary>
        /// 设置系统的数据库访问环境
        /// </summary>
        /// <param name="dbname"></param>
        public static void SetSystemInfo(string dbname)
        {
            // Reset to -1 on each call, so log rows written before OperId is set again carry -1.
            OperId = -1;
            //运行的路径信息
            string appPath = Application.ExecutablePath;

            // Splits at the last separator: C:\app\his.exe gives runFile his.exe and runPath
            // C:\app\, keeping the trailing separator.
            runFile = appPath.Substring(appPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

            runPath = appPath.Substring(0, appPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

            computerName = SystemInformation.ComputerName;//取得计算机名字
            ComputerID = "";
            string strMacAddress; //定义用于存储MAC代码16进制值的变量

            var mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            var moc = mc.GetInstances();
            // Takes the first IP-enabled adapter. Its first address becomes ComputerIp, its MAC
            // becomes ComputerID, and the loop then stops.
            foreach (ManagementObject mo in moc)
            {
                if (mo["IPEnabled"].ToString() == "True")
                {
                    var ips = (Array)mo.Properties["IpAddress"].Value;
                    computerIp = ips.GetValue(0).ToString();
                    if (ComputerID == "")
                    {
                        strMacAddress = mo["MacAddress"].ToString();
                        // The fixed positions 0, 3, 6, 9, 12 and 15 assume the 17-character
                        // xx:xx:xx:xx:xx:xx form, so 00:1A:2B:3C:4D:5E gives 001A2B3C4D5E.
                        ComputerID = strMacAddress.Substring(0, 2) + strMacAddress.Substring(3, 2) + strMacAddress.Substring(6, 2) + strMacAddress.Substring(9, 2) + strMacAddress.Substring(12, 2) + strMacAddress.Substring(15, 2);

                        if (ComputerID != "")
                            break;
                    }
                }
            }
            #region 取CPU序列号以处理无网卡情况

            // This fallback applies when no enabled adapter gave an ID. A MachineID already in the
            // registry is read, but the first processor's ProcessorId replaces it and is saved
            // back, so the stored value is kept only when WMI lists no processor.
            if (ComputerID == "")
            {
                RegistryKey macKey = Registry.LocalMachine;
                // Opening or creating a key under HKEY_LOCAL_MACHINE for writing normally needs
                // administrator rights.
                RegistryKey macKey1 = macKey.OpenSubKey("SOFTWARE\\ObviNix", true);
                if (macKey1 == null)
                {
                    macKey1 = macKey.CreateSubKey("SOFTWARE\\ObviNix");
                }
                object obj1 = macKey1.GetValue("MachineID");
                if (obj1 != null)
                    ComputerID = obj1.ToString();

                mc = new ManagementClass("Win32_Processor");
                moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    ComputerID = mo.Properties["ProcessorId"].Value.ToString(); 
                    //保存本机硬件序列
                    macKey1.SetValue("MachineID", ComputerID);
                    break;
                }
                macKey1.Close();
                macKey.Close();
            }
            #endregion
            // Runs after machine identification, so ComputerID is already set when the database
            // object is created.
            SetDBBase(dbname);//设置数据链接
            reportDataServer = new QueryReportServer();
            MessageDataServer = new MessageServer();
        }
        //设置数据库
        public static void SetDBBase(string dbname)
        {
            // Matching is exact and case-sensitive: "SQL SERVER" and "REMOTE_ORACLE" pick their
            // types, and any other value, including null, selects DbOracleData.
            switch (dbname)
            {
                case "SQL SERVER":
                    dbData = new DbSqlData();
                    break;
                case "REMOTE_ORACLE":
                    dbData = new DbRemoteOracle();
                    break;
                default:
                    dbData = new DbOracleData();
                    break;
            }
        }
        /// <summary>
        /// 总院名称
        /// </summary>
        public static string OrgHeadName
        {
            get { return orgHeadName; }
            // Write-once: the first non-null value sticks, and later assignments are ignored.
            set { if (orgHeadName == null) orgHeadName = value; }
        }

        /// <summary>
        /// 分院名称
        /// </summary>
        public static string OrgSubName
        {
            get { return SystemInfo.orgSubName; }
            set { if (orgSubName == null) orgSubName = value; }
        }
        /// <summary>
        /// 分院机构编码
        /// </summary>
        public static string OrgSubCode
        {
            get { return orgSubCode; }
            // Can be set while still null or empty; once it holds a non-empty value, later
            // assignments are ignored.
            set { if ((orgSubCode == null) || (orgSubCode == "")) orgSubCode = value; }
        }
        /// <summary>
        /// 总院与分院的差异编码,分院可以在后面加的编码，取构机构编码开头前几位开始的编码，如果内容不同，默认是取00
        /// </summary>
        public static string OrgSubShortCode
        {
            get
            {
                // Equal codes give "00". Otherwise the result is the part of the sub code after
                // the head code's length, so head 4401 and sub 440102 give 02. An unset sub code,
                // or one shorter than the head code, throws.
                if (orgHeadCode == OrgSubCode)
                    return "00";
                return orgSubCode.Substring(orgHeadCode.Length);
            }
        }
        /// <summary>
        /// 总院机构编码
        /// </summary>
        public static string OrgHeadCode
        {
            get { return orgHeadCode; }
            // Follows the same null-or-empty rule as OrgSubCode.
            set { if ((orgHeadCode == null) || (orgHeadCode == "")) orgHeadCode = value; }
        }
        /// <summary>
        /// 操作者的ID
        /// </summary>
        public static int OperId
        {
            get { return SystemInfo.operId; }
            set { SystemInfo.operId = value; }
        }
        /// <summary>
        /// 操作者代码
        /// </summary>
        public static string OperCode
        {
            get { return SystemInfo.operCode; }
            set { SystemInfo.operCode = value; }
        }
        /// <summary>
        /// 操作者名称
        /// </summary>
        public static string OperName
        {
            get { return SystemInfo.operName; }
            set { SystemInfo.operName = value; }
        }
        /// <summary>
        /// 所属科室编号
        /// </summary>
        public static int OperDepartId
        {
            get { return SystemInfo.operDepartId; }
            set { SystemInfo.operDepartId = value; }
        }
        /// <summary>
        /// 所属科室名称
        /// </summary>
        public static string OperDepartName
        {
            get { return SystemInfo.operDepartName; }
            // Null is stored as an empty string, so a read after any set never returns null.
            set { if (value == null) SystemInfo.operDepartName = ""; else SystemInfo.operDepartName = value; }
        }
        /// <summary>
        /// 所属小组编号
        /// </summary>
        public static int OperGroupId
        {
            get { return SystemInfo.operGroupId; }
            set { SystemInfo.operGroupId = value; }
        }
        /// <summary>
        /// 所属小组名称
        /// </summary>
        public static string OperGroupName
        {
            get { return SystemInfo.operGroupName; }
            set { SystemInfo.operGroupName = value; }
        }
        /// <summary>
        /// 所属角色编号
        /// </summary>
        public static string OperRoleList
        {
            get { return SystemInfo.operRoleList; }
            set { SystemInfo.operRoleList = value; }
        }
        /// <summary>
        /// 操作者的输入代码
        /// </summary>
        public static string OperInputCode
        {
            get { return SystemInfo.operInputCode; }
            set { SystemInfo.operInputCode = value; }
        }
        /// <summary>
        /// 是否是控制台管理员
        /// </summary>
        public static bool OperIsAdmin
        {
            get { return SystemInfo.operIsAdmin; }
            set { SystemInfo.operIsAdmin = value; }
        }
        /// <summary>
        /// 实习生,医生或护士
        /// </summary>
        public static bool OperIsDoctor
        {
            get { return SystemInfo.operIsDoctor; }
            set { SystemInfo.operIsDoctor = value; }
        }
        /// <summary>
        /// 计算机的ID
        /// </summary>
        public static string ComputerID
        {
            get { return SystemInfo.computerID; }
            // SetSystemInfo fills this from the MAC, the processor ID or the registry, and Log
            // writes it as COMPUTER_CODE.
            set { SystemInfo.computerID = value; }
        }
        /// <summary>
        /// 计算机的IP
        /// </summary>
        public static string ComputerIp
        {
            get { return SystemInfo.computerIp; }
            set { SystemInfo.computerIp = value; }
        }
        /// <summary>
        /// 计算机的名称
        /// </summary>
        public static string ComputerName
        {
            get { return SystemInfo.computerName; }
            set { SystemInfo.computerName = value; }
        }

        /// <summary>
        /// 程序运行的路径
        /// </summary>
        public static string RunPath
        {
            get { return SystemInfo.runPath; }
            // Holds a trailing separator when filled by SetSystemInfo.
            set { SystemInfo.runPath = value; }
        }

        public static string RunFile
        {
            get { return SystemInfo.runFile; }
            set { SystemInfo.runFile = value; }
        }
        /// <summary>
        /// 当前的系统代码
        /// </summary>
        public static string SystemCode
        {
            get { return SystemInfo.systemCode; }
            set { SystemInfo.systemCode = value; }
        }
        /// <summary>
        /// 当前的系统名称
        /// </summary>
        public static string SystemName
        {
            get { return SystemInfo.systemName; }
            set { SystemInfo.systemName = value; }
        }
        /// <summary>
        /// 版权
        /// </summary>
        public static string CopyWrite
        {
            get { return SystemInfo.copyWrite; }
            set { SystemInfo.copyWrite = value; }
        }
        /// <summary>
        /// 系统日期和时间
        /// </summary>
        public static DateTime LastDate
        {
            get { return SystemInfo.lastDate; }
            set { SystemInfo.lastDate = value; }
        }
        /// <summary>
        /// 数据库连接基类
        /// </summary>
        public static DbBase DbData
        {
            // Read-only here; only SetDBBase assigns it.
            get { return SystemInfo.dbData; }
        }
        /// <summary>
        /// 职工类型
        /// </summary>
        public static string EmpKindId
        {
            get { return SystemInfo.empKindId; }
            set { SystemInfo.empKindId = value; }
        }
        private static QueryReportServer reportDataServer;
        //报表数据服务
        public static QueryReportServer ReportDataServer
        {
            // A new QueryReportServer is assigned on every SetSystemInfo call; it is null before
            // that.
            get { return SystemInfo.reportDataServer; }
        }
        private static MessageServer messageDataServer;
        //系统消息通讯
        public static MessageServer MessageDataServer
        {
            get { return SystemInfo.messageDataServer; }
            // Unlike ReportDataServer, this one can be replaced from outside after SetSystemInfo.
            set { SystemInfo.messageDataServer = value; }
        }
        /// <summary>
        /// These public flags start false, and nothing in this class changes them.
        /// </summary>
        public static bool Narcotic=false;
        public static bool Psychotropic = false;
        public static bool Poison = false;
        public static bool SkinTest = false;
    }
}
