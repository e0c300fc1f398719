namespace LandSurveyWpf.LandSurveyService1 {
    using System.Data;
    using System.Threading.Tasks;
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using static LandSurveyCal.AppCustomClasses;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="LandSurveyService1.ILandSurveyService")]
    public interface ILandSurveyService {
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetData", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataResponse")]
        string GetData(int value);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetData", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataResponse")]
        System.Threading.Tasks.Task<string> GetDataAsync(int value);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataSetResult", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataSetResultResponse")]
        System.Data.DataSet GetDataSetResult(ProcessAccessParams pap1, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataSetResult", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataSetResultResponse")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetDataSetResultAsync(ProcessAccessParams pap1, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataSetResultWeb", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataSetResultWebResponse")]
        System.Data.DataSet GetDataSetResultWeb(string _comCod, string _ProcName, string _ProcID, System.Data.DataSet _parmXml01, System.Data.DataSet _parmXml02, byte[] _parmBin01, string _parm01, string _parm02, string _parm03, string _parm04, string _parm05, string _parm06, string _parm07, string _parm08, string _parm09, string _parm10, string _parm11, string _parm12, string _parm13, string _parm14, string _parm15, string _parm16, string _parm17, string _parm18, string _parm19, string _parm20, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataSetResultWeb", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataSetResultWebResponse")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetDataSetResultWebAsync(string _comCod, string _ProcName, string _ProcID, System.Data.DataSet _parmXml01, System.Data.DataSet _parmXml02, byte[] _parmBin01, string _parm01, string _parm02, string _parm03, string _parm04, string _parm05, string _parm06, string _parm07, string _parm08, string _parm09, string _parm10, string _parm11, string _parm12, string _parm13, string _parm14, string _parm15, string _parm16, string _parm17, string _parm18, string _parm19, string _parm20, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetXmlStrResult", ReplyAction="http://tempuri.org/ILandSurveyService/GetXmlStrResultResponse")]
        string GetXmlStrResult(string XmlPap1, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetXmlStrResult", ReplyAction="http://tempuri.org/ILandSurveyService/GetXmlStrResultResponse")]
        System.Threading.Tasks.Task<string> GetXmlStrResultAsync(string XmlPap1, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetJsonStrResult", ReplyAction="http://tempuri.org/ILandSurveyService/GetJsonStrResultResponse")]
        string GetJsonStrResult(string JsonPap1, string parmXml01DsName, string parmXml02DsName, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetJsonStrResult", ReplyAction="http://tempuri.org/ILandSurveyService/GetJsonStrResultResponse")]
        System.Threading.Tasks.Task<string> GetJsonStrResultAsync(string JsonPap1, string parmXml01DsName, string parmXml02DsName, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataSetNonQuerySQL", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataSetNonQuerySQLResponse")]
        System.Data.DataSet GetDataSetNonQuerySQL(ProcessAccessParams pap1, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataSetNonQuerySQL", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataSetNonQuerySQLResponse")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetDataSetNonQuerySQLAsync(ProcessAccessParams pap1, string comcod1);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataUsingDataContract", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataUsingDataContractResponse")]
        CompositeType GetDataUsingDataContract(CompositeType composite);
        
        [OperationContractAttribute(Action="http://tempuri.org/ILandSurveyService/GetDataUsingDataContract", ReplyAction="http://tempuri.org/ILandSurveyService/GetDataUsingDataContractResponse")]
        System.Threading.Tasks.Task<CompositeType> GetDataUsingDataContractAsync(CompositeType composite);
    }
}
