using System.Windows.Forms;

namespace LandSurveyWpf.UserControls
{
    /// <summary>WinForms control holding Adobe Reader's control (axAcroPDF1); its src is the PDF file shown.</summary>
    public class PDFViewerControl1 : UserControl
    {
        public AxAcroPDFLib.AxAcroPDF axAcroPDF1;

        public PDFViewerControl1()
        {
            // Fills the host control, so the PDF resizes with it.
            axAcroPDF1 = new AxAcroPDFLib.AxAcroPDF() { Name = "axAcroPDF1", Dock = DockStyle.Fill };
            Controls.Add(axAcroPDF1);
        }
    }
}
