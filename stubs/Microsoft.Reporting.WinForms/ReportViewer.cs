// Stand-in for the WinForms Microsoft.Reporting.WinForms.ReportViewer control (net48 only): it shows its
// LocalReport as the stand-in renders it (plain text), or the message with which the report refuses.
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode { Normal, PrintLayout }

    public enum ZoomMode { Percent, PageWidth, FullPage }

    public class ReportViewer : UserControl
    {
        private readonly TextBox page = new TextBox
        {
            Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill
        };

        public ReportViewer() { Controls.Add(page); }

        public LocalReport LocalReport { get; } = new LocalReport();
        public DisplayMode DisplayMode { get; private set; } = DisplayMode.Normal;
        public ZoomMode ZoomMode { get; set; } = ZoomMode.Percent;
        public int ZoomPercent { get; set; } = 100;

        /// <summary>
        /// Only stores the mode; the real control switches to a paged print preview, while here the
        /// same text shows in both modes.
        /// </summary>
        public void SetDisplayMode(DisplayMode mode) { DisplayMode = mode; }

        public void RefreshReport()
        {
            page.Font = new Font(FontFamily.GenericMonospace, ZoomMode == ZoomMode.Percent ? 9f * ZoomPercent / 100 : 9f);
            try
            {
                page.Text = Encoding.UTF8.GetString(LocalReport.Render("PDF", null, out _, out _, out _, out _, out _));
            }
            catch (LocalProcessingException e)
            {
                page.Text = e.Message;
            }
        }
    }
}
