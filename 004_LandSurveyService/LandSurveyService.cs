/*
 * Implements the contract by handing each data request to a new ProcessAccess built from the
 * connection string stored under the configuration entry LandSurveyDb. The service adds no logic
 * of its own, so results and exceptions come straight from ProcessAccess.
 */
using System.Configuration;
using System.Data;
using LandSurveyDal;
using static LandSurveyCal.AppCustomClasses;

namespace LandSurveyService
{
    public class LandSurveyService : ILandSurveyService
    {
        /// <summary>
        /// Read once, when the type is first used; if the LandSurveyDb entry is missing, the
        /// indexer gives null, the property access throws inside the type initializer, and every
        /// later use of the class fails with TypeInitializationException.
        /// </summary>
        private static readonly string ConnStr = ConfigurationManager.ConnectionStrings["LandSurveyDb"].ConnectionString;

        public string GetData(int value)
        {
            return string.Format("You entered: {0}", value);
        }

        public DataSet GetDataSetResult(ProcessAccessParams pap1, string comcod1)
        {
            // A fresh ProcessAccess for each call, so calls share nothing but the connection
            // string.
            return new ProcessAccess(ConnStr).GetDataSetResult(pap1);
        }

        public DataSet GetDataSetResultWeb(string _comCod, string _ProcName, string _ProcID, DataSet _parmXml01, DataSet _parmXml02, byte[] _parmBin01, string _parm01, string _parm02, string _parm03, string _parm04, string _parm05, string _parm06, string _parm07, string _parm08, string _parm09, string _parm10, string _parm11, string _parm12, string _parm13, string _parm14, string _parm15, string _parm16, string _parm17, string _parm18, string _parm19, string _parm20, string comcod1)
        {
            // The arguments are passed in the contract's own order; swapping two string parameters
            // would compile and silently put values into the wrong slots.
            ProcessAccessParams pap1 = new ProcessAccessParams(_comCod, _ProcName, _ProcID, _parmXml01, _parmXml02, _parmBin01,
                _parm01, _parm02, _parm03, _parm04, _parm05, _parm06, _parm07, _parm08, _parm09, _parm10,
                _parm11, _parm12, _parm13, _parm14, _parm15, _parm16, _parm17, _parm18, _parm19, _parm20);
            return new ProcessAccess(ConnStr).GetDataSetResult(pap1);
        }

        public string GetXmlStrResult(string XmlPap1, string comcod1)
        {
            return new ProcessAccess(ConnStr).GetXmlStrResult(XmlPap1);
        }

        public string GetJsonStrResult(string JsonPap1, string parmXml01DsName, string parmXml02DsName, string comcod1)
        {
            // The two dataset names are passed on unchanged with the JSON request.
            return new ProcessAccess(ConnStr).GetJsonStrResult(JsonPap1, parmXml01DsName, parmXml02DsName);
        }

        public DataSet GetDataSetNonQuerySQL(ProcessAccessParams pap1, string comcod1)
        {
            return new ProcessAccess(ConnStr).GetDataSetNonQuerySQL(pap1);
        }

        public CompositeType GetDataUsingDataContract(CompositeType composite)
        {
            // Sends the received object straight back unchanged.
            return composite;
        }
    }
}
