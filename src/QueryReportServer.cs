/*
 * Wraps a QueryReportClient service proxy that fetches report templates and report data. Register
 * must run first: it opens the proxy and obtains a registration code for the machine, and every
 * later call refuses to proceed while that code is empty. Each public call clears the shared error
 * text before starting, so ErrorMessage describes only the latest call. Failures come back as
 * false with the reason appended there, not as exceptions. CheckQuery keeps the proxy usable by
 * reopening or replacing it before each request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Data;

namespace ObviNix.Common.Base
{
    public class QueryReportServer
    {         
        //报表注册服务Code为调用者生成
        private string reportRegisterCode = "";
        /// <summary>
        /// Stays null until Register runs. CheckQuery dereferences it, and the resulting exception
        /// is caught there and reported as a failed check.
        /// </summary>
        private QueryReportClient queryReport;
        private string nodeMac;
        private StringBuilder errorMessage = new StringBuilder();
        private bool isRegister = false;
      
        /// <summary>
        /// 设置报表服务地址，注册该查询服务客户端
        /// </summary>
        /// <param name="mac">客户端机器的MAC</param>
        /// <returns></returns>
        public bool Register(string mac)
        {
            // isRegister is set to true up front and cleared on either failure path, so after the
            // call it equals the return value.
            isRegister = true;
            ClearErrorMessage();
            try 
            {
                string errstring = "";
                queryReport = new QueryReportClient();
               
                queryReport.Open();

                this.nodeMac = mac;
                this.reportRegisterCode =  queryReport.GetRegisterCode(mac, ref errstring);

                // An empty code is the service's failure signal, and errstring then holds its
                // reason.
                if (this.reportRegisterCode == "")
                {
                    this.errorMessage.Append(errstring);
                    isRegister = false;
                }
            }
            catch(Exception err)
            {
                this.errorMessage.Append(err.Message);
                isRegister = false;
            }
            return isRegister;
        }

        /// <summary>
        /// 获得一个报表模板的基础信息
        /// </summary>
        /// <param name="filename">报表注册名</param>
        /// <param name="rptformat">报表模板的XML格式文件内容</param>
        /// <param name="parmname">查询的参数名称</param>
        /// <param name="dsname">报表model的数据集名称</param>
        /// <param name="dsquery">报表model的数据集语句</param>
        /// <param name="codemodule">报表模板中的VB.NET代码:WebReport.RptFormat中定义</param>
        /// <returns></returns>
        public bool  GetReportInfo(string filename,ref byte[] rptformat,ref string[] parmname,ref string[] dsname,ref string[] dsquery,ref string[] codemodule)
        {
            bool b = true;

            ClearErrorMessage();

            // CheckQuery runs before the registration test, so a proxy that cannot be opened is
            // reported even when registration succeeded.
            if (CheckQuery() == false)
            {
                this.errorMessage.Append("查询服务不能使用!");
                return false;
            }

            if (this.reportRegisterCode =="")
            {
                this.errorMessage.Append("报表注册服务没有成功，查询不能继续！");
                return false;
            }

            try
            {
               string errstring = "";
               // The service fills the parameter, dataset, query and code arrays through ref. The
               // template itself comes back as Base64 text, and an empty string means failure.
               string rpt = queryReport.GetReportInfo(filename, ref parmname,ref dsname,ref dsquery,ref codemodule,ref errstring);
                
                //如果用注册码查询成功
               if (rpt == "")
               {
                   //机器码有过期的可能，需要重新注册一次
                   this.errorMessage.Append("报表服务出错:" + errstring) ;
                   b = false;
               }
               else
               {
                   // rptformat is assigned only on success, so after a failure the caller's array
                   // keeps its previous value.
                   rptformat = System.Convert.FromBase64String(rpt);
                      
               }
            }
            catch(Exception err)
            {
                this.errorMessage.Append(err.Message);
                b = false;
            }

            return b;
        }

        /// <summary>
        /// 获取DevExpress报表模板
        /// </summary>
        /// <param name="filename">报表注册名称</param>
        /// <param name="rptformat">报表模板内容</param>
        /// <returns></returns>
        public bool GetXtraReportInfo(string filename, ref byte[] rptformat)
        {
            bool b = true;

            ClearErrorMessage();

            if (CheckQuery() == false)
            {
                this.errorMessage.Append("查询服务不能使用!");
                return false;
            }

            if (this.reportRegisterCode == "")
            {
                this.errorMessage.Append("报表注册服务没有成功，查询不能继续！");
                return false;
            }

            try
            {
                string errstring = "";
                // Only the template text is requested here; the same rules hold, with an empty
                // string meaning failure and Base64 otherwise.
                string rpt = queryReport.GetXtraReportInfo(filename, ref errstring);

                //如果用注册码查询成功
                if (rpt == "")
                {
                    //机器码有过期的可能，需要重新注册一次
                    this.errorMessage.Append("报表服务出错:" + errstring);
                    b = false;
                }
                else
                {
                    rptformat = System.Convert.FromBase64String(rpt);

                }
            }
            catch (Exception err)
            {
                this.errorMessage.Append(err.Message);
                b = false;
            }
            return b;
        }
 
        /// <summary>
        /// 从报表服务中获取数据表
        /// </summary>
        /// <param name="report_code">报表注册名</param>
        /// <param name="data_set">报表的数据集定义</param>
        /// <param name="parm_value">报表数据查询参数</param>
        /// <param name="query">客户端查询语句</param>
        /// <param name="dt">数据集合对象</param>
        /// <returns></returns>
        public bool Retrieve(string report_code, string data_set, object[] parm_value, string query, ref DataTable dt)
        {
            bool b = true;

            ClearErrorMessage();

            if (CheckQuery() == false)
            {
                this.errorMessage.Append("查询服务不能使用!");
                return false;
            }

            if (this.reportRegisterCode == "")
            {
                this.errorMessage.Append("报表注册服务没有成功，查询不能继续！");
                return false;
            }

            // Parameters travel as two parallel string arrays, value text and CLR type name: 5
            // becomes "5" and "Int32", and DateTime values use the current culture's ToString. A
            // null element or a null parm_value throws here, outside the try.
            string[] strparmvalue = new string[parm_value.Length];
            string[] strparmtype = new string[parm_value.Length];

            for (int i=0;i<parm_value.Length ;i++)
            {
                strparmvalue[i] = parm_value[i].ToString();
                strparmtype[i] = parm_value[i].GetType().Name;
                 
            }
            //服务器没有取到参数序列化错误，因此在调用时转为string类型

            try
            {
                string errstring = " ";

                // Unlike the template calls, this one also passes the registration code and MAC
                // saved by Register.
                string data = queryReport.Retrieve(reportRegisterCode, nodeMac,report_code, data_set, query, strparmvalue, strparmtype, ref errstring);    //GZIP压缩过的base64编码串
            
                //如果用注册码查询成功
                if(data =="")
                {
                    //机器码有过期的可能，需要重新注册一次
                    this.errorMessage.Append("报表服务出错:" + errstring);
                    b = false;
                }
                else
                {
                    byte[] inbuf = System.Convert.FromBase64String(data);
                    data = this.GzipDeCompress(inbuf);//解压
                    // dt must be an existing table. ReadXml loads the decompressed XML into it,
                    // and AcceptChanges then marks the loaded rows unchanged so they do not count
                    // as pending inserts.
                    dt.ReadXml(new System.IO.StringReader(data.Trim()));
                    dt.AcceptChanges();

                }
            }
            catch(Exception err)
            {
                this.errorMessage.Append(err.Message);
                b = false;
            }

            return b;
        }

        /// <summary>
        /// 检测报表查询服务是否正常
        /// </summary>
        /// <returns></returns>
        private bool CheckQuery()
        {
            try
            {   
                //如果已经关闭(Closed没有定义的值就是代表没有打开的对象)，则生成一个新的客户端
                if (queryReport.State != System.ServiceModel.CommunicationState.Opened)
                {
                    // A proxy still in Created is simply opened. Any other non-open state, such as
                    // Closed or Faulted, gets a fresh proxy, because a WCF communication object
                    // cannot be reopened once closed or faulted.
                    if (queryReport.State != System.ServiceModel.CommunicationState.Created)
                    {
                        queryReport = new QueryReportClient(); 
                    }  
                    queryReport.Open();    
                }

                // The state is read again after Open, so only a proxy that is actually open counts
                // as usable.
                if (queryReport.State == System.ServiceModel.CommunicationState.Opened)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                this.errorMessage.Append(exp.Message);
                return false;
            }
        }

        protected void ClearErrorMessage()
        {
            // Remove(0, Length) empties the builder in place and keeps the same instance.
            this.errorMessage.Remove(0, this.errorMessage.Length);
        }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage.ToString();
            }
        }

        /// <summary>
        /// Reflects only the outcome of the last Register call; it is not updated when CheckQuery
        /// later replaces the proxy.
        /// </summary>
        public bool IsRegister
        {
            get
            {
                return isRegister;
            }
        }
         

     
        //解压程序
        protected string GzipDeCompress(byte[] bytInput)
        {
            // Decompression is handed to Gzip.GzipDeCompress, whose string result is the XML that
            // Retrieve loads.
            return Gzip.GzipDeCompress(bytInput);
        }
    }
}
