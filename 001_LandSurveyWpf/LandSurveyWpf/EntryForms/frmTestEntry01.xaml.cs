/*
 * Lets the user drill down from a survey to its thanas, then to the mouzas of a thana, then to the
 * map sheets of a mouza. Each level is fetched through WpfProcessClass.GetLmsDataSet with
 * parameters built by uimLinf1. The survey grid is filled once on first load, choosing a survey
 * fills cmbThana, choosing a thana fills cmbMouza, and the button fills the sheet grid. Every
 * upstream change first empties the levels below it, so no sheet list outlives the survey or thana
 * it came from. The report button prints the whole survey list, not the current selection.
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
using static LandSurveyUil.uimLisGeneral;
using static LandSurveyUil.uimLisLandInfo;

namespace LandSurveyWpf.EntryForms
{
    public partial class frmTestEntry01 : UserControl
    {
        /// <summary>
        /// Set on the first Loaded event, because WPF raises Loaded again each time the control
        /// re-enters the visual tree and the survey list would otherwise be fetched again.
        /// </summary>
        bool FrmInitialized = false;
        List<RptSurveyInfo01> SurveyList1 = new List<RptSurveyInfo01>();
        List<MapSheetInfoList> MapSheetInfoList1 = new List<MapSheetInfoList>();
        uimLisLandInfo uimLinf1 = new uimLisLandInfo();

        public frmTestEntry01()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (FrmInitialized) return;
            FrmInitialized = true;
            GetSurveyInformation();
        }

        private void GetSurveyInformation()
        {
            dgvSurvey.ItemsSource = null;
            ProcessAccessParams pap1 = uimLinf1.SetParamForSurveyPrimaryInfo(WpfProcessClass.AppComCode, "%");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            // A null DataSet leaves the grid empty and keeps the previous contents of SurveyList1.
            if (ds1 == null) return;
            SurveyList1.Clear();
            // Serial numbers start at 1 and follow row order, so the third row gets
            // UnicodeNumEng2Ban("3") followed by "."; rsnum keeps the raw value for later queries,
            // while rsnumb holds the converted form.
            int i = 1;
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                SurveyList1.Add(new RptSurveyInfo01()
                {
                    slnum = AppCustomFunctions.UnicodeNumEng2Ban(i++.ToString()) + ".",
                    rsnum = dr1["rsnum"].ToString(),
                    rsnumb = AppCustomFunctions.UnicodeNumEng2Ban(dr1["rsnum"].ToString()),
                    rsname = dr1["rsname"].ToString(),
                    rsdesc = dr1["rsdesc"].ToString(),
                    rsstatus = dr1["rsstatus"].ToString()
                });
            }
            dgvSurvey.ItemsSource = SurveyList1;
        }

        /// <summary>
        /// Clears thanas, mouzas and sheets before anything else, so a deselected survey leaves
        /// nothing stale; the thana list is the cached WpfProcessClass.ThanaAreaList, kept to codes
        /// the survey query returned and ordered by code.
        /// </summary>
        private void DgvSurvey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbThana.ItemsSource = null;
            cmbMouza.ItemsSource = null;
            ClearSheets();
            if (dgvSurvey.SelectedItem == null) return;
            string rsnum1 = ((RptSurveyInfo01)dgvSurvey.SelectedItem).rsnum;
            ProcessAccessParams pap1 = uimLinf1.SetParamForSurveyThanaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            List<AreaListViewItem> surveyThana1 = AppCustomFunctions.DataTableToList<AreaListViewItem>(ds1.Tables[0]);
            cmbThana.ItemsSource = WpfProcessClass.ThanaAreaList.FindAll(x => surveyThana1.Exists(y => y.unitcod == x.unitcod)).OrderBy(x => x.unitcod).ToList();
        }

        private void CmbThana_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbMouza.ItemsSource = null;
            ClearSheets();
            if (cmbThana.SelectedValue == null || dgvSurvey.SelectedItem == null) return;
            string rsnum1 = ((RptSurveyInfo01)dgvSurvey.SelectedItem).rsnum;
            // The first six characters of the thana code form the prefix, and a mouza row is kept
            // only when its own code starts with it, so both codes are assumed to be at least six
            // characters long.
            string thana1 = cmbThana.SelectedValue.ToString().Substring(0, 6);
            ProcessAccessParams pap1 = uimLinf1.SetParamForRsMouzaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1, thana1, "GENERAL");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            cmbMouza.ItemsSource = AppCustomFunctions.DataTableToList<AreaListViewItem>(ds1.Tables[0])
                .FindAll(x => x.unitcod.Substring(0, 6) == thana1).OrderBy(x => x.unitnam).ToList();
        }

        private void ClearSheets()
        {
            dgvSheet.ItemsSource = null;
            MapSheetInfoList1.Clear();
            lblSheetCount.Content = "";
        }

        /// <summary>
        /// Needs both a survey and a mouza; the sheet rows come from the second table of the
        /// result, and the count label is rebuilt from the new list.
        /// </summary>
        private void btnShowSheets_Click(object sender, RoutedEventArgs e)
        {
            ClearSheets();
            if (cmbMouza.SelectedValue == null || dgvSurvey.SelectedItem == null) return;
            string rsnum1 = ((RptSurveyInfo01)dgvSurvey.SelectedItem).rsnum;
            string unitcod1 = cmbMouza.SelectedValue.ToString();
            ProcessAccessParams pap1 = uimLinf1.SetParamForMapInfoList(WpfProcessClass.AppComCode, rsnum1, unitcod1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            MapSheetInfoList1 = AppCustomFunctions.DataTableToList<MapSheetInfoList>(ds1.Tables[1]);
            dgvSheet.ItemsSource = MapSheetInfoList1;
            lblSheetCount.Content = "মোট ম্যাপ সিট : " + AppCustomFunctions.UnicodeNumEng2Ban(MapSheetInfoList1.Count.ToString());
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            if (SurveyList1.Count == 0) return;
            List<ReportGeneralInfo> rList = WpfProcessClass.GetRptGenInfo(DateTime.Now, "");
            rList[0].RptParVal1 = "জরিপের প্রাথমিক তথ্য তালিকা";
            Microsoft.Reporting.WinForms.LocalReport report1 = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport("LandInfo.RptSurveyInf01", SurveyList1, null, rList);
            string otype1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // PDF, PDF2, WORD and EXCEL pass through unchanged, the tag NP becomes "Normal", and
            // any other tag, such as "P", becomes "PrintLayout".
            string otype2 = new[] { "PDF", "PDF2", "WORD", "EXCEL" }.Contains(otype1) ? otype1 : (otype1 == "NP") ? "Normal" : "PrintLayout";
            WpfProcessClass.ViewReportInWindow(report1, rList[0].RptParVal1, "Unknown_Normal_Dialog", otype2);
        }
    }
}
