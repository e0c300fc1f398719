/*
 * Backs the khatian entry screen: it recomputes the owner and plot area totals, resets the entry
 * fields, lists the mouza's saved khatians, looks up land-use codes and submits a khatian to the
 * next stage. ChkPrevKhatList_Click and BtnFilterList_Click both fill the list through
 * GetKhatianTransactionList. That method builds parameters with uimLinf1, runs them through
 * WpfProcessClass.GetLmsDataSet, fills KhatianTransList1 and sets the serial-range pickers.
 * Double-click, Enter or Space on a list row opens that khatian through ViewPrintKhatian01.
 * BtnFinalUpdate_Click confirms with the user and calls FinalKhatianUpdate, which sends a backup
 * request before the status update. EntryEditStep1 picks the version rows that are totalled and
 * the panels that show, and ZilaThanaMouzaName1 is the location text used in log and backup
 * remarks.
 */
using static LandSurveyUil.uimLisLandInfo;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

using Microsoft.WindowsAPICodePack.Dialogs;

using Renci.SshNet;
using Renci.SshNet.Common;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Double-clicking the title recomputes the owner total from the rows whose ownver equals
        /// EntryEditStep1, then re-sorts the whole KhatOwnerList1. A row whose area fails TryParse
        /// adds nothing, because decimal.TryParse sets its out value to zero on failure. For
        /// example, current-version areas "1.500" and "0.250" give 1.750.
        /// </summary>
        private void LblTotalOwnerAreaTitle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            lblTotalOwnerArea.Content = "0.000";

            decimal TotalOwnerArea1 = 0.00M;

            // Rows of other versions stay in KhatOwnerList1 but are left out of the total, so the
            // label reflects only the step being edited.
            List<KhatOwnerListViewItem> CurrentOwnerList1 = KhatOwnerList1.FindAll(x => x.ownver == EntryEditStep1).ToList();

            foreach (KhatOwnerListViewItem AKhatOwnerListViewItem1 in CurrentOwnerList1)
            {
                bool CanParse;

                decimal OwnerArea1;

                // Stored areas are in UnicodeNumEng2Ban form, so they go through UnicodeNumBan2Eng
                // before parsing.
                CanParse = Decimal.TryParse(AppCustomFunctions.UnicodeNumBan2Eng(AKhatOwnerListViewItem1.ownrarea), out OwnerArea1);

                TotalOwnerArea1 += OwnerArea1;
            }

            // "#0.000" always keeps one integer digit and three decimals, e.g. 0.5 becomes
            // "0.500". The sort that follows orders rows by integer group, then integer owner
            // number, then ownver descending. It needs every group and number text to parse as an
            // int after conversion, otherwise int.Parse throws out of this handler.
            lblTotalOwnerArea.Content = AppCustomFunctions.UnicodeNumEng2Ban(TotalOwnerArea1.ToString("#0.000"));

            // Sort KhatOwnerList only once (after the Owner List total sorting done);
            KhatOwnerList1 = KhatOwnerList1.OrderBy(x => int.Parse(AppCustomFunctions.UnicodeNumBan2Eng(x.ownrgrp)))
                                 .ThenBy(y => int.Parse(AppCustomFunctions.UnicodeNumBan2Eng(y.ownrnum)))
                                 .ThenByDescending(z => z.ownver)
                                 .ToList();            
        }

        /// <summary>
        /// Works like the owner total but sums two areas, tpltarea and kpltarea, over the rows
        /// whose pltver equals EntryEditStep1. It then re-sorts KhatPlotList1 by integer serial
        /// number and puts the higher pltver first within the same serial.
        /// </summary>
        private void LblTotalPlotAreaTitle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            lblTotalTPlotArea.Content = "0.0000";
            lblTotalKPlotArea.Content = "0.0000";

            decimal TotalTPlotArea1 = 0.00M;
            decimal TotalKPlotArea1 = 0.00M;

            List<KhatPlotListViewItem> CurrentPlotList1 = KhatPlotList1.FindAll(x => x.pltver == EntryEditStep1).ToList();

            foreach (KhatPlotListViewItem AKhatPlotListViewItem1 in CurrentPlotList1)
            {
                bool CanParse;

                decimal TPlotArea1;
                decimal KPlotArea1;

                CanParse = Decimal.TryParse(AppCustomFunctions.UnicodeNumBan2Eng(AKhatPlotListViewItem1.tpltarea), out TPlotArea1);
                CanParse = Decimal.TryParse(AppCustomFunctions.UnicodeNumBan2Eng(AKhatPlotListViewItem1.kpltarea), out KPlotArea1);

                TotalTPlotArea1 += TPlotArea1;
                TotalKPlotArea1 += KPlotArea1;
            }

            // "##0.0000" gives four decimals with at least one integer digit, e.g. 12.5 becomes
            // "12.5000".
            lblTotalTPlotArea.Content = AppCustomFunctions.UnicodeNumEng2Ban(TotalTPlotArea1.ToString("##0.0000"));
            lblTotalKPlotArea.Content = AppCustomFunctions.UnicodeNumEng2Ban(TotalKPlotArea1.ToString("##0.0000"));

            // Sort KhatPlotList only once (after the Plot List total sorting done);
            KhatPlotList1 = KhatPlotList1.OrderBy(x => int.Parse(AppCustomFunctions.UnicodeNumBan2Eng(x.slnum)))
                                 .ThenByDescending(z => z.pltver)
                                 .ToList();
        }

        /// <summary>
        /// Returns the owner form to add mode: Add is enabled, Edit is disabled and the per-owner
        /// fields are emptied. txtSlNum1n is set to the literal "XXXX".
        /// </summary>
        private void BtnClearOwner_Click(object sender, RoutedEventArgs e)
        {
            txtSlNum1n.Text = "XXXX";

            txtOwnerSlNum.Text = "";
            txtOwnerName.Text = "";
            txtNationalIDNum.Text = "";
            txtBirthRegNum.Text = "";
            txtSpouseName.Text = "";
            txtPhoneNum.Text = "";
            txtOwnerArea.Text = "";

            btnAddOwner.IsEnabled = true;
            btnEditOwner.IsEnabled = false;

            // A null sender means the call came from code rather than the button. In that case
            // group, parents, address and gender are kept, so they carry over to the next owner.
            if (sender != null)
            {
                // Not in case of ownver change
                chkMale.IsChecked = true;
                // Setting IsChecked in code does not raise Click, so the gender handler is called
                // directly to apply its effects.
                ChkGender_Click(chkMale, null);

                txtOwnerGrp.Text = "";
                txtFatherName.Text = "";
                txtMotherName.Text = "";
                txtOwnerAddress.Text = "";
            }

            // At step 0 the cursor goes to the group field; at later steps the group is not
            // re-entered, so it goes to the owner name.
            if (EntryEditStep1 > 0) txtOwnerName.Focus(); else txtOwnerGrp.Focus();
        }

        /// <summary>
        /// Returns the plot form to add mode. With a null sender the land-use, source khatian and
        /// plot fields are kept for the next plot.
        /// </summary>
        private void BtnClearPlot_Click(object sender, RoutedEventArgs e)
        {
            txtSlNum1p.Text = "XXXX";

            txtPlotSlNum.Text = "";
            txtPlotNum.Text = "";
            txtKpltRmrk.Text = "";
            txtTPlotArea.Text = "";
            txtKhatShare.Text = "";
            txtKPlotArea.Text = "";

            // Not in case of pltver change
            if (sender != null)
            {
                txtLandUse.Text = "";
                // The Tag holds the lucode set by lstItem_MouseDoubleClick, so it is cleared
                // together with the text.
                txtLandUse.Tag = "";

                lblLUType1.Content = "";
                lblLUType2.Content = "";

                txtSKhtNum.Text = "";

                txtSPlotNum.Text = "";
                txtCPlotNum.Text = "";
            }

            btnAddPlot.IsEnabled = true;
            btnEditPlot.IsEnabled = false;

            txtPlotNum.Focus();
        }
        
        /// <summary>
        /// Toggles between the entry panel and the saved-khatian list for the selected mouza. With
        /// no mouza selected nothing changes.
        /// </summary>
        private void ChkPrevKhatList_Click(object sender, RoutedEventArgs e)
        {
            if (autoMouzaSearch.SelectedValue == null) return;

            // Both filters go back to their first entries, so checking the box always starts from
            // the default filter.
            cmbLanTypeFilter.SelectedIndex = 0;
            cmbKhatStatusFilter.SelectedIndex = 0;

            txtLinkKhtNum.Text = "";
            txtExistKhtNum.Text = "";
            txtRenamedKhtNum.Text = "";

            // The special-management panels appear only while special edit is checked, the first
            // at steps 0 to 2 and the second with the draft-to-final button at step 5.
            xtkpSpecialManagement.Visibility = chkSpecialEdit.IsChecked == true && EntryEditStep1 <= 2 ? Visibility.Visible : Visibility.Collapsed;
            xtkpSpecialManagement2.Visibility = chkSpecialEdit.IsChecked == true && EntryEditStep1 == 5 ? Visibility.Visible : Visibility.Collapsed;
            btnMarkDraft2Final.Visibility = chkSpecialEdit.IsChecked == true && EntryEditStep1 == 5 ? Visibility.Visible : Visibility.Collapsed;

            bool ShowKhatList;

            // The cast needs the sender to be a CheckBox. Unchecking leaves the grid and
            // KhatianTransList1 empty, because both are cleared before the branch.
            ShowKhatList = ((CheckBox)sender).IsChecked == true;

            dgvKhatList.ItemsSource = null;
            KhatianTransList1.Clear();

            if (ShowKhatList)
            {
                GetKhatianTransactionList();

                if(KhatianTransList1.Count > 0) dgvKhatList.ItemsSource = KhatianTransList1;
            }

            // At step 2, btnReasignKhat shows only when the list is non-empty and every khatian's
            // status contains the given stage phrase. One khatian in another status hides it.
            if (EntryEditStep1 == 2) // খতিয়ান ভোগদখলকারী যাচাই
            {
                List<RptKhatianList1> KhatianTransList2 = KhatianTransList1.FindAll(x => !x.khtstatus.Contains("খসড়া প্রকাশনা স্তর"));

                btnReasignKhat.Visibility = KhatianTransList2.Count == 0 && KhatianTransList1.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }

            // The entry panel shows only when the list is hidden and the selection panel is
            // disabled. The print panel shows whenever either the list is shown or selection is
            // disabled.
            PanelVisible(stkpKhatEntry, !ShowKhatList && !stkpKhatSelect.IsEnabled);
            PanelVisible(stkpKhatList, ShowKhatList);

            PanelVisible(stkpPrint, ShowKhatList || !stkpKhatSelect.IsEnabled);

            // The location string is built from the current combo and search texts and is used as
            // the prefix of later log and backup remarks.
            ZilaThanaMouzaName1 = cmbRSNum.Text.Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
        }

        /// <summary>
        /// Re-runs the list query with the filter values now selected.
        /// </summary>
        private void BtnFilterList_Click(object sender, RoutedEventArgs e)
        {
            dgvKhatList.ItemsSource = null;

            GetKhatianTransactionList();

            if (KhatianTransList1.Count > 0) dgvKhatList.ItemsSource = KhatianTransList1;                
        }

        /// <summary>
        /// Resets the range pickers to 0..0 and clears the list first, so that on any early return
        /// (no mouza, null DataSet or zero rows) the pickers stay at zero and the grid stays empty.
        /// </summary>
        private void GetKhatianTransactionList()
        {
            iuSlFrom.Minimum = 0;
            iuSlFrom.Maximum = 0;

            iuSlTo.Minimum = 0;
            iuSlTo.Maximum = 0;

            iuSlFrom.Value = 0;
            iuSlTo.Value = 0;

            dgvKhatList.ItemsSource = null;
            KhatianTransList1.Clear();

            // cmbRSNum must have a selected value here, or ToString throws.
            string ParaRs1 = cmbRSNum.SelectedValue.ToString();
            string ParaMouza1 = autoMouzaSearch.SelectedValue == null ? "" : autoMouzaSearch.SelectedValue.ToString();
            string ParaSheet1 = autoSheetSearch.SelectedValue == null ? "" : autoSheetSearch.SelectedValue.ToString();

            if (ParaMouza1.Length == 0) return;

            string ParaLandTypeFilter1 = ((ComboBoxItem)cmbLanTypeFilter.SelectedItem).Tag.ToString();
            // The "00" land-type tag and an empty status text are both sent as "%" rather than as
            // a specific value.
            ParaLandTypeFilter1 = ParaLandTypeFilter1 == "00" ? "%" : ParaLandTypeFilter1;

            string ParaKhatStatus1 = ((ComboBoxItem)cmbKhatStatusFilter.SelectedItem).Content.ToString().Trim();
            ParaKhatStatus1 = ParaKhatStatus1.Length == 0 ? "%" : ParaKhatStatus1;

            // Logging happens only when AppUserLogLevel is above zero.
            if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর খতিয়ানসমুহের তালিকা দৃশ্য/প্রিন্ট করা হয়েছে।");

            ProcessAccessParams BeforeAccess1 = uimLinf1.SetParamShowKhatianTransList(WpfProcessClass.AppComCode, ParaRs1, ParaMouza1, ParaSheet1, ParaLandTypeFilter1, ParaKhatStatus1);

            DataSet GetDataSet1;
            GetDataSet1 = WpfProcessClass.GetLmsDataSet(BeforeAccess1);

            if (GetDataSet1 == null) return;
            if (GetDataSet1.Tables[0].Rows.Count == 0) return;

            // Table 0 of the result is mapped row by row into RptKhatianList1 items.
            KhatianTransList1 = AppCustomFunctions.DataTableToList<RptKhatianList1>(GetDataSet1.Tables[0]).ToList();

            decimal MouzaTotalArea1 = KhatianTransList1.Sum(x => x.tkpltarea);

            // The total is split at the '.' into an acre part and the first four decimal digits,
            // which are truncated rather than rounded. For example, 12.34567 shows 12 and 3456.
            // This needs the decimal text to contain a '.' followed by at least four digits.
            string[] MouzaTotalAreaStr1 = MouzaTotalArea1.ToString().Split('.');

            txtbTotalLand.Text = "এই মৌজায় এ পর্যন্ত এন্ট্রিকৃত সর্বমোট জমির পরিমাণ = " + AppCustomFunctions.UnicodeNumEng2Ban(MouzaTotalAreaStr1[0]) + " একর " + AppCustomFunctions.UnicodeNumEng2Ban(MouzaTotalAreaStr1[1].Substring(0, 4)) + " শতাংশ";

            // KhatianTransListView iuFrom Value Specification;
            iuSlFrom.Minimum = 1;
            // The serial pickers are bounded to 1..Count and preset to cover the whole list.
            iuSlFrom.Maximum = KhatianTransList1.Count;

            iuSlTo.Minimum = 1;
            iuSlTo.Maximum = KhatianTransList1.Count;

            iuSlFrom.Value = 1;
            iuSlTo.Value = KhatianTransList1.Count;
        }

        /// <summary>
        /// On Enter, any pending cell and row edits are committed, and the key is marked handled so
        /// the DataGrid does not move to the next row. KeyUp still fires afterwards and opens the
        /// khatian.
        /// </summary>
        private void DgvKhatList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    {
                        dgvKhatList.CommitEdit(DataGridEditingUnit.Cell, false);
                        dgvKhatList.CommitEdit(DataGridEditingUnit.Row, false);

                        e.Handled = true;

                        break;
                    }
                default:
                    break;
            }
        }

        private void DgvKhatList_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter and Space reuse the double-click path; the event args are passed as null
            // because that handler never reads them.
            if (e.Key == Key.Return || e.Key == Key.Space) DgvKhatList_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Opens the selected row's khatian, identified by its trimmed RS number, unitcod and
        /// khatian number. It does nothing when no list is bound or no row is selected.
        /// </summary>
        private void DgvKhatList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvKhatList.ItemsSource == null) return;
            if (dgvKhatList.SelectedItem == null) return;

            RptKhatianList1 AKhatianList1 = (RptKhatianList1)dgvKhatList.SelectedItem;

            string ParaRsNum = AKhatianList1.rsnum.Trim();
            string ParaMouza = AKhatianList1.unitcod.Trim();
            string ParaKhatNum = AKhatianList1.khtnum.Trim();
            
            ViewPrintKhatian01(ParaRsNum, ParaMouza, ParaKhatNum);
        }

        /// <summary>
        /// Each edit re-filters the land-use list against the trimmed text.
        /// </summary>
        private void TxtLandUse_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterLandUseCode(txtLandUse.Text.Trim());
        }

        /// <summary>
        /// Gaining focus shows the land-use list already filtered by the current text.
        /// </summary>
        private void TxtLandUse_GotFocus(object sender, RoutedEventArgs e)
        {
            GridList.Visibility = Visibility.Visible;

            FilterLandUseCode(txtLandUse.Text.Trim());
        }

        private void lstItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space) lstItem_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Copies the chosen land use into the plot form: the description into the text box, lucode
        /// into Tag, and the two type labels. Setting the text re-triggers the filter through
        /// TextChanged.
        /// </summary>
        private void lstItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lstItem.ItemsSource == null) return;

            RptLandUseList1 ALandUseListView = (RptLandUseList1)lstItem.SelectedItem;

            if (ALandUseListView == null) return;
            
            txtLandUse.Text = ALandUseListView.ludesc.Trim();

            txtLandUse.Tag = ALandUseListView.lucode;

            lblLUType1.Content = ALandUseListView.mluname;
            lblLUType2.Content = ALandUseListView.lutype;

            // A keyboard or mouse pick closes the list and moves on to the total plot area. A code
            // call with a null sender leaves the list and the focus as they are.
            if (sender != null)
            {
                GridList.Visibility = Visibility.Collapsed;

                txtTPlotArea.Focus();
            }
        }

        /// <summary>
        /// The query text is converted with UnicodeNumEng2Ban so that its digits match the stored
        /// ludesc form. Contains is case-sensitive, and an empty query matches every category, so
        /// clearing the box lists all categories sorted by luname.
        /// </summary>
        private void FilterLandUseCode(string ludesc1)
        {
            lstItem.ItemsSource = null;

            ludesc1 = AppCustomFunctions.UnicodeNumEng2Ban(ludesc1);

            lstItem.ItemsSource = WpfProcessClass.LandUseCategoryList.FindAll(x => x.ludesc.Contains(ludesc1)).OrderBy(x => x.luname).ToList();
        }

        private void StkpPlotNumEntry2_GotFocus(object sender, RoutedEventArgs e)
        {
            // Moving focus to another plot area hides the land-use list.
            GridList.Visibility = Visibility.Collapsed;
        }

        private void StkpPlotGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            GridList.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Validates the selection, asks for confirmation and submits the khatian to the next
        /// stage. A missing mouza selection makes SelectedValue.ToString throw, which the catch
        /// turns into the generic failure message.
        /// </summary>
        private void BtnFinalUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Khatian No. & KhatStatus validation;
                string CurrRs1 = cmbRSNum.SelectedValue.ToString();
                string CurrMouza1 = autoMouzaSearch.SelectedValue.ToString();
                // The khatian number goes to the database in UnicodeNumBan2Eng form and is
                // converted back with UnicodeNumEng2Ban only for the messages.
                string CurrKhatNum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
                string CurrKhatNum2 = AppCustomFunctions.UnicodeNumEng2Ban(CurrKhatNum1);
                string CurrKhatStatus1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();

                if ((CurrMouza1.Length == 0 || CurrKhatNum1.Length == 0))
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show("পরবর্তী স্তরে সাবমিটের জন্য পর্যাপ্ত তথ্য দেওয়া নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    return;
                }

                // The dialog defaults to Cancel, and any answer other than Yes aborts with no
                // database call.
                MessageBoxResult ConfirmResult1 = Xceed.Wpf.Toolkit.MessageBox.Show("আপনি কি খভিয়ান নং - " + CurrKhatNum2 + " পরবর্তী স্তরে সাবমিট করতে চান?", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);

                if (ConfirmResult1 != MessageBoxResult.Yes) return;

                // The selected status is passed as both the current and the new status.
                bool UpdateDone1 = FinalKhatianUpdate(CurrRs1, CurrMouza1, CurrKhatNum1, CurrKhatStatus1, CurrKhatStatus1);

                if (UpdateDone1)
                {
                    // After a successful submit the button is disabled, so the same khatian cannot
                    // be submitted again from this screen state.
                    btnFinalUpdate.IsEnabled = false;

                    Xceed.Wpf.Toolkit.MessageBox.Show(CurrKhatStatus1 + " -এর এন্ট্রি পরবর্তী স্তরের জন্য সঠিকভাবে সাবমিট করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                }
                else
                {
                    // The first database error is shown when one was recorded; otherwise a generic
                    // failure message is shown.
                    Xceed.Wpf.Toolkit.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList != null && WpfProcessClass.DatabaseErrorInfoList.Count > 0 ? WpfProcessClass.DatabaseErrorInfoList[0].errormessage : "প্রক্রিয়াটি যথাযথভাবে সম্পন্ন করা সম্ভব হয়নি।\nঅনুগ্রহ করে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }
            }
            catch (Exception)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("প্রক্রিয়াটি যথাযথভাবে সম্পন্ন করা সম্ভব হয়নি।\nঅনুগ্রহ করে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Runs two database requests in order: a backup of the khatian, then the status update. A
        /// null DataSet from either request, or any exception, returns false. A failed backup means
        /// the status update is never sent. The defaults "XXXXXX" and "XXXXXXXXX" apply only when
        /// arguments are omitted.
        /// </summary>
        private bool FinalKhatianUpdate(string rsnum1a = "XXXXXX", string unitcod1a = "XXXXXXXXX", string khatnum1a = "XXXXXX", string khtstatus1a = "XXXXXX", string khtstatus1n = "XXXXXX")
        {
            try
            {
                string khatnum1n = AppCustomFunctions.UnicodeNumEng2Ban(khatnum1a);

                // Create a Backup before Update Khatian Status;
                string rmrkback1 = WpfProcessClass.SignedInUserList[0].signinnam.Trim() + " : " + ZilaThanaMouzaName1 + " -এর " + khtstatus1a + " খতিয়ান নম্বর - " + khatnum1n + " -এর তথ্য পরবর্তী স্তরে সাবমিটের পূর্বে Backup করা হয়েছে";

                // The backup remark names the signed-in user and the location, so SignedInUserList
                // must hold at least one entry, or the catch returns false.
                ProcessAccessParams BeforeAccess1 = uimLinf1.SetParamForBackupKhatianInfo(WpfProcessClass.AppComCode, rsnum1a, unitcod1a, khatnum1a, rmrkback1, usrid1, usrses1, termid1);

                DataSet GetDataSet1 = WpfProcessClass.GetLmsDataSet(BeforeAccess1);

                if (GetDataSet1 == null)
                {
                    return false;
                }

                // Update Khatian Main Status;
                ProcessAccessParams BeforeAccess2 = uimLinf1.SetParamForFinalUpdateKhatianStatus(WpfProcessClass.AppComCode, rsnum1a, unitcod1a, khatnum1a, khtstatus1a, usrid1, usrses1, termid1, khtstatus1n);

                // Only a null result counts as failure; an empty DataSet is treated as success.
                DataSet GetDataSet2 = WpfProcessClass.GetLmsDataSet(BeforeAccess2);

                if (GetDataSet2 == null)
                {
                    return false;
                }

                // Log Creation;
                if (WpfProcessClass.AppUserLogLevel > 0)
                {
                    // The log line is written only after both requests return a DataSet and uses
                    // the new status.
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর " + khtstatus1n + " খতিয়ান নম্বর - " + khatnum1n + " -এর তথ্য পরবর্তী স্তরের জন্য সঠিকভাবে সাবমিট করা হয়েছে।");
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads one khatian of version khtver1 and appends its plots and owners to
        /// BkpKhatPlotList1 and BkpKhatOwnerList1. Table 0 gives the status, table 1 the plots and
        /// table 2 the owners. It returns false when the mouza, khatian or sheet is empty, or when
        /// no main row comes back. The lists are not cleared, so repeated calls add the same rows
        /// again.
        /// </summary>
        private bool ShowIndividualKhatian_Backup1(string khtver1 = "DATA1")
        {
            string CurrRs1 = cmbRSNum.SelectedValue.ToString();
            string CurrMouza1 = autoMouzaSearch.SelectedValue == null ? "" : autoMouzaSearch.SelectedValue.ToString();
            string CurrKhatNum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            string CurrSheet1 = autoSheetSearch.SelectedValue == null ? "" : autoSheetSearch.SelectedValue.ToString();

            if (CurrMouza1.Length == 0 || CurrKhatNum1.Length == 0 || CurrSheet1.Length == 0) return false;

            ProcessAccessParams GetNewKhatianInfo1 = uimLinf1.SetParamShowKhatianInfo(WpfProcessClass.AppComCode, khtver1, CurrRs1, CurrMouza1, CurrKhatNum1, CurrSheet1);

            DataSet KhatianWithLog1 = WpfProcessClass.GetLmsDataSet(GetNewKhatianInfo1);

            if (KhatianWithLog1 == null)
            {
                // A null result shows the first recorded database error, if any, before returning
                // false.
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }

                return false;
            }
            else if (KhatianWithLog1.Tables[0].Rows.Count == 0) return false;

            // KhatianMain
            DataRow dRow1 = KhatianWithLog1.Tables[0].Rows[0];

            //Khatian Transaction;          
            string khatstatus1 = dRow1["khtstatus"].ToString();

            // KhatianPlot List
            foreach (DataRow dRow in KhatianWithLog1.Tables[1].Rows)
            {
                // Each plot is stored with pltver 0 and carries the khatian's status. Areas are
                // formatted with thousands separators and four decimals, e.g. 1234.5 becomes
                // "1,234.5000", and the share uses three decimals.
                KhatPlotListViewItem AKhatPlotListViewItem1 = new KhatPlotListViewItem
                {
                    rsnum = dRow["rsnum"].ToString(),
                    unitcod = dRow["unitcod"].ToString(),
                    khtnum = dRow["khtnum"].ToString(),

                    slnum = AppCustomFunctions.UnicodeNumEng2Ban(dRow["slnum"].ToString()),
                    pltnum = AppCustomFunctions.UnicodeNumEng2Ban(dRow["pltnum"].ToString()),
                    pltver = 0,

                    kriuse = dRow["kriuse"].ToString(),
                    nkriuse = dRow["nkriuse"].ToString(),

                    lutype = dRow["lutype"].ToString(),
                    lucode = dRow["lucode"].ToString(),
                    luname = dRow["luname"].ToString(),

                    tpltarea = AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", dRow["tpltarea"])),
                    khtshare = AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", dRow["khtshare"])),
                    kpltarea = AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", dRow["kpltarea"])),
                    kpltrmrk = dRow["kpltrmrk"].ToString().Trim(),

                    skhtnum = dRow["skhtnum"].ToString().Trim(),
                    spltnum = dRow["spltnum"].ToString().Trim(),
                    cpltnum = dRow["cpltnum"].ToString().Trim(),

                    // Additional Fields
                    khtstatus = khatstatus1,
                };

                // Appended after any rows already held from earlier calls.
                BkpKhatPlotList1.Add(AKhatPlotListViewItem1);
            }

            // KhatianOwner List
            foreach (DataRow dRow in KhatianWithLog1.Tables[2].Rows)
            {
                // Each owner is stored with ownver 0, every field colour is set to DarkBlue, and
                // the area is formatted with three decimals.
                KhatOwnerListViewItem AKhatOwnerListViewItem1 = new KhatOwnerListViewItem
                {
                    rsnum = dRow["rsnum"].ToString(),
                    unitcod = dRow["unitcod"].ToString(),
                    khtnum = dRow["khtnum"].ToString(),

                    ownrgrp = AppCustomFunctions.UnicodeNumEng2Ban(dRow["ownrgrp"].ToString()),
                    ownrnum = AppCustomFunctions.UnicodeNumEng2Ban(dRow["ownrnum"].ToString()),
                    ownver = 0,
                    
                    ownname = dRow["ownname"].ToString(),
                    gender = dRow["gender"].ToString(),

                    nidnum = dRow["nidnum"].ToString(),
                    bregnum = dRow["bregnum"].ToString(),

                    fathernam = dRow["fathernam"].ToString(),
                    mothernam = dRow["mothernam"].ToString(),
                    spousenam = dRow["spousenam"].ToString(),

                    phone01 = dRow["phone01"].ToString(),
                    address01 = dRow["address01"].ToString(),

                    ownrarea = AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", dRow["ownrarea"])),

                    ownname_color = "DarkBlue",
                    gender_color = "DarkBlue",
                    nidnum_color = "DarkBlue",
                    bregnum_color = "DarkBlue",
                    fathernam_color = "DarkBlue",
                    mothernam_color = "DarkBlue",
                    ownrarea_color = "DarkBlue",
                    spousenam_color = "DarkBlue",
                    phone01_color = "DarkBlue",
                    address01_color = "DarkBlue",

                    // Additional Fields
                    khtstatus = khatstatus1,            
                };

                BkpKhatOwnerList1.Add(AKhatOwnerListViewItem1);
            }

            // Reached only when the main row exists, even if the plot and owner tables are empty.
            return true;
        }
    }
}
