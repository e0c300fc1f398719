/*
 * Four public entry points differ only in the format name they pass to one private helper, so
 * every output goes through the same render, write and open sequence. Only PrintPdfFile hands the
 * written path back to its caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Reporting.WinForms;

namespace LandSurveyRpt
{
    // Renders a report to a file (RenderFileName1, or the report's name and the time, in the temp folder,
    // with the extension the renderer gives) and opens it with its application when OpenFile1 asks.
    public static class Rdlc2FilePrint
    {
        public static void PrintPDFView(LocalReport rpt1, string RenderFileName1 = "", bool OpenFile1 = true)
        {
            RenderToFile(rpt1, "PDF", RenderFileName1, OpenFile1);
        }

        public static string PrintPdfFile(LocalReport rpt1, string RenderFileName1 = "", bool OpenFile1 = true)
        {
            return RenderToFile(rpt1, "PDF", RenderFileName1, OpenFile1);
        }

        public static void PrintWordView(LocalReport rpt1, string RenderFileName1 = "", bool OpenFile1 = true)
        {
            RenderToFile(rpt1, "WORDOPENXML", RenderFileName1, OpenFile1);
        }

        public static void PrintExcelView(LocalReport rpt1, string RenderFileName1 = "", bool OpenFile1 = true)
        {
            RenderToFile(rpt1, "EXCELOPENXML", RenderFileName1, OpenFile1);
        }

        private static string RenderToFile(LocalReport rpt1, string format, string fileName, bool openFile)
        {
            // Of the renderer's outputs only the bytes and the file extension are kept; the
            // extension is appended after the name, so a caller-supplied name should carry none
            // ("Plan" becomes "Plan." plus the extension).
            byte[] bytes = rpt1.Render(format, null, out _, out _, out string extension, out _, out _);
            if (string.IsNullOrEmpty(fileName))
                fileName = rpt1.DisplayName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            string path = Path.Combine(Path.GetTempPath(), fileName + "." + extension);
            // WriteAllBytes replaces any existing file of that name in the temp folder.
            File.WriteAllBytes(path, bytes);
            if (openFile)
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            return path;
        }
    }
}
