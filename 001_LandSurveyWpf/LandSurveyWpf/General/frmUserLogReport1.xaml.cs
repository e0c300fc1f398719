/*
 * Shows the application's user log for a date range, filtered by user, terminal and log reference,
 * either in the grid or as a report. On first load it fills cmbUser with an all-users entry tagged
 * "%" and one entry per staff member. The Generate button queries the service and, unless the
 * output option tag is "SS", builds the RptUserLogInf01 report from the same rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LandSurveyCal;
using LandSurveyUil;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;

namespace LandSurveyWpf.General
{
    public partial class frmUserLogReport1 : UserControl
    {
        bool FrmInitialized = false;
        List<UserLogInfo> UserLogInfo1 = new List<UserLogInfo>();
        uimLisGeneral uimGen1 = new uimLisGeneral();

        public frmUserLogReport1()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (FrmInitialized) return;
            FrmInitialized = true;
            // The default range runs from seven days ago up to today.
            dtpFrom.SelectedDate = DateTime.Today.AddDays(-7);
            dtpTo.SelectedDate = DateTime.Today;
            cmbUser.Items.Add(new ComboBoxItem() { Content = "সকল ব্যবহারকারী", Tag = "%" });
            WpfProcessClass.GetCompanyStaffList();
            if (WpfProcessClass.StaffList != null)
                foreach (ResInfCodeBook staff1 in WpfProcessClass.StaffList.OrderBy(x => x.rescode))
                    cmbUser.Items.Add(new ComboBoxItem()
                    {
                        Content = AppCustomFunctions.UnicodeNumEng2Ban(staff1.rescode.Substring(6)) + " - " + staff1.resdesc.Trim(),
                        Tag = staff1.rescode
                    });
            cmbUser.SelectedIndex = 0;
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            // A cleared date picker falls back to today, and an empty terminal or log reference
            // becomes "%".
            DateTime date1 = dtpFrom.SelectedDate ?? DateTime.Today;
            DateTime date2 = dtpTo.SelectedDate ?? DateTime.Today;
            string userid1 = ((ComboBoxItem)cmbUser.SelectedItem).Tag.ToString();
            string trmid1 = txtTerminal.Text.Trim().Length == 0 ? "%" : txtTerminal.Text.Trim();
            string logref1 = txtLogRef.Text.Trim().Length == 0 ? "%" : txtLogRef.Text.Trim();

            dgvLogInfo.ItemsSource = null;
            // Dates are sent as "dd-MMM-yyyy", whose month abbreviation comes from the current
            // culture.
            ProcessAccessParams pap1 = uimGen1.SetParamUserLogInfo(WpfProcessClass.CompInfList[0].comcod, userid1,
                date1.ToString("dd-MMM-yyyy"), date2.ToString("dd-MMM-yyyy"), trmid1, logref1, "%", "%");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            UserLogInfo1 = AppCustomFunctions.DataTableToList<UserLogInfo>(ds1.Tables[0]);

            string option1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // "SS" shows the rows in the grid without building a report.
            if (option1 == "SS")
            {
                dgvLogInfo.ItemsSource = UserLogInfo1;
                return;
            }
            List<ReportGeneralInfo> ReportInfo1 = WpfProcessClass.GetRptGenInfo(DateTime.Now, "");
            ReportInfo1[0].RptParVal1 = "অ্যাপ্লিকেশন লগ পতিবেদন : " + AppCustomFunctions.UnicodeNumEng2Ban(date1.ToString("dd-MM-yyyy"))
                + " হতে " + AppCustomFunctions.UnicodeNumEng2Ban(date2.ToString("dd-MM-yyyy")) + " পর্যন্ত, ব্যবহারকারী : " + ((ComboBoxItem)cmbUser.SelectedItem).Content.ToString();
            ReportInfo1[0].RptParVal2 = "";
            Microsoft.Reporting.WinForms.LocalReport report = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport("LandInfo.RptUserLogInf01", UserLogInfo1, null, ReportInfo1);
            // PDF, PDF2, WORD and EXCEL pass through unchanged, NP becomes "Normal", and any other
            // tag becomes "PrintLayout".
            string option01 = (option1 == "PDF" || option1 == "PDF2" || option1 == "WORD" || option1 == "EXCEL") ? option1 : (option1 == "NP") ? "Normal" : "PrintLayout";
            WpfProcessClass.ViewReportInWindow(report, ReportInfo1[0].RptParVal1, "Unknown_Normal_Dialog", option01, "", true, false);
        }
    }
}
