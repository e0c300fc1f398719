/*
 * Loads one khatian from the server into the owner and plot entry grids, and saves its plot rows
 * after first writing a backup. ShowIndividualKhatianInfo requests the "CURRENT" dataset. It
 * checks the result against the user's permitted khatian list and the mouza's entry status, then
 * sets ActualKhatStep1 from the stored status. It appends the plot and owner rows to KhatPlotList1
 * and KhatOwnerList1 and sets which edit panels are visible. BtnSavePlot_Click reads KhatPlotList1
 * and EntryEditStep1 from that shared state. It sends the backup request before the update, and
 * each server call is built with a uimLinf1.SetParam method and then run through GetLmsDataSet.
 */
using LandSurveyCal;
using static LandSurveyUil.uimLisLandInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101 : UserControl
    {
        /// <summary>
        /// Stops at the first server call that returns null, so the plot update never runs unless
        /// the backup call succeeded.
        /// </summary>
        private void BtnSavePlot_Click(object sender, RoutedEventArgs e)
        {
            string rsnum = cmbRSNum.SelectedValue.ToString();
            string unitcod = autoMouzaSearch.SelectedValue.ToString();
            // The server gets the number after UnicodeNumBan2Eng; UnicodeNumEng2Ban is applied
            // only when the number goes into message or log text.
            string khtnum = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());

            // Only the unit code and khatian number are checked; the RS number is read from
            // cmbRSNum without a length check.
            if (unitcod.Length == 0 || khtnum.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।",
                    WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return;
            }

            string khtsts = cmbKhatStatus.Text.Trim();
            // The backup note combines the first signed-in user's name, the location name, the
            // typed status text and the khatian number.
            string bkpuser = WpfProcessClass.SignedInUserList[0].signinnam.Trim() + " : " + ZilaThanaMouzaName1 +
                " -এর " + khtsts + " খতিয়ান নম্বর - " + AppCustomFunctions.UnicodeNumEng2Ban(khtnum) + " -এর দাগের তথ্য সংরক্ষণের পূর্বে Backup করা হয়েছে";
            AppCustomClasses.ProcessAccessParams bkpparams = uimLinf1.SetParamForBackupKhatianInfo
                (WpfProcessClass.AppComCode, rsnum, unitcod, khtnum, bkpuser, usrid1, usrses1, termid1);
            // A null dataset means the call failed; the first DatabaseErrorInfoList entry is shown
            // if one exists, and nothing is saved.
            DataSet bkpdata = WpfProcessClass.GetLmsDataSet(bkpparams, "CLASS");
            if (bkpdata == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                    Xceed.Wpf.Toolkit.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage,
                        WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Only plot rows whose pltver equals the current entry step are sent.
            List<KhatPlotListViewItem> KhatPlotList2 = KhatPlotList1.FindAll(x => x.pltver == EntryEditStep1).ToList();
            AppCustomClasses.ProcessAccessParams saveparams = uimLinf1.SetParamForUpdateKhatianPlotInfo
                (WpfProcessClass.AppComCode, rsnum, unitcod, khtnum, KhatPlotList2);
            DataSet savedata = WpfProcessClass.GetLmsDataSet(saveparams, "CLASS");
            // If the update fails after a successful backup, the backup stays written, and a fixed
            // message is shown instead of the database error text.
            if (savedata == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                    Xceed.Wpf.Toolkit.MessageBox.Show("দাগের তথ্য এন্ট্রি বিভ্রাটের কারনে সংরক্ষণ করা যাচ্ছে না।\nতথ্যাদি পরিক্ষা ও সংশোধন করে পুনরায় চেষ্টা করুণ, ধন্যবাদ।",
                        WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return;
            }

            // The log entry is written only when AppUserLogLevel is above zero; the success dialog
            // appears either way.
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000",
                    ZilaThanaMouzaName1 + " -এর " + cmbKhatStatus.Text.Trim() +
                    " খতিয়ান নম্বর - " + AppCustomFunctions.UnicodeNumEng2Ban(khtnum) + " -এর দাগের তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে", null);
            Xceed.Wpf.Toolkit.MessageBox.Show("দাগের তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।",
                WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void DgvPrimaryOwner_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        { }

        private void DgvPrimaryOwner_PreviewKeyDown(object sender, KeyEventArgs e)
        { }

        private void DgvPrimaryOwner_KeyUp(object sender, KeyEventArgs e)
        { }

        private void DgvPrimaryPlot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        { }

        private void DgvPrimaryPlot_PreviewKeyDown(object sender, KeyEventArgs e)
        { }

        private void DgvPrimaryPlot_KeyUp(object sender, KeyEventArgs e)
        { }

        /// <summary>
        /// Returns true when the form may go on to entry, including the case of a khatian that is
        /// not yet in the database. Returns false on missing input, a failed query, a failed
        /// permission or block check, or a refused prompt.
        /// </summary>
        private bool ShowIndividualKhatianInfo()
        {
            // Guards the two SelectedValue.ToString calls on the mouza and sheet boxes; cmbRSNum
            // is not checked here.
            if (autoMouzaSearch.SelectedValue == null || autoSheetSearch.SelectedValue == null) return false;

            string rsnum = cmbRSNum.SelectedValue.ToString();
            string unitcod = autoMouzaSearch.SelectedValue.ToString();
            string khtnum = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            string shetnum = autoSheetSearch.SelectedValue.ToString();

            // khtsts is the Content of the selected status item; it is compared with the stored
            // status sts below to decide whether the edit panels open.
            string khtsts = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();

            if (unitcod.Length == 0 || khtnum.Length == 0 || shetnum.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।",
                    WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return false;
            }

            // The user's permitted list is matched on the UnicodeNumEng2Ban form of the typed
            // number, while the server query below uses khtnum.
            string khtnum1b = AppCustomFunctions.UnicodeNumEng2Ban(txtKhtNum.Text.Trim());

            // A non-empty UserKhatList2 means this RS number, mouza and khatian are in the user's
            // permitted list; that count drives the checks and panel visibility below.
            List<UserKhatListViewItem> UserKhatList2 = UserKhatList1.FindAll(x => x.rsnum == rsnum && x.unitcod == unitcod && x.khtnumb.Trim() == khtnum1b);
            // Of the result, table 0 is the khatian header (one row, or none if the khatian is
            // absent), table 1 holds the plot rows and table 2 the owner rows.
            AppCustomClasses.ProcessAccessParams parkht = uimLinf1.SetParamShowKhatianInfo(WpfProcessClass.AppComCode, "CURRENT", rsnum, unitcod, khtnum, shetnum);
            DataSet dskht = WpfProcessClass.GetLmsDataSet(parkht, "CLASS");

            if (dskht == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage,
                        WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                } return false;
            }
            else if (UserKhatList2.Count > 0 && dskht.Tables[0].Rows.Count == 0 && IsEntryEditBlockd == true)
            {
                // Reached when the khatian is permitted but absent from the database while entry
                // is blocked; MouzaEntryStatus is shown as the reason.
                Xceed.Wpf.Toolkit.MessageBox.Show("এই মৌজার খতিয়ান বর্তমান অবস্থাঃ '" + MouzaEntryStatus + "'।\nঅতএব, নতুন " + khtsts + " খতিয়ান এন্ট্রি সম্ভব নয়।, ধন্যবাদ।",
                    WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return false;
            }
            else if (UserKhatList2.Count == 0 && dskht.Tables[0].Rows.Count == 0 && EntryEditStep1 != 2 && EntryEditStep1 != 5)
            {
                // Reached when the khatian is absent from both the database and the permitted
                // list, unless the entry step is 2 or 5.
                Xceed.Wpf.Toolkit.MessageBox.Show("এই খতিয়ান নম্বরটি আপনার অনুমতি বহির্ভূত।\nঅনুমতির অন্তর্ভূক্ত নম্বর দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।",
                    WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return false;
            }
            else if (UserKhatList2.Count == 0 && dskht.Tables[0].Rows.Count == 0 && chkSpecialEdit.IsChecked == true)
            {
                // Only steps 2 or 5 with special edit checked get this far. Cancel is the default
                // button, and any answer other than Yes returns false.
                MessageBoxResult result = Xceed.Wpf.Toolkit.MessageBox.Show("এই খতিয়ানটি তথ্যভান্ডরে অন্তর্ভূক্ত হয় নাই।\nআপনি কি এটি অন্তর্ভূক্ত করতে চান?",
                    WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (result != MessageBoxResult.Yes) return false;
            }

            // A separate check. In step 3 the earlier branch already rejected unpermitted absent
            // khatians, so this prompt comes up only for a permitted one whose mouza is not
            // blocked. Accepting it sets ActualKhatStep1 to 3.
            if (dskht.Tables[0].Rows.Count == 0 && MouzaEntryStatus == "খসড়া প্রকাশনা সম্পাদিত" && EntryEditStep1 == 3)
            {
                MessageBoxResult result = Xceed.Wpf.Toolkit.MessageBox.Show("এই খতিয়ানটি তথ্যভান্ডরে অন্তর্ভূক্ত হয় নাই।\nআপনি কি এটি অন্তর্ভূক্ত করতে চান?",
                    WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (result != MessageBoxResult.Yes) return false;
                ActualKhatStep1 = 3;
            }

            stkpKhatList.Visibility = Visibility.Collapsed;
            // An absent khatian hides the owner and plot tabs and returns true without loading any
            // rows.
            if (dskht.Tables[0].Rows.Count == 0)
            {
                tabOwnerEntry.Visibility = Visibility.Collapsed; tabPlotEntry.Visibility = Visibility.Collapsed;
                return true;
            }

            // Only the first header row is read.
            DataRow dr = dskht.Tables[0].Rows[0]; string sts = dr["khtstatus"].ToString().Trim();
            // Maps the stored status to a step from 0 to 5. Both draft-publication strings map to
            // 2, and any unlisted text maps to 5. The step indexes ForColor and is passed into
            // every row built below.
            ActualKhatStep1 = sts == "বুঝারত স্তর" ? 0 : sts == "তসদিক স্তর" ? 1 :
                (sts == "খসড়া প্রকাশনা স্তর" || sts == "খসড়া প্রকাশনা সম্পাদিত") ? 2 : sts == "আপত্তি স্তর" ? 3 :
                sts == "আপীল স্তর" ? 4 : 5;

            bool Is3BecameFinal = false;
            // In step 3, when the selected status is the objection stage and the stored one is the
            // completed draft, FinalKhatianUpdate is tried. If it returns true, the status becomes
            // the selected one and the step becomes 3; otherwise the step stays 2.
            if (EntryEditStep1 == 3 && khtsts == "আপত্তি স্তর" && sts == "খসড়া প্রকাশনা সম্পাদিত")
            {
                Is3BecameFinal = FinalKhatianUpdate(rsnum, unitcod, khtnum, sts, khtsts);
                sts = Is3BecameFinal ? khtsts : sts; ActualKhatStep1 = Is3BecameFinal ? 3 : 2;
            }

            txtReadOnlyKhatStatus.Text = "খতিয়ানটি " + sts + " - এর অন্তর্ভূক্ত";
            // Any status not listed here is shown in black.
            txtReadOnlyKhatStatus.Foreground = sts == "বুঝারত স্তর" ? Brushes.DarkBlue : sts == "তসদিক স্তর" ? Brushes.Red :
                sts == "খসড়া প্রকাশনা স্তর" ? Brushes.Maroon : sts == "আপত্তি স্তর" ? Brushes.DarkViolet : Brushes.Black;

            chkPrevKhatList.IsEnabled = false; chkSpecialEdit.IsEnabled = false;
            // Selects the land type item whose Tag equals ltcode; with no match the selection is
            // left unchanged.
            foreach (ComboBoxItem cb in cmbLanType.Items) if (cb.Tag.ToString().Trim() == dr["ltcode"].ToString().Trim()) { cmbLanType.SelectedItem = cb; break; }
            // The sheet list is narrowed to this RS number and mouza before the stored sheet
            // number is selected.
            List<MapSheetInfoList> MapSheetInfoList2 = MapSheetInfoList1.FindAll(x => x.rsnum == rsnum && x.unitcod == unitcod).ToList();
            autoSheetSearch.ItemsSource = MapSheetInfoList2; autoSheetSearch.SelectedValue = dr["shetnum"].ToString().Trim();
            txtKhatRmrk.Text = dr["kremark"].ToString().Trim();
            // The land type can be changed only in steps 0 and 1, or when special edit is checked.
            cmbLanType.IsEnabled = (EntryEditStep1 <= 1 || chkSpecialEdit.IsChecked == true);

            tabOwnerEntry.Visibility = Visibility.Visible; tabPlotEntry.Visibility = Visibility.Visible;
            // The grids are detached before rows are appended and rebound afterwards.
            dgvOwner.ItemsSource = null; dgvPlot.ItemsSource = null; dgvPrimaryOwner.ItemsSource = null; dgvPrimaryPlot.ItemsSource = null;

            // Rows are appended to KhatPlotList1; this method does not clear the list first.
            foreach (DataRow dr1 in dskht.Tables[1].Rows)
            {
                string RSNumb = dr1["rsnum"].ToString(); string UnitCode = dr1["unitcod"].ToString(); string KhatNumb = dr1["khtnum"].ToString();
                string SlNumb = AppCustomFunctions.UnicodeNumEng2Ban(dr1["slnum"].ToString().Trim());
                string PlotNumb = AppCustomFunctions.UnicodeNumEng2Ban(dr1["pltnum"].ToString().Trim());

                // Areas are formatted to four decimals and the share to three, with thousands
                // separators, before the digit conversion. For example, 1234.5 becomes
                // "1,234.5000".
                KhatPlotListViewItem khatplotaddrow2 = new KhatPlotListViewItem(
                    RSNumb, UnitCode, KhatNumb, SlNumb, ActualKhatStep1, PlotNumb,
                    dr1["kriuse"].ToString().Trim(), dr1["nkriuse"].ToString().Trim(), dr1["lutype"].ToString().Trim(),
                    dr1["lucode"].ToString().Trim(), dr1["luname"].ToString().Trim(),
                    AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", dr1["tpltarea"])),
                    AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", dr1["khtshare"])),
                    AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", dr1["kpltarea"])),
                    dr1["kpltrmrk"].ToString().Trim(),
                    dr1["skhtnum"].ToString().Trim(), dr1["spltnum"].ToString().Trim(),
                    dr1["cpltnum"].ToString().Trim(),
                    "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                    ForColor[ActualKhatStep1], "Collapsed");
                KhatPlotList1.Add(khatplotaddrow2);
            }
            // Owner rows come from table 2, and each row carries sts, the status after any final
            // update.
            foreach (DataRow dr1 in dskht.Tables[2].Rows)
            {
                string RSNumb = dr1["rsnum"].ToString(); string UnitCode = dr1["unitcod"].ToString(); string KhatNumb = dr1["khtnum"].ToString();
                string OwnerGrp = AppCustomFunctions.UnicodeNumEng2Ban(dr1["ownrgrp"].ToString()); string OwnerNo = AppCustomFunctions.UnicodeNumEng2Ban(dr1["ownrnum"].ToString());

                KhatOwnerListViewItem khatownaddrow2 = new KhatOwnerListViewItem(
                    RSNumb, UnitCode, KhatNumb, OwnerGrp, OwnerNo, ActualKhatStep1, dr1["ownname"].ToString().Trim(), dr1["gender"].ToString().Trim(),
                    dr1["nidnum"].ToString(), dr1["bregnum"].ToString().Trim(), dr1["fathernam"].ToString().Trim(), dr1["mothernam"].ToString().Trim(),
                    dr1["spousenam"].ToString().Trim(), dr1["phone01"].ToString().Trim(), dr1["address01"].ToString().Trim(),
                    AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", dr1["ownrarea"])), sts,
                    "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                    ForColor[ActualKhatStep1], "Collapsed");
                KhatOwnerList1.Add(khatownaddrow2);
            }

            // For any status past the first stage, the backup set is reset to an empty instance,
            // so a failed backup query leaves no earlier data. The comparison runs only when the
            // backup has primary entries.
            if (sts != "বুঝারত স্তর")
            {
                BackupsOfKahtInfo1 = new BackupsOfKahtInfo();
                AppCustomClasses.ProcessAccessParams parbkp = uimLinf1.SetParamShowKhatianInfo(WpfProcessClass.AppComCode, "BACKUPS01", rsnum, unitcod, khtnum, shetnum);
                DataSet dsbkp = WpfProcessClass.GetLmsDataSet(parbkp, "CLASS"); if (dsbkp != null) BackupsOfKahtInfo1 = new BackupsOfKahtInfo(dsbkp);
                if (BackupsOfKahtInfo1.BkpPrimayList.Count > 0) GetComparisonInformation();
            }

            // Both handlers are called directly with null sender and arguments, so they must
            // accept nulls.
            LblTotalOwnerAreaTitle_MouseDoubleClick(null, null);
            LblTotalPlotAreaTitle_MouseDoubleClick(null, null);

            dgvOwner.ItemsSource = KhatOwnerList1; dgvPlot.ItemsSource = KhatPlotList1;
            // The primary grids get ToList copies, so adding rows to or removing them from the
            // main lists does not change which rows those grids show, although the row objects are
            // shared.
            dgvPrimaryOwner.ItemsSource = KhatOwnerList1.ToList(); dgvPrimaryPlot.ItemsSource = KhatPlotList1.ToList();

            // Editing panels open only when the selected status equals the stored status and the
            // khatian is permitted; the name-copy panel also needs step 0.
            stkpKhatNameCopy.Visibility = khtsts == sts && EntryEditStep1 == 0 ? Visibility.Visible : Visibility.Hidden;
            stkpPrimaryUpdatePanel.Visibility = khtsts == sts && UserKhatList2.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            stkpOwnerUpdatePanel.Visibility = khtsts == sts && UserKhatList2.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            stkpPlotUpdatePanel.Visibility = khtsts == sts && UserKhatList2.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            btnOwnerDelete.IsEnabled = khtsts == sts && UserKhatList2.Count > 0;
            btnPlotDelete.IsEnabled = khtsts == sts && UserKhatList2.Count > 0;

            // && binds tighter than ||, so two cases open every panel: special edit in step 2 with
            // a draft status, or step 5 with a final status. Both cases hide the final update
            // panel.
            if (chkSpecialEdit.IsChecked == true && EntryEditStep1 == 2 && khtsts == "খসড়া প্রকাশনা স্তর" && (sts == "খসড়া প্রকাশনা স্তর" || sts == "খসড়া প্রকাশনা সম্পাদিত") ||
                EntryEditStep1 == 5 && khtsts == "চূড়ান্ত প্রকাশনা স্তর" && (sts == "চূড়ান্ত প্রকাশনা স্তর" || sts == "চূড়ান্ত প্রকাশনা সম্পাদিত"))
            {
                stkpPrimaryUpdatePanel.Visibility = Visibility.Visible; stkpOwnerUpdatePanel.Visibility = Visibility.Visible;
                stkpPlotUpdatePanel.Visibility = Visibility.Visible; stkpFinalUpdatePanel.Visibility = Visibility.Hidden;
                btnOwnerDelete.IsEnabled = true; btnPlotDelete.IsEnabled = true;
            }

            // The read-only panel shows only when neither the primary update panel nor the
            // special-edit panel is visible.
            stkpReadOnlyKhatian.Visibility = stkpPrimaryUpdatePanel.Visibility == Visibility.Visible || stkpSpecialEdit.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            txtReadOnlyKhatStatus.Visibility = stkpPrimaryUpdatePanel.Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
            return true;
        }
    }
}
