/*
 * Starts an executable from a given folder unless a process with that file name already runs, or
 * restarts it by asking the running copy to close first. Matching compares the process name plus
 * ".exe" with uExeFile case-insensitively, so uExeFile must include the extension.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
namespace ObviNix.Common.Base
{
    public  class RunExeFile
    {
       //<summary>
       //检测服务是否在运行，有就返回，没有就启动
       //</summary>
        /// <param name="runPath">路径</param>
        /// <param name="uExeFile">执行文件</param>
        public void Run(string runPath,string uExeFile)
        {
            string srvFileName = "";
            Process myProc = new Process();
            //取得运行的进程
            Process[] processes = Process.GetProcesses();
            srvFileName = runPath + "\\" + uExeFile;  //这个执行文件使用的是DOS的相对路径（小写）
            string testExeFile = "";
            // Any running match ends the method, so a second copy is not launched; a missing file
            // is silently not started.
            for (int i = 0; i < processes.Length; i++)
            {
                testExeFile = processes[i].ProcessName + ".exe";  //!!!要注意要去掉大小写不敏感
                if (testExeFile.ToLower() == uExeFile.ToLower())
                    return;
            }
            if (File.Exists(srvFileName))
            {
                myProc.StartInfo.FileName = srvFileName;
                myProc.Start();
            }
        }
        #region 服务重起，先让进程自己关闭，最后才开启新的服务,否则服务没关掉就开启又不行
        public void ReStart(string runPath, string uExeFile)
        {
            string srvFileName = null;
            Process myProc = new Process();
            //取得运行的进程
            Process[] processes = Process.GetProcesses();
            srvFileName = runPath + "\\" + uExeFile;  //这个执行文件使用的是DOS的相对路径（小写）
            string testExeFile = "";
            for (int i = 0; i < processes.Length; i++)
            {
                testExeFile = processes[i].ProcessName + ".exe";
                if (testExeFile.ToLower() == uExeFile.ToLower())
                {
                    string clsFile = "";
                    // The marker path is the running program's folder plus its name with .exe and
                    // .CLS, as in svc.exe.CLS. If MainModule cannot be read, the loop ends without
                    // closing anything, and the new copy is still started.
                    try { clsFile = processes[i].MainModule.FileName.Substring(0, processes[i].MainModule.FileName.LastIndexOf(Path.DirectorySeparatorChar)) + "\\" + testExeFile + ".CLS"; }
                    catch
                    {
                        break;
                    }
                    if (!File.Exists(clsFile))
                    {
                        // FileMode.Append creates the empty marker file, which is then made
                        // hidden.
                        FileStream fs = new FileStream(clsFile, FileMode.Append);
                        File.SetAttributes(clsFile, FileAttributes.Hidden); //设置.cls文件为隐藏文件,避免被误删除
                        fs.Close();
                    }
                    // The pause comes after the marker is written and before the close request.
                    System.Threading.Thread.Sleep(1500);//休息1.5秒
                    try
                    {
                        // When CloseMainWindow returns false, the process is killed; any error
                        // here is ignored.
                        if ((processes[i] != null) && (processes[i].Handle != IntPtr.Zero))
                            if (!processes[i].CloseMainWindow())
                                processes[i].Kill();
                    }
                    catch { }
                    break;
                }
            }
            // The new copy starts immediately, with no wait for the old process to exit.
            if (File.Exists(srvFileName))
            {
                myProc.StartInfo.FileName = srvFileName;
                myProc.Start();
            }
        }
        #endregion
    }
}
