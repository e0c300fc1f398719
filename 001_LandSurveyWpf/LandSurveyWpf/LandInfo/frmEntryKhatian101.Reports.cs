/*
 * Builds the comparison grids for this control and produces its land reports.
 * GetComparisonInformation filters the owner and plot lists to the current version, then sets them
 * against the previous version in BackupsOfKahtInfo1. Changed rows get an extra strike-through
 * copy of the old row, and rows from two versions back are added with a DarkBlue color; the grids
 * are then rebound. btnGenerate_Click reads the selected report's Tag and sends the RS, mouza and
 * khatian values to one of several view/print routines. Two of these routines are shown: each
 * loads a DataSet, fills the first ReportGeneralInfo header and either prints directly or opens a
 * viewer window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyUil.uimLisLandInfo;
using System.Windows.Markup;
using static LandSurveyCal.AppReportClasses;
using LandSurveyRpt.LandInfo;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101 : System.Windows.Controls.UserControl
    {
        private void GetComparisonInformation()
        {
            // Detaching both grids first means the reassignments at the end bind fresh list
            // instances rather than the ones being rebuilt.
            dgvOwner.ItemsSource = null;
            dgvPlot.ItemsSource = null;
            // Keeping only current-version rows drops the older-version rows an earlier run
            // appended, so this method can be called repeatedly without piling up duplicates.
            KhatOwnerList1 = KhatOwnerList1.FindAll(x => (x.ownver == ActualKhatStep1)).ToList();
            KhatPlotList1 = KhatPlotList1.FindAll(x => (x.pltver == ActualKhatStep1)).ToList();
            // new comparison process
            int BkpKhatStep1 = ActualKhatStep1 - 1;
            BackupsOfKahtInfo BkpOKInfo = new BackupsOfKahtInfo();
            // Ownel List
            List<KhatOwnerListViewItem> BkpOwnerList = BackupsOfKahtInfo1.BkpOwnerList.FindAll(x => (x.ownver == BkpKhatStep1)).OrderBy(y => y.ownrgrp).ThenBy(z => z.ownrnum).ToList();
            // A backup owner with no current-version owner of the same group and number produces
            // no row in this loop.
            foreach (KhatOwnerListViewItem oitm in BkpOwnerList)
            {
                // Owners are matched on ownrgrp plus ownrnum; if several match, only the first is
                // compared and recolored.
                List<KhatOwnerListViewItem> olst = KhatOwnerList1.FindAll(x => (x.ownver == ActualKhatStep1) && (x.ownrgrp == oitm.ownrgrp) && (x.ownrnum == oitm.ownrnum)).ToList();
                if (olst.Count > 0)
                {
                    KhatOwnerListViewItem nitm = olst[0];
                    // Set Default Color
                    nitm.ownname_color = ForColor[nitm.ownver];
                    nitm.gender_color = ForColor[nitm.ownver];
                    nitm.nidnum_color = ForColor[nitm.ownver];
                    nitm.bregnum_color = ForColor[nitm.ownver];
                    nitm.fathernam_color = ForColor[nitm.ownver];
                    nitm.mothernam_color = ForColor[nitm.ownver];
                    nitm.spousenam_color = ForColor[nitm.ownver];
                    nitm.phone01_color = ForColor[nitm.ownver];
                    nitm.address01_color = ForColor[nitm.ownver];
                    nitm.ownrarea_color = ForColor[nitm.ownver];
                    // The backup version's color is passed as the last color argument of the
                    // strike-through row built below.
                    string ccolor = ForColor[oitm.ownver];
                    // Ten fields are compared after Trim, ordinal and case-sensitive, so a
                    // difference only in surrounding spaces counts as no change; each compared
                    // field must be non-null because Trim is called on it.
                    if ((nitm.ownname.Trim() != oitm.ownname.Trim()) || (nitm.gender.Trim() != oitm.gender.Trim()) || (nitm.nidnum.Trim() != oitm.nidnum.Trim()) ||
                        (nitm.bregnum.Trim() != oitm.bregnum.Trim()) || (nitm.fathernam.Trim() != oitm.fathernam.Trim()) || (nitm.mothernam.Trim() != oitm.mothernam.Trim()) ||
                        (nitm.spousenam.Trim() != oitm.spousenam.Trim()) || (nitm.phone01.Trim() != oitm.phone01.Trim()) || (nitm.address01.Trim() != oitm.address01.Trim()) ||
                        (nitm.ownrarea.Trim() != oitm.ownrarea.Trim()))
                    {
                        // Set Strick Throu
                        KhatOwnerListViewItem stitm = new KhatOwnerListViewItem(oitm.rsnum, oitm.unitcod, oitm.khtnum, oitm.ownrgrp, oitm.ownrnum, oitm.ownver,
                        oitm.ownname.Trim(), oitm.gender.Trim(), oitm.nidnum.Trim(), oitm.bregnum.Trim(), oitm.fathernam.Trim(), oitm.mothernam.Trim(),
                        oitm.spousenam.Trim(), oitm.phone01.Trim(), oitm.address01.Trim(), oitm.ownrarea.Trim(), oitm.khtstatus,
                        "", "", "", "", "", "", "", "", "", "", // Previuos and Current Deafult Filed
                        "", "", "", "", "", "", "", "", "", "", // Previuos and Current Deafult Filed
                        ccolor, "Collapsed"); // Previuos and Current Deafult Filed

                        // The strike-through row copies the trimmed backup values. Its twenty
                        // blank strings sit in the slots that the row built for older versions
                        // fills with ten colors and ten strike-through values, and they are then
                        // worked on together with the current row.
                        BkpOKInfo.SetOwnerStrikeThrough(nitm, stitm);
                        // The old row is added only when its ten compared fields, joined, are not
                        // all empty after the strike-through call.
                        if ((stitm.ownname + stitm.gender + stitm.nidnum + stitm.bregnum + stitm.fathernam + stitm.mothernam + stitm.spousenam + stitm.phone01 + stitm.address01 + stitm.ownrarea).Length > 0) 
                        {
                            // The added row keeps the backup version number, so the filter at the
                            // top of this method removes it on the next run.
                            KhatOwnerList1.Add(stitm);
                        }
                    }
                    // Exchange Owner Color
                    BkpOKInfo.ExchangeOwnerColor(nitm, oitm);
                }
            }
            // add owner deleted from current khatian
            List<KhatOwnerListViewItem> BkpOList2 = BackupsOfKahtInfo1.BkpOwnerList.FindAll(x => (x.ownver == BkpKhatStep1-1)).OrderBy(y => y.ownrgrp).ThenBy(z => z.ownrnum).ToList();
            // This pass reads rows two versions back (version 1 when ActualKhatStep1 is 3). Each
            // is copied with its stored colors and strike-through values, and DarkBlue is its last
            // color.
            foreach (KhatOwnerListViewItem oitm in BkpOList2)
            {
                KhatOwnerListViewItem nitm = new KhatOwnerListViewItem(oitm.rsnum, oitm.unitcod, oitm.khtnum, oitm.ownrgrp, oitm.ownrnum, oitm.ownver,
                        oitm.ownname.Trim(), oitm.gender.Trim(), oitm.nidnum.Trim(), oitm.bregnum.Trim(), oitm.fathernam.Trim(), oitm.mothernam.Trim(),
                        oitm.spousenam.Trim(), oitm.phone01.Trim(), oitm.address01.Trim(), oitm.ownrarea.Trim(), oitm.khtstatus, 
                        oitm.ownname_color, oitm.gender_color, oitm.nidnum_color, oitm.bregnum_color, oitm.fathernam_color, oitm.mothernam_color, 
                        oitm.spousenam_color, oitm.phone01_color, oitm.address01_color, oitm.ownrarea_color,
                        oitm.ownname_sthru, oitm.gender_sthru, oitm.nidnum_sthru, oitm.bregnum_sthru, oitm.fathernam_sthru, oitm.mothernam_sthru,
                        oitm.spousenam_sthru, oitm.phone01_sthru, oitm.address01_sthru, oitm.ownrarea_sthru,
                        "DarkBlue", "Collapsed");

                // Rows whose ten compared fields are all empty are skipped, the same rule as for
                // strike-through rows.
                if ((nitm.ownname + nitm.gender + nitm.nidnum + nitm.bregnum + nitm.fathernam + nitm.mothernam + nitm.spousenam + nitm.phone01 + nitm.address01 + nitm.ownrarea).Length > 0)
                    KhatOwnerList1.Add(nitm);
            }

            // Descending version puts current owners first, then the previous version's rows, then
            // the older ones; within a version rows follow group, then owner number.
            KhatOwnerList1 = KhatOwnerList1.OrderByDescending(a => a.ownver).ThenBy(b => b.ownrgrp).ThenBy(c => c.ownrnum).ToList();

            // Plot List
            List<KhatPlotListViewItem> BkpPlotList = BackupsOfKahtInfo1.BkpPlotList.FindAll(x => (x.pltver == BkpKhatStep1)).OrderBy(y => y.slnum).ToList();
            // Plots are paired on slnum alone; a backup plot whose serial number is absent from
            // the current version is not shown by this loop.
            foreach (KhatPlotListViewItem pitm in BkpPlotList)
            {
                // As with owners, only the first current plot with the matching serial number is
                // used.
                List<KhatPlotListViewItem> plst = KhatPlotList1.FindAll(x => (x.pltver == ActualKhatStep1) && (x.slnum == pitm.slnum)).ToList();
                if (plst.Count > 0)
                {
                    KhatPlotListViewItem nitm = plst[0];
                    // Set Default Color
                    nitm.pltnum_color = ForColor[nitm.pltver];
                    nitm.kriuse_color = ForColor[nitm.pltver];
                    nitm.nkriuse_color = ForColor[nitm.pltver];
                    nitm.lutype_color = ForColor[nitm.pltver];
                    nitm.luname_color = ForColor[nitm.pltver];
                    nitm.tpltarea_color = ForColor[nitm.pltver];
                    nitm.khtshare_color = ForColor[nitm.pltver];
                    nitm.kpltarea_color = ForColor[nitm.pltver];
                    nitm.kpltrmrk_color = ForColor[nitm.pltver];
                    nitm.skhtnum_color = ForColor[nitm.pltver];
                    nitm.spltnum_color = ForColor[nitm.pltver];
                    nitm.cpltnum_color = ForColor[nitm.pltver];
                    // Exchange old value color
                    string ccolor = ForColor[pitm.pltver];
                    // Nine fields decide whether a plot changed. A change only in kriuse, nkriuse,
                    // lutype or luname does not create a strike-through row, while a changed
                    // lucode does.
                    if ((nitm.pltnum.Trim() != pitm.pltnum.Trim()) || (nitm.lucode.Trim() != pitm.lucode.Trim()) || (nitm.tpltarea.Trim() != pitm.tpltarea.Trim()) || 
                        (nitm.khtshare.Trim() != pitm.khtshare.Trim()) ||  (nitm.kpltarea.Trim() != pitm.kpltarea.Trim()) ||  (nitm.kpltrmrk.Trim() != pitm.kpltrmrk.Trim()) ||
                         (nitm.skhtnum.Trim() != pitm.skhtnum.Trim()) ||  (nitm.spltnum.Trim() != pitm.spltnum.Trim()) ||  (nitm.cpltnum.Trim() != pitm.cpltnum.Trim()))
                    {
                        // Set Strick Throu
                        KhatPlotListViewItem stitm = new KhatPlotListViewItem(pitm.rsnum, pitm.unitcod, pitm.khtnum, pitm.slnum, pitm.pltver,
                        pitm.pltnum.Trim(), pitm.kriuse.Trim(), pitm.nkriuse.Trim(), pitm.lutype.Trim(), pitm.lucode.Trim(), pitm.luname.Trim(), pitm.tpltarea.Trim(),
                        pitm.khtshare.Trim(), pitm.kpltarea.Trim(), pitm.kpltrmrk.Trim(), pitm.skhtnum.Trim(), pitm.spltnum.Trim(), pitm.cpltnum.Trim(),
                        "", "", "", "", "", "", "", "", "", // Previuos and Current Deafult Filed
                        "", "", "", "", "", "", "", "", "", // Previuos and Current Deafult Filed
                        "", "", "", "", "", "", "", // Previuos and Current Deafult Filed
                        ccolor, "Collapsed"); // Previuos and Current Deafult Filed
                        // The strike-through plot's twenty-five blank strings fill the slots that
                        // the older-version row below fills with an empty string, twelve colors
                        // and twelve strike-through values.
                        BkpOKInfo.SetPlotStrikeThrough(nitm, stitm);
                        // The old plot row is kept only if its nine compared fields, joined, are
                        // not empty.
                        if ((stitm.pltnum + stitm.lucode + stitm.tpltarea + stitm.khtshare + stitm.kpltarea + stitm.kpltrmrk + stitm.skhtnum + stitm.spltnum + stitm.cpltnum).Length > 0)
                        {
                            KhatPlotList1.Add(stitm);
                        }
                    }
                    // Exchange Plot Color
                    BkpOKInfo.ExchangePlotColor(nitm, pitm);
                }
            }
            // Add Plot Deleted from Current Khatian
            List<KhatPlotListViewItem> BkpPlotList2 = BackupsOfKahtInfo1.BkpPlotList.FindAll(x => (x.pltver == BkpKhatStep1 - 1)).OrderBy(y => y.slnum).ToList();
            // Plots two versions back are copied with their stored colors and strike-through
            // values, and DarkBlue is their last color.
            foreach (KhatPlotListViewItem pitm in BkpPlotList2)
            {
                // The first slot before the colors gets an empty string here rather than a backup
                // value.
                KhatPlotListViewItem nitm = new KhatPlotListViewItem(pitm.rsnum, pitm.unitcod, pitm.khtnum, pitm.slnum, pitm.pltver,
                        pitm.pltnum.Trim(), pitm.kriuse.Trim(), pitm.nkriuse.Trim(), pitm.lutype.Trim(), pitm.lucode.Trim(), pitm.luname.Trim(), pitm.tpltarea.Trim(),
                        pitm.khtshare.Trim(), pitm.kpltarea.Trim(), pitm.kpltrmrk.Trim(), pitm.skhtnum.Trim(), pitm.spltnum.Trim(), pitm.cpltnum.Trim(),
                        "", pitm.pltnum_color, pitm.kriuse_color, pitm.nkriuse_color, pitm.lutype_color, pitm.luname_color, pitm.tpltarea_color,
                        pitm.khtshare_color, pitm.kpltarea_color, pitm.kpltrmrk_color, pitm.skhtnum_color, pitm.spltnum_color, pitm.cpltnum_color,
                        pitm.pltnum_sthru, pitm.kriuse_sthru, pitm.nkriuse_sthru, pitm.lutype_sthru, pitm.luname_sthru, pitm.tpltarea_sthru,
                        pitm.khtshare_sthru, pitm.kpltarea_sthru, pitm.kpltrmrk_sthru, pitm.skhtnum_sthru, pitm.spltnum_sthru, pitm.cpltnum_sthru,
                        "DarkBlue", "Collapsed");

                // Plots with all nine compared fields empty are dropped.
                if ((nitm.pltnum + nitm.lucode + nitm.tpltarea + nitm.khtshare + nitm.kpltarea + nitm.kpltrmrk + nitm.skhtnum + nitm.spltnum + nitm.cpltnum).Length > 0)
                    KhatPlotList1.Add(nitm);
            }
            // Plots sort by ascending version, the opposite of owners: with ActualKhatStep1 = 3
            // the order is version 1, 2, then 3, each by serial number.
            KhatPlotList1 = KhatPlotList1.OrderBy(a => a.pltver).ThenBy(b => b.slnum).ToList();
            // set datat source
            dgvOwner.ItemsSource = KhatOwnerList1;
            dgvPlot.ItemsSource =KhatPlotList1;           

        }
        /// <summary>
        /// The plot number box reuses the TxtBanglaOn_LostFocus handler unchanged.
        /// </summary>
        private void TxtPlotNum_LostFocus(object sender, RoutedEventArgs e)
        {
            TxtBanglaOn_LostFocus(sender, e);
        }
        /// <summary>
        /// The branches are tested in order. A KHATIAN or DRAFTKHATIAN request while the khatian
        /// list is hidden, or MARKED_KHATIAN with an empty KhatianTransList1, falls through to the
        /// input check and the single-khatian call at the end.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            // Get information from combo box
            string rsnum1 = cmbRSNum.SelectedValue == null ? "" : cmbRSNum.SelectedValue.ToString();
            // A missing RS or mouza selection becomes an empty string rather than null; only the
            // mouza value and khatian number are checked later.
            string unitcod1 = autoMouzaSearch.SelectedValue == null ? "" : autoMouzaSearch.SelectedValue.ToString();
            // The typed khatian number passes through UnicodeNumBan2Eng before use as a lookup
            // value.
            string khtnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            // The report item's Tag selects the routine and its Uid is passed as the sort argument
            // for the khatian list; a report must be selected or this cast fails.
            string rptName1 = ((ComboBoxItem)cmbRptName.SelectedItem).Tag.ToString();
            string rptsrt1 = ((ComboBoxItem)cmbRptName.SelectedItem).Uid.ToString();
            if (rptName1 == "KHATLIST")
            {
                // Each log entry is written only when AppUserLogLevel is above zero, and it
                // includes ZilaThanaMouzaName1.
                if (WpfProcessClass.AppUserLogLevel > 0)
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1
                        + " -এর খতিয়ানের সূচী দৃশ্য/মুদ্রণ করা হয়েছে");
                // The khatian index needs no khatian number, so it runs even when txtKhtNum is
                // empty.
                ViewPrintKhatianList01(rsnum1, unitcod1, rptsrt1);
            }
            else if (rptName1 == "ENTPLOTLIST01" || rptName1 == "ENTPLOTLIST01A" || rptName1 == "ENTPLOTLIST01B")
            {
                if (WpfProcessClass.AppUserLogLevel > 0)
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1
                        + " -এর এন্ট্রিকৃত দাগের সূচী দৃশ্য/মুদ্রণ করা হয়েছে");
                // The report Tag is passed on so the routine can pick the plain, A or B layout.
                ViewPrintEntPlotList01(rsnum1, unitcod1, rptName1);
            }
            else if (rptName1 == "KHATVERIFY01")
            {
                if (WpfProcessClass.AppUserLogLevel > 0)
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1
                        + " -এর যাচাই প্রতিবেদন-১ দৃশ্য/মুদ্রণ করা হয়েছে");
                // Both verify reports share one routine and differ only in the flag sent to the
                // data query.
                ViewPrintKhatianVerifyReport01(rsnum1, unitcod1,"WITHOUTVERIFY");
            }
            else if (rptName1 == "KHATVERIFY02")
            {
                if (WpfProcessClass.AppUserLogLevel > 0)
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1
                        + " -এর যাচাই প্রতিবেদন-২ দৃশ্য/মুদ্রণ করা হয়েছে");
                ViewPrintKhatianVerifyReport01(rsnum1, unitcod1, "WITHVERIFY");
            }
            else if ((stkpKhatList.Visibility == System.Windows.Visibility.Visible) && ((rptName1 == "KHATIAN") || (rptName1 == "DRAFTKHATIAN")))
            {
                // When the list is visible the khatian comes from the grid selection, not the text
                // box; with no selection nothing happens.
                if (dgvKhatList.SelectedItem == null) return;
                khtnum1 = ((RptKhatianList1)dgvKhatList.SelectedItem).khtnum.Trim();
                ViewPrintKhatian01(rsnum1, unitcod1, khtnum1, rptName1);
            }
            else if (rptName1 == "MARKED_KHATIAN" && KhatianTransList1.Count > 0)
            {
                if (dgvKhatList.ItemsSource == null) return;
                // Output option index 1 is forced before a batch of marked khatians is printed.
                cmbOutputOption.SelectedIndex = 1;
                List<RptKhatianList1> SelectedKhatianList1 = KhatianTransList1.FindAll(x => (x.mark1 == 1));
                // Each marked khatian is printed with the KHATIAN layout using its own RS and
                // mouza values, then unmarked so that a second click does not print it again.
                foreach (RptKhatianList1 selitm1 in SelectedKhatianList1)
                {
                    string rsnum2 = selitm1.rsnum.Trim();
                    string unitcod2 = selitm1.unitcod.Trim();
                    string khtnum2 = selitm1.khtnum.Trim();
                    ViewPrintKhatian01(rsnum2, unitcod2, khtnum2, "KHATIAN");
                    selitm1.mark1 = 0;
                }
                // The refresh redraws the grid so the cleared marks show.
                dgvKhatList.Items.Refresh();
            }
            else if ((unitcod1.Length == 0) || (khtnum1.Length == 0))
            {
                // Reached when the mouza or khatian number is empty and no earlier branch applied;
                // the report is not produced.
                Xceed.Wpf.Toolkit.MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                     MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
            }
            else
                ViewPrintKhatian01(rsnum1, unitcod1, khtnum1, rptName1);
        }
        private void ViewPrintEntPlotList01(string rsnum1, string unitcod1, string rptName1)
        {
            string sheetnum1 = "";
            // The sheet filter is optional; with no sheet selected an empty sheet number is sent.
            if (autoSheetSearch.SelectedValue != null) sheetnum1 = autoSheetSearch.SelectedValue.ToString();
            // With no mouza selected the report quietly does nothing.
            if (unitcod1.Length == 0) return;
            ProcessAccessParams ProcPar1 = uimLinf1.SetParamShowEntPlotList(WpfProcessClass.AppComCode, rsnum1, unitcod1, sheetnum1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(ProcPar1, "CLASS");
            // A null DataSet ends the call silently; otherwise the first table supplies the report
            // rows.
            if (ds1 == null) return;
            List<RptEntPlotList1> rptdt1 = AppCustomFunctions.DataTableToList<RptEntPlotList1>(ds1.Tables[0]).ToList();
            if (rptName1 == "ENTPLOTLIST01B")
            {
                // Layout B keeps rows where khtnum is 1 or 1/1, or pkhtnum is 1.
                rptdt1 = rptdt1.FindAll(x => ((x.khtnum.Trim() == "1" || x.pkhtnum.Trim() == "1") || x.khtnum.Trim() == "1/1")).ToList();
                foreach(RptEntPlotList1 ritm in rptdt1)
                {
                    // Where pkhtnum differs from khtnum the label becomes both, e.g. pkhtnum "1"
                    // and khtnum "1/1" become "1 (1/1)".
                    if(ritm.pkhtnum.Trim().Length > 0 && ritm.pkhtnum.Trim() != ritm.khtnum.Trim()) 
                        ritm.khtnum = ritm.pkhtnum.Trim() + " (" + ritm.khtnum.Trim() + ")";
                }
            }
            // Only the first ReportGeneralInfo entry is filled, so GetRptGenInfo must return at
            // least one.
            List<ReportGeneralInfo> rptgen1 = WpfProcessClass.GetRptGenInfo();
            rptgen1[0].RptParVal1 = "জরিপের নাম : " + this.cmbRSNum.Text.Trim().Trim() + ", বিভাগ : " + this.lblDiviName.Content.ToString().Trim() +
                ", জেলা : " + this.autoDistSearch.Text.Trim() + ", থানা : " + this.autoThanaSearch.Text.Trim() + ", মৌজা : " + this.autoMouzaSearch.Text.Trim();
            rptgen1[0].RptParVal2 = this.txtbTotalLand.Text.Trim();
            // Local report
            string rptname1 = "LandInfo.RptEntPlotList01" + (rptName1 == "ENTPLOTLIST01A" ? "a" : (rptName1 == "ENTPLOTLIST01B" ? "b" : ""));
            var reportviewer1 = LandInfoReportSetup.GetLocalReport(rptname1, rptdt1, null, rptgen1);
            string reportname1 = rptgen1[0].RptParVal1;
            // DP prints straight to A4. PDF, PDF2, WORD and EXCEL pass through as the window type,
            // NP becomes Normal, and any other option becomes PrintLayout.
            string rpttype1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            if (rpttype1 == "DP")
            {
                using (RdlcDirectPrint rdlpinter1 = new RdlcDirectPrint())
                    rdlpinter1.PrintReport(reportviewer1, "A4", "");
            }
            else
            {
                string RptType = rpttype1 == "PDF" || rpttype1 == "PDF2" || rpttype1 == "WORD" || rpttype1 == "EXCEL" ? rpttype1 :
                    rpttype1 == "NP" ? "Normal" : "PrintLayout";
                WpfProcessClass.ViewReportInWindow(reportviewer1, reportname1, "Unknown_Normal_Dialog", RptType, "", 
                    true/*false or true(For Decoration Only)*/, false/*false or true (For Live Noting)*/);
            }
        }
        /// <summary>
        /// The query must return four tables: two row sets for the report, khatian numbers by
        /// sheet, and plot numbers.
        /// </summary>
        private void ViewPrintKhatianVerifyReport01(string rsnum1, string unitcod1, string verify1 = "WITHOUTVERIFY")
        {
            ProcessAccessParams ProcPar1 = uimLinf1.SetParamShowKhatianVerify(WpfProcessClass.AppComCode, rsnum1, unitcod1, verify1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(ProcPar1, "CLASS");
            if (ds1 == null) return;
            List<RptKhtVarify01a> rptdt1 = AppCustomFunctions.DataTableToList<RptKhtVarify01a>(ds1.Tables[0]).ToList();
            List<RptKhtVarify01b> rptdt2 = AppCustomFunctions.DataTableToList<RptKhtVarify01b>(ds1.Tables[1]).ToList();
            string khtnum1 = "";
            // The sentinel only has to differ from the first sheet number so that the first row
            // always starts a sheet heading.
            string oldsht = "XXX";
            string plotnum1 = "";
            foreach (DataRow ritm in ds1.Tables[2].Rows)
            {
                // A heading is written each time the sheet number changes from the row before, so
                // the rows are expected grouped by sheet; a sheet that returns later gets a second
                // heading.
                if (ritm["shetnum"].ToString() != oldsht)
                {
                    oldsht = ritm["shetnum"].ToString();
                    // Example: rows (A,1),(A,2),(B,5) build "heading A:\n1, 2, \nheading B:\n5, ";
                    // the comma before a heading stays.
                    khtnum1 = khtnum1 + (khtnum1.Length > 0 ? "\n" : "") + "সিট নং " + oldsht + ":\n";
                }
                khtnum1 = khtnum1 + ritm["khtnum"].ToString() + ", ";
            }
            foreach (DataRow ritm in ds1.Tables[3].Rows)
            {
                // Plot numbers form one flat list, each followed by ", ".
                plotnum1 = plotnum1 + ritm["pltnum"].ToString() + ", ";
            }
            // Trimming removes the final space so the Substring below drops only the trailing
            // comma, giving "...5".
            khtnum1 = khtnum1.Trim();
            plotnum1 = plotnum1.Trim();
            khtnum1 = khtnum1.Length > 0 ? khtnum1.Substring(0, khtnum1.Length - 1) : khtnum1;
            // The finished lists pass through UnicodeNumEng2Ban before being placed in the report
            // header.
            khtnum1 = AppCustomFunctions.UnicodeNumEng2Ban(khtnum1);
            plotnum1 = plotnum1.Length > 0 ? plotnum1.Substring(0, plotnum1.Length - 1) : plotnum1;
            plotnum1 = AppCustomFunctions.UnicodeNumEng2Ban(plotnum1);
            List<ReportGeneralInfo> rptgen1 = WpfProcessClass.GetRptGenInfo();
            rptgen1[0].RptParVal1 = "জরিপের নাম : " + this.cmbRSNum.Text.Trim().Trim() + ", বিভাগ : " + this.lblDiviName.Content.ToString().Trim() +
                ", জেলা : " + this.autoDistSearch.Text.Trim() + ", থানা : " + this.autoThanaSearch.Text.Trim() + ", মৌজা : " + this.autoMouzaSearch.Text.Trim();
            rptgen1[0].RptParVal2 = this.txtbTotalLand.Text.Trim();
            // Parameters 3 and 4 carry the khatian and plot lists; the two typed tables fill the
            // report's two data sources.
            rptgen1[0].RptParVal3 = khtnum1;
            rptgen1[0].RptParVal4 = plotnum1;
            // Local report
            var reportviewer1 = LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatVerify01", rptdt1, rptdt2, rptgen1);
            string reportname1 = rptgen1[0].RptParVal1;
            string rpttype1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // The output choice uses the same mapping as the plot list report: DP prints directly,
            // other options open the viewer.
            if (rpttype1 == "DP")
            {
                using (RdlcDirectPrint rdlpinter1 = new RdlcDirectPrint())
                    rdlpinter1.PrintReport(reportviewer1, "A4", "");
            }
            else
            {
                string RptType = rpttype1 == "PDF" || rpttype1 == "PDF2" || rpttype1 == "WORD" || rpttype1 == "EXCEL" ? rpttype1 :
                    rpttype1 == "NP" ? "Normal" : "PrintLayout";
                WpfProcessClass.ViewReportInWindow(reportviewer1, reportname1, "Unknown_Normal_Dialog", RptType, "", 
                    true/*false or true(For Decoration Only)*/, false/*false or true (For Live Noting)*/);
            }
        }
    }
}
