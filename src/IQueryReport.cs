using System.Xml.Serialization;
using System;
using System.ServiceModel;

namespace ObviNix.Common.Base
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://www.reportvendor.example/reportservice", ConfigurationName = "ObviNix.Common.Base.IQueryReport")]
    public interface IQueryReport
    {

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.reportvendor.example/reportservice/IQueryReport/GetRegisterCode", ReplyAction = "http://www.reportvendor.example/reportservice/IQueryReport/GetRegisterCodeResponse")]
        string GetRegisterCode(string mac, ref string error);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://www.reportvendor.example/reportservice/IQueryReport/GetReportInfo", ReplyAction = "http://www.reportvendor.example/reportservice/IQueryReport/GetReportInfoResponse")]
        string GetReportInfo(string filename, ref string[] parmname, ref string[] dsname, ref string[] dsquery, ref string[] codemodule, ref string error);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.reportvendor.example/reportservice/IQueryReport/GetXtraReportInfo", ReplyAction = "http://www.reportvendor.example/reportservice/IQueryReport/GetXtraReportInfoResponse")]
        string GetXtraReportInfo(string filename, ref string error);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.reportvendor.example/reportservice/IQueryReport/Retrieve", ReplyAction = "http://www.reportvendor.example/reportservice/IQueryReport/RetrieveResponse")]
        string Retrieve(string rcode, string mac, string report_code, string dataset, string query, string[] parm_value, string[] parm_type, ref string error);
    }
}
