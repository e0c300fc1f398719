/*
 * Rendering happens once in PrintReport, which stores the result in fields that the PrintPage
 * handler then reads: a decoded multi-frame image, or, when the renderer's MIME type is not an
 * image, the UTF-8 text split into lines. PrintDocument calls PrintPage once per sheet. Each call
 * draws one frame, or as many lines as fit, and moves the shared page or line index on.
 * PrintReport calls Dispose first, so every print starts with no image and both indices at zero.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows;
using Microsoft.Reporting.WinForms;

namespace LandSurveyWpf
{
    /// <summary>
    /// Prints a LocalReport without preview on the named printer (the default printer when none is named):
    /// the report is rendered as page images (multi-page TIFF) and each page is printed; a renderer that
    /// returns text is printed as text lines.
    /// </summary>
    public class RdlcDirectPrint : IDisposable
    {
        /// <summary>
        /// PrintPage uses this field to pick its path: it is null when the renderer returned text.
        /// </summary>
        private Image pages1;
        private int pageCount1, pageIndex1;
        private string[] lines1;
        private int lineIndex1;

        public void PrintReport(LocalReport report, string pageSize = "A4", string printer = "")
        {
            // This releases the image from an earlier print, because the same fields are reused
            // for every call.
            Dispose();
            // Only the exact string "A4" gives 8.27 x 11.69 in. Any other pageSize, for example
            // "Letter" or "a4", renders at 8.5 x 11 in.
            string width1 = pageSize == "A4" ? "8.27in" : "8.5in", height1 = pageSize == "A4" ? "11.69in" : "11in";
            string deviceInfo = "<DeviceInfo><OutputFormat>TIFF</OutputFormat><PageWidth>" + width1 + "</PageWidth><PageHeight>" + height1
                + "</PageHeight><MarginTop>0.25in</MarginTop><MarginLeft>0.25in</MarginLeft><MarginRight>0.25in</MarginRight><MarginBottom>0.25in</MarginBottom></DeviceInfo>";
            byte[] bytes1 = report.Render("Image", deviceInfo, out string mimeType, out string encoding, out string extension, out string[] streams, out Warning[] warnings);
            if (mimeType.StartsWith("image/"))
            {
                // The MemoryStream stays open because GDI+ needs the stream for as long as the
                // image is used, including when PrintPage selects frames later.
                pages1 = Image.FromStream(new MemoryStream(bytes1));
                pageCount1 = pages1.GetFrameCount(FrameDimension.Page);
            }
            else
                lines1 = Encoding.UTF8.GetString(bytes1).Replace("\r", "").Split('\n');
            // Both indices restart at 0 because PrintPage moves them on from one call to the next.
            pageIndex1 = 0;
            lineIndex1 = 0;

            using (PrintDocument doc1 = new PrintDocument())
            {
                doc1.DocumentName = report.DisplayName;
                if (printer.Length > 0)
                    doc1.PrinterSettings.PrinterName = printer;
                // IsValid is false when the named printer does not exist. The user is told, and
                // nothing is printed.
                if (!doc1.PrinterSettings.IsValid)
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show("প্রিন্টার পাওয়া যায় নাই: " + printer, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
                    return;
                }
                // This takes the first paper whose name equals pageSize, or, for A4, the first of
                // kind A4. If nothing matches, the printer's default paper is kept.
                foreach (PaperSize size1 in doc1.PrinterSettings.PaperSizes)
                    if (size1.PaperName == pageSize || (pageSize == "A4" && size1.Kind == PaperKind.A4))
                    {
                        doc1.DefaultPageSettings.PaperSize = size1;
                        break;
                    }
                // Print blocks until PrintPage reports no more pages, so the using block disposes
                // the document only after the last sheet.
                doc1.PrintPage += PrintPage;
                doc1.Print();
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            if (pages1 != null)
            {
                pages1.SelectActiveFrame(FrameDimension.Page, pageIndex1);
                // The frame is stretched over the whole page. The 0.25 in margins therefore come
                // from the render itself, not from the printer's margins.
                e.Graphics.DrawImage(pages1, e.PageBounds);
                pageIndex1++;
                e.HasMorePages = pageIndex1 < pageCount1;
                return;
            }
            using (Font font1 = new Font(FontFamily.GenericMonospace, 9f))
            {
                float y1 = e.MarginBounds.Top, lineHeight1 = font1.GetHeight(e.Graphics);
                // A line is drawn only if all of it fits above the bottom margin. For example,
                // with a line height of 14 and margins at 100 and 1000, y runs 100, 114, and so on
                // up to 982, which gives 64 lines per sheet.
                while (lineIndex1 < lines1.Length && y1 + lineHeight1 <= e.MarginBounds.Bottom)
                {
                    e.Graphics.DrawString(lines1[lineIndex1++], font1, Brushes.Black, e.MarginBounds.Left, y1);
                    y1 += lineHeight1;
                }
            }
            e.HasMorePages = lineIndex1 < lines1.Length;
        }

        public void Dispose()
        {
            pages1?.Dispose();
            pages1 = null;
            lines1 = null;
        }
    }
}
