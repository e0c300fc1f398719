/*
 * Renders the RDLC reports of LandSurveyRpt to PDF from a small sample and checks the text. Data
 * chooses, by report name, the one or two lists that report binds. GetLocalReport of the General
 * or LandInfo setup takes those lists, with Info as the general-info list. The rendered bytes must
 * contain the header values and every sample value. Other tests check that rendering without a
 * declared list or the general info throws, and that PrintPdfFile writes to the temp folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using LandSurveyRpt;
using LandSurveyRpt.General;
using LandSurveyRpt.LandInfo;
using Microsoft.Reporting.WinForms;
using Xunit;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;

namespace LandSurvey.Tests
{
    public class ReportTests
    {
        // RptParVal2..8 and the footer are left null, as most callers leave them.
        static List<ReportGeneralInfo> Info() => new() { new() { RptCompName = "ভূমি অফিস", RptParVal1 = "মৌজা : গোপালপুর" } };

        /// <summary>
        /// The PDF bytes are decoded as UTF-8 so that the checks can search them with Contains for
        /// the rendered values.
        /// </summary>
        static string Render(LocalReport report) => Encoding.UTF8.GetString(report.Render("PDF", null, out _, out _, out _, out _, out _));

        /// <summary>
        /// The default arm serves the three RptEntPlotList01 variants. RptKhatDraft01 passes its
        /// three lists inside one list as param1, with param2 null.
        /// </summary>
        static (object, object) Data(string report) => report switch
        {
            "LandInfo.RptKhatList01" => (new List<RptKhatianList1> { new() { khtnum = "১০১", tkpltarea = 2.75m }, new() { khtnum = "১০২", ownname = "করিম" } }, null),
            "LandInfo.RptKhatian01" or "LandInfo.RptKhatian01f" =>
                (new List<RptKhatian1a> { new() { ownname = "করিম", kpltarea = 0.33m } }, new List<RptKhatian1b> { new() { mouzades = "গোপালপুর" } }),
            "LandInfo.RptKhatDraft01" => (new List<object> { new List<RptKhatDraftOwner1> { new() { ownname = "করিম", ownrgrp = 2 } },
                new List<RptKhatDraftPlot1> { new() { pltnum = "৫৫", khtshare = 0.5m } }, new List<RptKhatDraftMain1b> { new() { khtstatus = "খসড়া" } } }, null),
            "LandInfo.RptKhatVerify01" =>
                (new List<RptKhtVarify01a> { new() { shetnum = "সিট-৩", khtcount = 12 } }, new List<RptKhtVarify01b> { new() { group1 = "A-TPLT-MISMATCH" } }),
            "LandInfo.RptUserLogInf01" => (new List<UserLogInfo> { new() { logsl = 9001UL, logbyname = "করিম" } }, null),
            "LandInfo.RptSurveyInf01" => (new List<RptSurveyInfo01> { new() { rsname = "আর এস" } }, null),
            "General.RptLUseCodeBook1" => (new List<RptLandUseList1> { new() { luname = "নাল" } }, null),
            "General.RptResCodeBook1" => (new List<ResInfCodeBook> { new() { resdesc = "ইউনিয়ন", rowid = 42 } }, null),
            _ => (new List<RptEntPlotList1> { new() { pltnum = "৭৭", kpltarea = 1.5m } }, null),
        };

        [Theory]
        [InlineData("LandInfo.RptKhatList01", "১০১|2.75|১০২|করিম")]
        [InlineData("LandInfo.RptKhatian01", "করিম|0.33|গোপালপুর")]
        [InlineData("LandInfo.RptKhatian01f", "করিম|0.33|গোপালপুর")]
        [InlineData("LandInfo.RptKhatDraft01", "করিম|৫৫|0.5|খসড়া")]
        [InlineData("LandInfo.RptEntPlotList01", "৭৭|1.5")]
        [InlineData("LandInfo.RptEntPlotList01a", "৭৭|1.5")]
        [InlineData("LandInfo.RptEntPlotList01b", "৭৭|1.5")]
        [InlineData("LandInfo.RptKhatVerify01", "সিট-৩|12|A-TPLT-MISMATCH")]
        [InlineData("LandInfo.RptUserLogInf01", "9001|করিম")]
        [InlineData("LandInfo.RptSurveyInf01", "আর এস")]
        [InlineData("General.RptLUseCodeBook1", "নাল")]
        [InlineData("General.RptResCodeBook1", "ইউনিয়ন|42")]
        public void GetLocalReport_RendersTheGeneralInfoAndEveryRow(string report, string values)
        {
            var (param1, param2) = Data(report);
            // The General. prefix selects GeneralReportSetup; every other name goes to
            // LandInfoReportSetup.
            LocalReport localReport = report.StartsWith("General.")
                ? GeneralReportSetup.GetLocalReport(report, param1, param2, Info())
                : LandInfoReportSetup.GetLocalReport(reportname1: report, param1: param1, param2: param2, param3: Info());
            string text = Render(localReport);
            // The two Info values are prepended to the expected values, and every part split on |
            // must appear in the text.
            Assert.All(("ভূমি অফিস|মৌজা : গোপালপুর|" + values).Split('|'), v => Assert.Contains(v, text));
        }

        [Fact]
        public void GetLocalReport_WithoutADeclaredListOrTheGeneralInfo_Refuses()
        {
            var list1 = new List<RptKhtVarify01a> { new() };
            var noList2 = LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatVerify01", list1, null, Info());
            // With the second list null, the render throws, naming the RptKhtVarify01b data set.
            Assert.Contains("RptKhtVarify01b", Assert.Throws<LocalProcessingException>(() => Render(noList2)).Message);
            var noInfo = LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatVerify01", list1, new List<RptKhtVarify01b>());
            // Without the general-info list, the render throws, naming RptCompName.
            Assert.Contains("RptCompName", Assert.Throws<LocalProcessingException>(() => Render(noInfo)).Message);
        }

        [Fact]
        public void PrintPdfFile_WritesTheRenderedReportAndReturnsItsPath()
        {
            var report = LandInfoReportSetup.GetLocalReport("LandInfo.RptSurveyInf01", new List<RptSurveyInfo01> { new() { rsname = "আর এস" } }, null, Info());
            // PrintPdfFile is given an empty name and false, and returns the path it wrote.
            string path = Rdlc2FilePrint.PrintPdfFile(report, "", false);
            try
            {
                // GetTempPath ends with a separator, so one is appended to the file's directory
                // before comparing.
                Assert.Equal(Path.GetTempPath(), Path.GetDirectoryName(path) + Path.DirectorySeparatorChar);
                Assert.Contains("আর এস", File.ReadAllText(path));
            }
            finally { File.Delete(path); }
        }
    }
}
