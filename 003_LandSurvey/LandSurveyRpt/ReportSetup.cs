using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LandSurveyCal;
using Microsoft.Reporting.WinForms;

namespace LandSurveyRpt
{
    // Builds a LocalReport from the embedded definition "LandSurveyRpt.<reportname1>.rdlc": each data list becomes
    // the data source named after its row class (a List<object> holds several lists), and the fields of the
    // first ReportGeneralInfo become the report parameters of the same names that the definition declares.
    internal static class ReportSetup
    {
        internal static LocalReport GetLocalReport(string reportname1, object param1, object param2, object param3)
        {
            var report = new LocalReport { DisplayName = reportname1, ReportEmbeddedResource = "LandSurveyRpt." + reportname1 + ".rdlc" };
            AddData(report, param1);
            AddData(report, param2);
            if (param3 is List<AppReportClasses.ReportGeneralInfo> info && info.Count > 0)
                report.SetParameters(report.GetParameters()
                    .Select(p => new ReportParameter(p.Name, typeof(AppReportClasses.ReportGeneralInfo).GetProperty(p.Name)?.GetValue(info[0], null) as string ?? ""))
                    .ToList());
            return report;
        }

        private static void AddData(LocalReport report, object data)
        {
            if (data is List<object> lists)
                foreach (object list in lists) AddData(report, list);
            else if (data != null)
                report.DataSources.Add(new ReportDataSource(data.GetType().GetGenericArguments()[0].Name, (IEnumerable)data));
        }
    }
}

namespace LandSurveyRpt.LandInfo
{
    public static class LandInfoReportSetup
    {
        public static LocalReport GetLocalReport(string reportname1, object param1 = null, object param2 = null, object param3 = null)
        {
            return ReportSetup.GetLocalReport(reportname1, param1, param2, param3);
        }
    }
}

namespace LandSurveyRpt.General
{
    public static class GeneralReportSetup
    {
        public static LocalReport GetLocalReport(string reportname1, object param1 = null, object param2 = null, object param3 = null)
        {
            return ReportSetup.GetLocalReport(reportname1, param1, param2, param3);
        }
    }
}
