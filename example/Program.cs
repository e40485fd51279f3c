/*
 * Console entry point that sets up SystemInfo with the database name from BaseDataHelper, logs an
 * operator in with the two command-line arguments, then prints the operator, department, roles,
 * menu rows and the PAGE_SIZE parameter and writes a log entry. It exits with 2 for a wrong
 * argument count, 1 when the connection is not open or login fails, and 0 on success.
 */
using System;
using System.Data;

namespace ObviNix.Common.Base.Example
{
    /// <summary>
    /// 示例:程序启动本库,登录操作员并显示其信息、角色、菜单与系统参数
    /// 用法: ObviNix.Common.Base.Example.exe 操作员代码 口令
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("用法: ObviNix.Common.Base.Example.exe 操作员代码 口令");
                return 2;
            }

            SystemInfo.SetSystemInfo(BaseDataHelper.GetDataBaseName());
            SystemInfo.SystemCode = "OUTP";
            string message = "";
            // The || short-circuits, so OperLogin runs only on an open connection; the printed
            // error therefore comes from the connection when it is closed and from the login's
            // message otherwise.
            if (!SystemInfo.DbData.IsOpen || !BaseDataHelper.OperLogin(args[0], args[1], ref message))
            {
                Console.Error.WriteLine(SystemInfo.DbData.IsOpen ? message : SystemInfo.DbData.ErrorMessage);
                return 1;
            }
            SystemInfo.OperRoleList = BaseDataHelper.GetOperRoleList();

            Console.WriteLine("操作员: " + SystemInfo.OperCode + " " + SystemInfo.OperName);
            Console.WriteLine("科室: " + SystemInfo.OperDepartName);
            Console.WriteLine("角色: " + SystemInfo.OperRoleList);
            foreach (DataRow row in BaseDataHelper.GetMenu().Rows)
                Console.WriteLine("菜单: " + row["ORDER_NO"] + " " + row["TITLE"]);
            Console.WriteLine("参数 PAGE_SIZE: " + ConfigFunction.GetSystemConfig("PAGE_SIZE"));
            Log.WriteLogSysInfo("示例登录 " + SystemInfo.OperCode);
            return 0;
        }
    }
}
