/*
 * Builds and outputs khatian reports and runs the survey, mouza, map sheet and gender controls of
 * the entry form. A list report is built from KhatianTransList1, and a single khatian report is
 * built from a database DataSet in either "STANDARD" or "DRAFT" mode. Both report paths send their
 * result either to direct A4 printing or to a viewer window, chosen by the Tag of the selected
 * cmbOutputOption item. MapSheetInfoList1 is shared state: RetriveMapInfoList fills it when the
 * mouza box loses focus, and the sheet pattern search, the focus-built context menu and the menu
 * click handler all read it afterwards. TxtKPlotArea handlers compute a khatian plot area as total
 * plot area times a share clamped to the range 0 to 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using Xceed.Wpf.Toolkit;
using Microsoft.Reporting.WinForms;
using LandSurveyUil;
using LandSurveyCal;
using LandSurveyRpt.LandInfo;
using RptKhatianList1 = LandSurveyCal.AppReportClasses.RptKhatianList1;
using RptKhatian1a = LandSurveyCal.AppReportClasses.RptKhatian1a;
using RptKhatian1b = LandSurveyCal.AppReportClasses.RptKhatian1b;
using RptKhatDraftOwner1 = LandSurveyCal.AppReportClasses.RptKhatDraftOwner1;
using RptKhatDraftPlot1 = LandSurveyCal.AppReportClasses.RptKhatDraftPlot1;
using RptKhatDraftMain1b = LandSurveyCal.AppReportClasses.RptKhatDraftMain1b;
using ProcessAccessParams = LandSurveyCal.AppCustomClasses.ProcessAccessParams;
using AreaListViewItem = LandSurveyUil.uimLisGeneral.AreaListViewItem;
using MapSheetInfoList = LandSurveyUil.uimLisLandInfo.MapSheetInfoList;
using AutoComplete = LandSurveyWpf.UserControls.AutoComplete;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101 : UserControl
    {
        /// <summary>
        /// Builds the title parameters from the current survey, division, district, thana and mouza
        /// texts and the total land text. It then renders the list returned by
        /// AppCustomFunctions.CopyList(KhatianTransList1), reordered only when orderby1 is
        /// "EKHTNUM"; any other value keeps the copied order and slnum values.
        /// </summary>
        private void ViewPrintKhatianList01(string rsnum1 = "XXXXXX", string unitcod1 = "XXXXXXXXX", string orderby1 = "khtnum")
        {
            var rptGenInfo = WpfProcessClass.GetRptGenInfo();
            rptGenInfo[0].RptCompName = "মৌজা ভিত্তিক খতিয়ানের তালিকা";
            rptGenInfo[0].RptParVal1 = "জরিপের নাম : " + cmbRSNum.Text.Trim().Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
            rptGenInfo[0].RptParVal2 = txtbTotalLand.Text.Trim();

            List<RptKhatianList1> tmpList1 = AppCustomFunctions.CopyList(this.KhatianTransList1);
            // Each ekhtnum string is parsed into mark1 so the sort is numeric, not textual: "10",
            // "9", "2" sort as 2, 9, 10. A value that fails int.TryParse gets 0 and sorts first.
            if (orderby1 == "EKHTNUM")
            {
                foreach (var itm in tmpList1)
                {
                    int ekhtnumVal1;
                    int.TryParse(itm.ekhtnum, out ekhtnumVal1);
                    itm.mark1 = ekhtnumVal1;
                }
                // OrderBy is a stable sort, so rows with equal mark1 (including every unparsable
                // one) keep their previous relative order.
                tmpList1 = tmpList1.OrderBy(x => x.mark1).ToList();
                // Serial numbers restart at 1 after sorting, so slnum follows the new order. Each
                // slnum is the counter converted by UnicodeNumEng2Ban plus a trailing dot.
                int i1 = 1;
                foreach (var itm in tmpList1)
                {
                    itm.slnum = AppCustomFunctions.UnicodeNumEng2Ban(i1.ToString()) + ".";
                    i1++;
                }

                // The title suffix is added only in this ordering branch, so the printed title
                // tells which order was used.
                rptGenInfo[0].RptCompName += " (প্রাথমিক নং অনুযায়ী)";
            }

            var localReport = LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatList01", tmpList1, null, rptGenInfo);

            string tmpCaption = rptGenInfo[0].RptParVal1;
            // The Tag of the selected output option decides the output, so cmbOutputOption needs a
            // selected ComboBoxItem with a Tag. "DP" prints directly on A4; every other tag opens
            // the viewer window.
            string tmpUidName = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            if (tmpUidName == "DP")
            {
                using (RdlcDirectPrint directPrint1 = new RdlcDirectPrint())
                    directPrint1.PrintReport(localReport, "A4");
            }
            else
            {
                // PDF, PDF2, WORD and EXCEL are passed to the viewer unchanged and "NP" becomes
                // "Normal". Any other tag falls back to "PrintLayout".
                string tmpUidCaption = (tmpUidName == "PDF" || tmpUidName == "PDF2" || tmpUidName == "WORD" || tmpUidName == "EXCEL" ? tmpUidName : (tmpUidName == "NP" ? "Normal" : "PrintLayout"));
                WpfProcessClass.ViewReportInWindow(localReport, tmpCaption, "Unknown_Normal_Dialog", tmpUidCaption, "", true, false);
            }
        }

        /// <summary>
        /// Produces one khatian report. rptName1, or the cmbRptName tag when rptName1 is empty,
        /// picks the "KHATIAN" or "DRAFTKHATIAN" branch. Each branch fetches a DataSet, maps its
        /// tables to typed lists, fills title parameters and builds the LocalReport; output then
        /// follows the same routing as the list report. Any other report name logs the action but
        /// shows nothing.
        /// </summary>
        private void ViewPrintKhatian01(string rsnum1 = "XXXXXX", string unitcod1 = "XXXXXXXXX", string khatnum1 = "", string rptName1 = "")
        {
            // Retrieve the itemname and convert to local language
            if (rptName1.Length == 0) rptName1 = ((ComboBoxItem)this.cmbRptName.SelectedItem).Tag.ToString();
            // This Bengali-digit form of the khatian number is used only in the user log message.
            string khatnumUni = AppCustomFunctions.UnicodeNumEng2Ban(khatnum1);

            // Write on user activity log file
            if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", this.ZilaThanaMouzaName1 + " -এর "
                    + (rptName1 == "DRAFTKHATIAN" ? "খসড়া" : "পূর্ণাঙ্গ") + " খতিয়ান নম্বর - " + khatnumUni + " দৃশ্য/মুদ্রণ করা হয়েছে");

            // localReport stays null unless a switch branch builds it, and a null value ends the
            // method before any output.
            LocalReport localReport = null;
            string tmpCaption = "";

            // Retrieve the khatian data from DB
            ProcessAccessParams tmpParams = null;
            DataSet rptDataSet = null;
            switch (rptName1)
            {
                case "KHATIAN":
                    // "STANDARD" mode asks for the full khatian. The code below reads tables 0 to
                    // 6 of the returned DataSet.
                    tmpParams = uimLinf1.SetParamPrintKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, "STANDARD");

                    rptDataSet = WpfProcessClass.GetLmsDataSet(tmpParams);
                    // A null DataSet ends the method silently, with no report and no message.
                    if (rptDataSet == null) return;

                    // Table 0 maps to RptKhatian1a rows and table 1 to RptKhatian1b rows.
                    // Everything below reads rptKhatian1b1[0], so table 1 must return at least one
                    // row.
                    List<RptKhatian1a> rptKhatian1a1 = AppCustomFunctions.DataTableToList<RptKhatian1a>(rptDataSet.Tables[0]).ToList();
                    List<RptKhatian1b> rptKhatian1b1 = AppCustomFunctions.DataTableToList<RptKhatian1b>(rptDataSet.Tables[1]).ToList();

                    var rptTitleInfo = WpfProcessClass.GetRptGenInfo();
                    // The parenthesised khatnum1 appears only when pkhtnum is nonblank. With
                    // pkhtnum "A" and khatnum1 "12", the title is "খতিয়ান নং - A (" + converted
                    // "12" + ")". With a blank pkhtnum, only the converted number follows the
                    // dash.
                    rptTitleInfo[0].RptParVal1 = "খতিয়ান নং - " + rptKhatian1b1[0].pkhtnum.Trim() + (rptKhatian1b1[0].pkhtnum.Trim().Length > 0 ? " (" : "") + AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + (rptKhatian1b1[0].pkhtnum.Trim().Length > 0 ? ")" : "");

                    // The status tests run in order and the first match wins. The first branch
                    // builds its text from the status itself plus a word chosen by which of its
                    // two texts matched. A status matching none of the tests leaves RptParVal2 at
                    // the value GetRptGenInfo supplied.
                    if (rptKhatian1b1[0].khtstatus.Contains("বুঝারত স্তর") || rptKhatian1b1[0].khtstatus.Contains("তসদিক স্তর"))
                        rptTitleInfo[0].RptParVal2 = rptKhatian1b1[0].khtstatus + " -এর " + (rptKhatian1b1[0].khtstatus.Contains("বুঝারত স্তর") ? "এন্ট্রি" : "যাচাই") + " চলমান";
                    else if (rptKhatian1b1[0].khtstatus.Contains("খসড়া প্রকাশনা স্তর"))
                        rptTitleInfo[0].RptParVal2 = "খসড়া প্রকাশনা স্তর -এর কার্য্যক্রম চলমান";
                    else if (rptKhatian1b1[0].khtstatus.Contains("খসড়া প্রকাশনা সম্পাদিত"))
                        rptTitleInfo[0].RptParVal2 = "খসড়া প্রকাশনা সম্পাদিত";
                    else if (rptKhatian1b1[0].khtstatus.Contains("আপত্তি স্তর"))
                        rptTitleInfo[0].RptParVal2 = "আপত্তি স্তর -এর কার্য্যক্রম চলমান";
                    else if (rptKhatian1b1[0].khtstatus.Contains("আপীল স্তর"))
                        rptTitleInfo[0].RptParVal2 = "আপীল স্তর -এর কার্য্যক্রম চলমান";
                    else if (rptKhatian1b1[0].khtstatus.Contains("চূড়ান্ত প্রকাশনা স্তর"))
                        rptTitleInfo[0].RptParVal2 = "চূড়ান্ত প্রকাশনা স্তর -এর কার্য্যক্রম চলমান";
                    else if (rptKhatian1b1[0].khtstatus.Contains("চূড়ান্ত প্রকাশনা সম্পাদিত"))
                        rptTitleInfo[0].RptParVal2 = "চূড়ান্ত প্রকাশনা সম্পাদিত";

                    // Only this exact completed-final text, set by the chain above, moves the
                    // numbers into the RptCompName note and adds ekhtnum. RptParVal1 is then cut
                    // before its first "(", so "... A (12)" becomes "... A " with the trailing
                    // space kept.
                    if (rptTitleInfo[0].RptParVal2 == "চূড়ান্ত প্রকাশনা সম্পাদিত")
                    {
                        rptTitleInfo[0].RptCompName = "বি:দ্র: চূড়ান্ত নং - " + rptKhatian1b1[0].pkhtnum.Trim() + (rptKhatian1b1[0].pkhtnum.Trim().Length > 0 ? " (" : "") + AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + (rptKhatian1b1[0].pkhtnum.Trim().Length > 0 ? ")" : "");
                        rptTitleInfo[0].RptCompName += ", প্রাথমিক নং - " + rptKhatian1b1[0].ekhtnum;

                        if (rptTitleInfo[0].RptParVal1.Contains("(")) rptTitleInfo[0].RptParVal1 = rptTitleInfo[0].RptParVal1.Substring(0, rptTitleInfo[0].RptParVal1.IndexOf("("));
                    }
                    // Tables 2, 3, 5 and 6 each feed RptParVal3, 4, 6 and 7 from their first row's
                    // usrname and rowtime. A name under 40 characters puts the date on a new line;
                    // a longer name is followed by a comma. The date is formatted dd/MM/yyyy HH:mm
                    // before digit conversion.
                    if (rptDataSet.Tables[2].Rows.Count > 0)
                    {
                        rptTitleInfo[0].RptParVal3 = rptDataSet.Tables[2].Rows[0]["usrname"].ToString().Trim();
                        rptTitleInfo[0].RptParVal3 = rptTitleInfo[0].RptParVal3 + (rptTitleInfo[0].RptParVal3.Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(rptDataSet.Tables[2].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));
                    }
                    if (rptDataSet.Tables[3].Rows.Count > 0)
                    {
                        rptTitleInfo[0].RptParVal4 = rptDataSet.Tables[3].Rows[0]["usrname"].ToString().Trim();
                        rptTitleInfo[0].RptParVal4 = rptTitleInfo[0].RptParVal4 + (rptTitleInfo[0].RptParVal4.Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(rptDataSet.Tables[3].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));
                    }
                    // Table 4's first row is a fallback signer for RptParVal4. It applies only
                    // when tables 2 and 3 are both empty and the status contains the second text
                    // tested at the top of the status chain.
                    if (rptDataSet.Tables[4].Rows.Count > 0 && rptDataSet.Tables[2].Rows.Count == 0 && rptDataSet.Tables[3].Rows.Count == 0
                        && rptKhatian1b1[0].khtstatus.Contains("তসদিক স্তর"))
                    {
                        rptTitleInfo[0].RptParVal4 = rptDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim();
                        rptTitleInfo[0].RptParVal4 = rptTitleInfo[0].RptParVal4 + (rptTitleInfo[0].RptParVal4.Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(rptDataSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));
                    }

                    // RptParVal5 is filled only when khtnum and ekhtnum differ after trimming;
                    // otherwise it keeps its default.
                    if (rptKhatian1b1[0].khtnum.Trim() != rptKhatian1b1[0].ekhtnum.Trim())
                    {
                        rptTitleInfo[0].RptParVal5 = "(বুঝারত খতিয়ান নং - " + rptKhatian1b1[0].ekhtnum.Trim() + ")";
                    }

                    if (rptDataSet.Tables[5].Rows.Count > 0)
                    {
                        rptTitleInfo[0].RptParVal6 = rptDataSet.Tables[5].Rows[0]["usrname"].ToString().Trim();
                        rptTitleInfo[0].RptParVal6 = rptTitleInfo[0].RptParVal6 + (rptTitleInfo[0].RptParVal6.Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(rptDataSet.Tables[5].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));
                    }
                    // Another table 4 fallback, this time for RptParVal6. It applies only when
                    // tables 2, 3 and 5 are all empty and the status matches the text tested here.
                    if (rptDataSet.Tables[4].Rows.Count > 0 && rptDataSet.Tables[2].Rows.Count == 0 && rptDataSet.Tables[3].Rows.Count == 0 && rptDataSet.Tables[5].Rows.Count == 0
                        && rptKhatian1b1[0].khtstatus.Contains("আপত্তি স্তর"))
                    {
                        rptTitleInfo[0].RptParVal6 = rptDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim();
                        rptTitleInfo[0].RptParVal6 = rptTitleInfo[0].RptParVal6 + (rptTitleInfo[0].RptParVal6.Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(rptDataSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));
                    }

                    if (rptDataSet.Tables[6].Rows.Count > 0)
                    {
                        rptTitleInfo[0].RptParVal7 = rptDataSet.Tables[6].Rows[0]["usrname"].ToString().Trim();
                        rptTitleInfo[0].RptParVal7 = rptTitleInfo[0].RptParVal7 + (rptTitleInfo[0].RptParVal7.Length < 40 ? "\n" : ", ") + "তাং-" + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(rptDataSet.Tables[6].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));
                    }
                    // The last table 4 fallback, for RptParVal7. It requires tables 2, 3, 5 and 6
                    // to be empty and the status to match the text tested here.
                    if (rptDataSet.Tables[4].Rows.Count > 0 && rptDataSet.Tables[2].Rows.Count == 0 && rptDataSet.Tables[3].Rows.Count == 0 && rptDataSet.Tables[5].Rows.Count == 0 && rptDataSet.Tables[6].Rows.Count == 0
                        && rptKhatian1b1[0].khtstatus.Contains("আপীল স্তর"))
                    {
                        rptTitleInfo[0].RptParVal7 = rptDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim();
                        rptTitleInfo[0].RptParVal7 = rptTitleInfo[0].RptParVal7 + (rptTitleInfo[0].RptParVal7.Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(rptDataSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));
                    }

                    // The "f" suffix selects a separate report definition only for the
                    // completed-final status. Every other status uses "LandInfo.RptKhatian01".
                    var reportView1 = "LandInfo.RptKhatian01" + (rptTitleInfo[0].RptParVal2 == "চূড়ান্ত প্রকাশনা সম্পাদিত" ? "f" : ""); ;
                    localReport = LandInfoReportSetup.GetLocalReport(reportView1, rptKhatian1a1, rptKhatian1b1, rptTitleInfo);
                    tmpCaption = rptTitleInfo[0].RptParVal1;
                    break;
                case "DRAFTKHATIAN":
                    // "DRAFT" mode returns three tables, mapped in order to owner, plot and main
                    // lists.
                    tmpParams = uimLinf1.SetParamPrintKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, "DRAFT");

                    rptDataSet = WpfProcessClass.GetLmsDataSet(tmpParams);
                    if (rptDataSet == null) return;

                    List<RptKhatDraftOwner1> rptKhatDraftOwner11 = AppCustomFunctions.DataTableToList<RptKhatDraftOwner1>(rptDataSet.Tables[0]).ToList();
                    List<RptKhatDraftPlot1> rptKhatDraftPlot11 = AppCustomFunctions.DataTableToList<RptKhatDraftPlot1>(rptDataSet.Tables[1]).ToList();
                    List<RptKhatDraftMain1b> rptKhatDraftMain1b1 = AppCustomFunctions.DataTableToList<RptKhatDraftMain1b>(rptDataSet.Tables[2]).ToList();

                    // The draft report receives its three lists bundled as one List<object> with a
                    // null second argument. The standard report instead passes its two lists as
                    // separate arguments.
                    List<object> rptDataList1 = new List<object>() { rptKhatDraftOwner11, rptKhatDraftPlot11, rptKhatDraftMain1b1 };

                    var rptTitleInfo1 = WpfProcessClass.GetRptGenInfo();
                    // The title is built as in the standard branch but from
                    // rptKhatDraftMain1b1[0], so table 2 must hold at least one row.
                    rptTitleInfo1[0].RptParVal1 = "খতিয়ান নং - " + rptKhatDraftMain1b1[0].pkhtnum.Trim() + (rptKhatDraftMain1b1[0].pkhtnum.Trim().Length > 0 ? " (" : "") + AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + (rptKhatDraftMain1b1[0].pkhtnum.Trim().Length > 0 ? ")" : "");

                    // Only two status branches exist here. Any other status leaves RptParVal2 at
                    // its default.
                    if (rptKhatDraftMain1b1[0].khtstatus.Contains("বুঝারত স্তর") || rptKhatDraftMain1b1[0].khtstatus.Contains("তসদিক স্তর"))
                        rptTitleInfo1[0].RptParVal2 = rptKhatDraftMain1b1[0].khtstatus + " -এর " + (rptKhatDraftMain1b1[0].khtstatus.Contains("বুঝারত স্তর") ? "এন্ট্রি" : "যাচাই") + " চলমান";
                    else if (rptKhatDraftMain1b1[0].khtstatus.Contains("খসড়া প্রকাশনা স্তর"))
                        rptTitleInfo1[0].RptParVal2 = "খসড়া প্রকাশনা";

                    localReport = LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatDraft01", rptDataList1, null, rptTitleInfo1);
                    tmpCaption = rptTitleInfo1[0].RptParVal1;
                    break;
            }

            // Stop if the localreport is NULL
            if (localReport == null) return;

            // Show the report as per user's selection
            string tmpUidName = ((ComboBoxItem)this.cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // The output routing is identical to the list report: "DP" prints on A4, and other
            // tags are mapped to a viewer mode.
            if (tmpUidName == "DP")
            {
                using (RdlcDirectPrint directPrint1 = new RdlcDirectPrint())
                    directPrint1.PrintReport(localReport, "A4");
            }
            else
            {
                string tmpUidCaption = (tmpUidName == "PDF" || tmpUidName == "PDF2" || tmpUidName == "WORD" || tmpUidName == "EXCEL" ? tmpUidName : (tmpUidName == "NP" ? "Normal" : "PrintLayout"));
                WpfProcessClass.ViewReportInWindow(localReport, tmpCaption, "Unknown_Normal_Dialog", tmpUidCaption, "", true, false);
            }
        }

        /// <summary>
        /// Maps a gender text to a spouse prefix. The three known values return their prefix. Any
        /// other value returns an empty string and, as a side effect, checks chkOtherGen, copies
        /// its Content into lblGender.Tag and sets lblSpouseTitle. It does not uncheck the other
        /// gender boxes.
        /// </summary>
        private string FindSpouseType(string Gender1)
        {
            string ret1 = "";
            switch (Gender1)
            {
                case "পুরুষ":
                    ret1 = "স্ত্রী: ";
                    break;
                case "মহিলা":
                    ret1 = "স্বামী: ";
                    break;
                case "হিজড়া":
                    ret1 = "স্বামী/স্ত্রী: ";
                    break;
                default:
                    this.chkOtherGen.IsChecked = true;
                    this.lblGender.Tag = this.chkOtherGen.Content.ToString();
                    this.lblSpouseTitle.Content = "তত্ত্বাবধায়ক: ";
                    break;
            }
            return ret1;
        }

        /// <summary>
        /// Makes the five gender check boxes act as a single-choice group. All five are cleared,
        /// then the box whose Name matches the sender is checked again. Its Content goes into
        /// lblGender.Tag, and the spouse label is set to match. Clicking an already checked box
        /// leaves it checked.
        /// </summary>
        private void ChkGender_Click(object sender, RoutedEventArgs e)
        {
            // Set the common variable
            string tmpString1 = ((CheckBox)sender).Name;

            // First of all uncheck all the toggle button
            this.chkMale.IsChecked = false;
            this.chkFemale.IsChecked = false;
            this.chk3rdGen.IsChecked = false;
            this.chkClibGen.IsChecked = false;
            this.chkOtherGen.IsChecked = false;

            switch (tmpString1)
            {
                case "chkMale":
                    chkMale.IsChecked = true;
                    this.lblGender.Tag = this.chkMale.Content.ToString();
                    lblSpouseTitle.Content = "স্ত্রীর নাম :";
                    break;
                case "chkFemale":
                    chkFemale.IsChecked = true;
                    this.lblGender.Tag = this.chkFemale.Content.ToString();
                    lblSpouseTitle.Content = "স্বামীর নাম :";
                    break;
                case "chk3rdGen":
                    chk3rdGen.IsChecked = true;
                    this.lblGender.Tag = this.chk3rdGen.Content.ToString();
                    lblSpouseTitle.Content = "স্বামী/স্ত্রীর নাম :";
                    break;
                case "chkClibGen":
                    chkClibGen.IsChecked = true;
                    this.lblGender.Tag = this.chkClibGen.Content.ToString();
                    lblSpouseTitle.Content = "তত্ত্বাবধায়কের নাম :";
                    break;
                case "chkOtherGen":
                    chkOtherGen.IsChecked = true;
                    this.lblGender.Tag = this.chkOtherGen.Content.ToString();
                    lblSpouseTitle.Content = "তত্ত্বাবধায়কের নাম :";
                    break;
            }

            // A sender name matching no case leaves every box unchecked, so male is chosen as the
            // default. After this handler, exactly one box is always checked.
            if (chkMale.IsChecked == false && chkFemale.IsChecked == false && chk3rdGen.IsChecked == false && chkClibGen.IsChecked == false
                && chkOtherGen.IsChecked == false)
            {
                this.chkMale.IsChecked = true;
                this.lblGender.Tag = this.chkMale.Content.ToString();
                lblSpouseTitle.Content = "স্ত্রীর নাম :";
            }
        }

        /// <summary>
        /// Reloads MapSheetInfoList1 for the selected survey and mouza. The list is cleared first,
        /// so a null DataSet or an exception leaves it empty rather than holding another mouza's
        /// sheets. An empty cmbRSNum or mouza selection throws inside the try, and the error is
        /// shown with the "Khatian.Inf-5" prefix.
        /// </summary>
        private void RetriveMapInfoList()
        {
            try
            {
                MapSheetInfoList1.Clear();

                // Set the Rs. Number to retrieve
                string tmpString1 = cmbRSNum.SelectedValue.ToString();

                // Set the Mouza Unit Code to retrieve
                string unitCode1 = autoMouzaSearch.SelectedValue.ToString(); ;

                ProcessAccessParams tmpParams = uimLinf1.SetParamForMapInfoList(WpfProcessClass.AppComCode, tmpString1, unitCode1);

                // The sheet rows come from table 1 of the result.
                DataSet tmpDs1 = WpfProcessClass.GetLmsDataSet(tmpParams);
                if (tmpDs1 == null) return;

                // Set output into required list object
                MapSheetInfoList1 = AppCustomFunctions.DataTableToList<MapSheetInfoList>(tmpDs1.Tables[1]).ToList();
            }
            catch (Exception ex1)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Khatian.Inf-5: " + ex1.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Supplies suggestions to the sheet autocomplete from memory, with no database call.
        /// Without a mouza, nothing happens; an empty pattern cancels binding. The tooltip set by a
        /// context menu pick is cleared once typing starts.
        /// </summary>
        private void AutoSheetSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (this.autoMouzaSearch.SelectedValue == null) return;
            string tag1 = this.autoMouzaSearch.SelectedValue.ToString().Trim();

            if (String.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetMapSheetInfoList(args.Pattern, tag1);

            ((AutoComplete)sender).ToolTip = null;
        }

        /// <summary>
        /// The typed pattern is converted with UnicodeNumEng2Ban before matching against shetdesc.
        /// Rows are filtered by unit code and substring match, and at most 100 are returned.
        /// </summary>
        private ObservableCollection<MapSheetInfoList> GetMapSheetInfoList(string Pattern, string tag1)
        {
            Pattern = AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            return new ObservableCollection<MapSheetInfoList>(MapSheetInfoList1.Where((x, match) => x.unitcod == tag1 && x.shetdesc.Trim().Contains(Pattern.Trim())).Take(100));
        }

        /// <summary>
        /// Rebuilds the sheet context menu on every focus. The menu is cleared before the mouza
        /// check, so with no mouza it ends up empty. Each item stores shetnum in Tag, the unit code
        /// in Uid and the survey number in CommandParameter; the click handler reads all three
        /// back.
        /// </summary>
        private void AutoSheetSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            this.autoSheetSearch.ContextMenu.Items.Clear();

            // Set parameters to retrieve mouza map sheet data 
            if (this.autoMouzaSearch.SelectedValue == null) return;
            string unitCode1 = this.autoMouzaSearch.SelectedValue.ToString();
            string tmpString1 = this.cmbRSNum.SelectedValue.ToString();

            // Only sheets of both the selected mouza and the selected survey are listed, ordered
            // by shetnum.
            var list1 = MapSheetInfoList1.FindAll(x => x.unitcod == unitCode1 && x.rsnum == tmpString1).OrderBy(y => y.shetnum).ToList();

            foreach (var item in list1)
            {
                MenuItem mi = new MenuItem()
                {
                    Header = item.shetdesc.Trim(),
                    Tag = item.shetnum,
                    Uid = unitCode1,
                    CommandParameter = tmpString1
                };
                mi.Click += new RoutedEventHandler(autoSheetSearch_ContextMenu_MouseClick);
                autoSheetSearch.ContextMenu.Items.Add(mi);
            }

            // After the menu is built, focus handling continues into
            // AutoAreaSearch_MouseDoubleClick with null event args.
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// A new survey invalidates every dependent choice, so district, thana, mouza, sheet,
        /// khatian number and division label are all cleared before reloading. The handler expects
        /// cmbRSNum to have a selected value. If the DataSet is null, SurveyThanaAreaList keeps its
        /// old contents while the selections are already cleared.
        /// </summary>
        private void CmbRSNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.autoDistSearch.SelectedValue = null;
            this.autoThanaSearch.SelectedValue = null;
            this.autoMouzaSearch.SelectedValue = null;
            this.autoSheetSearch.SelectedValue = null;
            this.txtKhtNum.Text = "";
            this.lblDiviName.Content = "";
            this.lblDiviName.Tag = "";

            string tmpString1 = cmbRSNum.SelectedValue.ToString();

            // The company code here comes from CompInfList[0].comcod, not AppComCode.
            ProcessAccessParams tmpParams = uimLinf1.SetParamForSurveyThanaInfoList(WpfProcessClass.CompInfList[0].comcod, tmpString1);

            DataSet tmpDs1 = WpfProcessClass.GetLmsDataSet(tmpParams);
            if (tmpDs1 == null) return;

            // Set output into required list object
            SurveyThanaAreaList = AppCustomFunctions.DataTableToList<AreaListViewItem>(tmpDs1.Tables[0]).ToList();
        }

        /// <summary>
        /// Applies a context menu pick. ItemsSource is reset to every sheet of the item's survey
        /// and unit, unsorted and uncapped, before SelectedValue is set. That order lets the picked
        /// shetnum be found among the items.
        /// </summary>
        private void autoSheetSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            string rsnum1 = ((MenuItem)sender).CommandParameter.ToString(); ;
            string unitCode1 = ((MenuItem)sender).Uid.ToString();

            this.autoSheetSearch.ItemsSource = MapSheetInfoList1.FindAll(x => x.unitcod == unitCode1 && x.rsnum == rsnum1).ToList();

            // The item's Tag holds shetnum, and its Header text becomes the tooltip.
            autoSheetSearch.SelectedValue = ((MenuItem)sender).Tag.ToString();
            autoSheetSearch.ToolTip = ((MenuItem)sender).Header.ToString().Trim();
        }

        /// <summary>
        /// With a mouza selected, the sheet list is reloaded before the user khatian permission
        /// info is retrieved.
        /// </summary>
        private void AutoMouzaSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            if (autoMouzaSearch.SelectedValue == null) return;

            // Retrieve the Mouza Map Sheet info list data for the selected Mouza
            RetriveMapInfoList();

            // Retrieve the User Khatian Permission Info for the selected Mouza
            RetriveUserKhatianPermissionInfo();
        }

        /// <summary>
        /// Focus fills the khatian plot area only when the box is empty, so a typed value survives
        /// tabbing in. A double click always recomputes.
        /// </summary>
        private void TxtKPlotArea_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtKPlotArea.Text.Trim().Length > 0) return;
            TxtKPlotArea_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Computes khatian plot area as total plot area times khatian share. Commas are stripped
        /// from the total and digits converted; a failed parse counts as 0. Example: total 2.5 and
        /// share ".25" give share "0.25" and area 0.625, shown as "0.6250", with the share
        /// rewritten as "0.250".
        /// </summary>
        private void TxtKPlotArea_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Retrieve Total Plot Area from the variable as the sum all the Plot Area of plot list
            string tmpString1 = AppCustomFunctions.UnicodeNumBan2Eng(this.txtTPlotArea.Text.Trim().Replace(",", ""));
            // The leading "0" turns ".25" into "0.25" and an empty share into "0". A negative
            // entry such as "-0.5" becomes "0-0.5", which fails to parse and gives 0.
            string tmpString2 = "0" + AppCustomFunctions.UnicodeNumBan2Eng(this.txtKhatShare.Text.Trim());

            // Convert the retrived data into decimal format
            decimal tmpDecPlotArea1;
            bool tmpSuccess1 = Decimal.TryParse(tmpString1, out tmpDecPlotArea1);
            decimal tmpDecKhatShare2;
            bool tmpSuccess2 = Decimal.TryParse(tmpString2, out tmpDecKhatShare2);
            // A share above 1 or below 0 is reset to 0. For example, "1.5" becomes "01.5", parses
            // as 1.5 and is zeroed, so the area is 0.
            tmpDecKhatShare2 = (tmpDecKhatShare2 > Decimal.One || tmpDecKhatShare2 < Decimal.Zero) ? Decimal.Zero : tmpDecKhatShare2;

            // Calulate the khatian plot area
            String tmpUStr1 = AppCustomFunctions.UnicodeNumEng2Ban((tmpDecPlotArea1 * tmpDecKhatShare2).ToString("##0.0000"));
            // The share is written back with three decimals: 0.1254 shows as "0.125", while the
            // area above used the full 0.1254.
            this.txtKhatShare.Text = AppCustomFunctions.UnicodeNumEng2Ban((tmpDecKhatShare2).ToString("#0.000"));
            this.txtKPlotArea.Text = tmpUStr1;
        }
    }
}
