/*
 * A WCF service contract: callers invoke these operations remotely to run a data-access request
 * and get back a DataSet or a serialized string. GetData and GetDataUsingDataContract are simple
 * echo operations, and CompositeType is the data contract the second one takes and returns.
 */
using System.Data;
using System.Runtime.Serialization;
using System.ServiceModel;
using static LandSurveyCal.AppCustomClasses;

namespace LandSurveyService
{
    [ServiceContract]
    public interface ILandSurveyService
    {
        [OperationContract]
        string GetData(int value);

        [OperationContract]
        DataSet GetDataSetResult(ProcessAccessParams pap1, string comcod1);

        /// <summary>
        /// Takes each field of ProcessAccessParams as a separate argument; the implementation
        /// rebuilds the object from them in this same order.
        /// </summary>
        [OperationContract]
        DataSet GetDataSetResultWeb(string _comCod, string _ProcName, string _ProcID, DataSet _parmXml01, DataSet _parmXml02, byte[] _parmBin01, string _parm01, string _parm02, string _parm03, string _parm04, string _parm05, string _parm06, string _parm07, string _parm08, string _parm09, string _parm10, string _parm11, string _parm12, string _parm13, string _parm14, string _parm15, string _parm16, string _parm17, string _parm18, string _parm19, string _parm20, string comcod1);

        [OperationContract]
        string GetXmlStrResult(string XmlPap1, string comcod1);

        [OperationContract]
        string GetJsonStrResult(string JsonPap1, string parmXml01DsName, string parmXml02DsName, string comcod1);

        [OperationContract]
        DataSet GetDataSetNonQuerySQL(ProcessAccessParams pap1, string comcod1);

        [OperationContract]
        CompositeType GetDataUsingDataContract(CompositeType composite);
    }

    /// <summary>
    /// Only members marked DataMember are serialized; a property added without the attribute would
    /// not travel between client and service.
    /// </summary>
    [DataContract]
    public class CompositeType
    {
        [DataMember]
        public bool BoolValue { get; set; }

        [DataMember]
        public string StringValue { get; set; }
    }
}
