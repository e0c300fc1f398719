// Stand-in for AxAcroPDFLib (Adobe Reader's ActiveX control): a plain WinForms control with `src`.
// Adobe Reader is not rebuilt; the control shows the path of the file it was given.
using System.Drawing;
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : Control
    {
        private string source = "";

        public AxAcroPDF()
        {
            BackColor = SystemColors.AppWorkspace;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public string src
        {
            get { return source; }
            // This stub only repaints the path as text. Adobe's control loads and shows the PDF.
            set { source = value ?? ""; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, source, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
