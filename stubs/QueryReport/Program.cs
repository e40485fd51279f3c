// Stand-in for the report web service, which can't be had here: hosts the library's own
// IQueryReport contract with BasicHttpBinding at the Address in its config (127.0.0.1). It issues
// register codes, reads report files from reports/ beside it, and runs their dataset queries on the
// database (the library's SystemInfo.DbData, here the Oracle stand-in). Stop it by its PID.
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ObviNix.Common.Base;
using ObviNix.Common.DBBase;

namespace QueryReport
{
    public class QueryReportService : IQueryReport
    {
        private static readonly ConcurrentDictionary<string, string> registerCodes = new ConcurrentDictionary<string, string>();
        private static readonly object database = new object();

        public string GetRegisterCode(string mac, ref string error)
        {
            if (string.IsNullOrEmpty(mac))
            {
                error = "MAC is empty";
                return "";
            }
            return registerCodes[mac] = Guid.NewGuid().ToString("N");
        }

        public string GetReportInfo(string filename, ref string[] parmname, ref string[] dsname, ref string[] dsquery, ref string[] codemodule, ref string error)
        {
            XDocument report = Load(filename, ref error);
            if (report == null)
                return "";
            parmname = report.Root.Elements("parameter").Select(e => (string)e.Attribute("name")).ToArray();
            dsname = report.Root.Elements("dataset").Select(e => (string)e.Attribute("name")).ToArray();
            dsquery = report.Root.Elements("dataset").Select(e => (string)e.Attribute("query")).ToArray();
            codemodule = report.Root.Elements("code").Select(e => e.Value).ToArray();
            return Convert.ToBase64String(File.ReadAllBytes(ReportFile(filename)));
        }

        public string GetXtraReportInfo(string filename, ref string error)
        {
            if (Load(filename, ref error) == null)
                return "";
            return Convert.ToBase64String(File.ReadAllBytes(ReportFile(filename)));
        }

        public string Retrieve(string rcode, string mac, string report_code, string dataset, string query, string[] parm_value, string[] parm_type, ref string error)
        {
            string issued;
            if (mac == null || !registerCodes.TryGetValue(mac, out issued) || issued != rcode)
            {
                error = "register code not issued for " + mac;
                return "";
            }
            XDocument report = Load(report_code, ref error);
            if (report == null)
                return "";
            if (string.IsNullOrEmpty(query))
                query = report.Root.Elements("dataset").Where(e => (string)e.Attribute("name") == dataset)
                    .Select(e => (string)e.Attribute("query")).FirstOrDefault();
            if (string.IsNullOrEmpty(query))
            {
                error = "no dataset " + dataset + " in " + report_code;
                return "";
            }

            string[] names = report.Root.Elements("parameter").Select(e => (string)e.Attribute("name")).ToArray();
            DataParamCol param = new DataParamCol();
            for (int i = 0; i < names.Length && i < parm_value.Length; i++)
                param.Add(names[i], Convert.ChangeType(parm_value[i], Type.GetType("System." + parm_type[i])));
            DataTable table = new DataTable(dataset);
            lock (database)
            {
                if (!SystemInfo.DbData.Retrieve(query, param, ref table))
                {
                    error = SystemInfo.DbData.ErrorMessage;
                    return "";
                }
            }
            StringWriter xml = new StringWriter();
            table.WriteXml(xml, XmlWriteMode.WriteSchema);
            return Gzip.GzipCompress(Encoding.Unicode.GetBytes(xml.ToString()));
        }

        private static string ReportFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reports", name + ".xml");
        }

        private static XDocument Load(string name, ref string error)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(ReportFile(name)))
            {
                error = "no report " + name;
                return null;
            }
            return XDocument.Load(ReportFile(name));
        }
    }

    internal static class Program
    {
        private static void Main()
        {
            SystemInfo.SetDBBase(BaseDataHelper.GetDataBaseName());
            ServiceHost host = new ServiceHost(typeof(QueryReportService), new Uri(ConfigurationManager.AppSettings["Address"]));
            host.AddServiceEndpoint(typeof(IQueryReport), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine("QueryReport stand-in listening at " + ConfigurationManager.AppSettings["Address"]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
