namespace ObviNix.Common.Base {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class QueryReportClient : System.ServiceModel.ClientBase<IQueryReport>, IQueryReport {
        
        public QueryReportClient() {
        }
        
        public QueryReportClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public QueryReportClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QueryReportClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QueryReportClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetRegisterCode(string mac, ref string error) {
            return base.Channel.GetRegisterCode(mac, ref error);
        }
        
        public string GetReportInfo(string filename, ref string[] parmname, ref string[] dsname, ref string[] dsquery, ref string[] codemodule, ref string error) {
            return base.Channel.GetReportInfo(filename, ref parmname, ref dsname, ref dsquery, ref codemodule, ref error);
        }
        
        public string GetXtraReportInfo(string filename, ref string error) {
            return base.Channel.GetXtraReportInfo(filename, ref error);
        }
        
        public string Retrieve(string rcode, string mac, string report_code, string dataset, string query, string[] parm_value, string[] parm_type, ref string error) {
            return base.Channel.Retrieve(rcode, mac, report_code, dataset, query, parm_value, parm_type, ref error);
        }
    }
}
