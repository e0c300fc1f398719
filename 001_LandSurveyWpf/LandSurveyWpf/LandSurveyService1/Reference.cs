namespace LandSurveyWpf.LandSurveyService1 {
    using System.Data;
    using System.Threading.Tasks;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using static LandSurveyCal.AppCustomClasses;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="CompositeType", Namespace="http://schemas.datacontract.org/2004/07/LandSurveyService")]
    public partial class CompositeType {
        
        [DataMemberAttribute()]
        public bool BoolValue { get; set; }
        
        [DataMemberAttribute()]
        public string StringValue { get; set; }
    }
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ILandSurveyServiceChannel : ILandSurveyService, IClientChannel {
    }
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class LandSurveyServiceClient : ClientBase<ILandSurveyService>, ILandSurveyService {
        
        public LandSurveyServiceClient() {
        }
        
#if NETFRAMEWORK
        public LandSurveyServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LandSurveyServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LandSurveyServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
#endif
        
        public LandSurveyServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetData(int value) {
            return base.Channel.GetData(value);
        }
        
        public Task<string> GetDataAsync(int value) {
            return base.Channel.GetDataAsync(value);
        }
        
        public DataSet GetDataSetResult(ProcessAccessParams pap1, string comcod1) {
            return base.Channel.GetDataSetResult(pap1, comcod1);
        }
        
        public Task<DataSet> GetDataSetResultAsync(ProcessAccessParams pap1, string comcod1) {
            return base.Channel.GetDataSetResultAsync(pap1, comcod1);
        }
        
        public DataSet GetDataSetResultWeb(string _comCod, string _ProcName, string _ProcID, DataSet _parmXml01, DataSet _parmXml02, byte[] _parmBin01, string _parm01, string _parm02, string _parm03, string _parm04, string _parm05, string _parm06, string _parm07, string _parm08, string _parm09, string _parm10, string _parm11, string _parm12, string _parm13, string _parm14, string _parm15, string _parm16, string _parm17, string _parm18, string _parm19, string _parm20, string comcod1) {
            return base.Channel.GetDataSetResultWeb(_comCod, _ProcName, _ProcID, _parmXml01, _parmXml02, _parmBin01, _parm01, _parm02, _parm03, _parm04, _parm05, _parm06, _parm07, _parm08, _parm09, _parm10, _parm11, _parm12, _parm13, _parm14, _parm15, _parm16, _parm17, _parm18, _parm19, _parm20, comcod1);
        }
        
        public Task<DataSet> GetDataSetResultWebAsync(string _comCod, string _ProcName, string _ProcID, DataSet _parmXml01, DataSet _parmXml02, byte[] _parmBin01, string _parm01, string _parm02, string _parm03, string _parm04, string _parm05, string _parm06, string _parm07, string _parm08, string _parm09, string _parm10, string _parm11, string _parm12, string _parm13, string _parm14, string _parm15, string _parm16, string _parm17, string _parm18, string _parm19, string _parm20, string comcod1) {
            return base.Channel.GetDataSetResultWebAsync(_comCod, _ProcName, _ProcID, _parmXml01, _parmXml02, _parmBin01, _parm01, _parm02, _parm03, _parm04, _parm05, _parm06, _parm07, _parm08, _parm09, _parm10, _parm11, _parm12, _parm13, _parm14, _parm15, _parm16, _parm17, _parm18, _parm19, _parm20, comcod1);
        }
        
        public string GetXmlStrResult(string XmlPap1, string comcod1) {
            return base.Channel.GetXmlStrResult(XmlPap1, comcod1);
        }
        
        public Task<string> GetXmlStrResultAsync(string XmlPap1, string comcod1) {
            return base.Channel.GetXmlStrResultAsync(XmlPap1, comcod1);
        }
        
        public string GetJsonStrResult(string JsonPap1, string parmXml01DsName, string parmXml02DsName, string comcod1) {
            return base.Channel.GetJsonStrResult(JsonPap1, parmXml01DsName, parmXml02DsName, comcod1);
        }
        
        public Task<string> GetJsonStrResultAsync(string JsonPap1, string parmXml01DsName, string parmXml02DsName, string comcod1) {
            return base.Channel.GetJsonStrResultAsync(JsonPap1, parmXml01DsName, parmXml02DsName, comcod1);
        }
        
        public DataSet GetDataSetNonQuerySQL(ProcessAccessParams pap1, string comcod1) {
            return base.Channel.GetDataSetNonQuerySQL(pap1, comcod1);
        }
        
        public Task<DataSet> GetDataSetNonQuerySQLAsync(ProcessAccessParams pap1, string comcod1) {
            return base.Channel.GetDataSetNonQuerySQLAsync(pap1, comcod1);
        }
        
        public CompositeType GetDataUsingDataContract(CompositeType composite) {
            return base.Channel.GetDataUsingDataContract(composite);
        }
        
        public Task<CompositeType> GetDataUsingDataContractAsync(CompositeType composite) {
            return base.Channel.GetDataUsingDataContractAsync(composite);
        }
    }
}
