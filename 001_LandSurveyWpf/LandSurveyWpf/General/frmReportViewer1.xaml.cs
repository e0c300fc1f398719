using System.Linq;
using System.Windows;
using Microsoft.Reporting.WinForms;

namespace LandSurveyWpf.General
{
    /// <summary>
    /// Report preview: a LocalReport in the report viewer in the given display mode ("Normal" or "PrintLayout"),
    /// or a PDF file ("PDF", file name) in the PDF viewer.
    /// </summary>
    public partial class frmReportViewer1 : Window
    {
        public frmReportViewer1(LocalReport rpt1, string RptDisplayMode = "PrintLayout")
        {
            InitializeComponent();
            ReportViewer viewer1 = new ReportViewer();
            // the definition is embedded in LandSurveyRpt, where the report was set up
            viewer1.LocalReport.LoadReportDefinition(typeof(LandSurveyRpt.Rdlc2FilePrint).Assembly.GetManifestResourceStream(rpt1.ReportEmbeddedResource));
            viewer1.LocalReport.DisplayName = rpt1.DisplayName;
            foreach (ReportDataSource ds1 in rpt1.DataSources)
                viewer1.LocalReport.DataSources.Add(ds1);
            // Only the first value of each parameter is copied, so any extra values of a
            // multi-valued parameter are dropped.
            viewer1.LocalReport.SetParameters(rpt1.GetParameters().Select(p => new ReportParameter(p.Name, p.Values.FirstOrDefault())).ToList());
            // Any mode other than "Normal", including null or misspelt values, falls back to
            // PrintLayout.
            viewer1.SetDisplayMode(RptDisplayMode == "Normal" ? DisplayMode.Normal : DisplayMode.PrintLayout);
            viewer1.ZoomMode = ZoomMode.PageWidth;
            wfhReport1.Child = viewer1;
            viewer1.RefreshReport();
        }

        public frmReportViewer1(string ViewType, string PdfFileName1)
        {
            InitializeComponent();
            UserControls.PDFViewerControl1 pdfViewer1 = new UserControls.PDFViewerControl1();
            // The PDF viewer loads the file from this path.
            pdfViewer1.axAcroPDF1.src = PdfFileName1;
            wfhReport1.Child = pdfViewer1;
        }
    }
}
