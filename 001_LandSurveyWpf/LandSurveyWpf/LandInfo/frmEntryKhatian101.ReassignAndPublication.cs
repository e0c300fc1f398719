/*
 * Handles khatian renumbering, links, number replacement and the publication stages for the loaded
 * mouza, working on the shared in-memory list KhatianTransList1 and the row marks (mark1) held in
 * it. Each server-side action reads the RS number from cmbRSNum and the unit code from
 * autoMouzaSearch, builds parameters through uimLinf1 and runs them with
 * WpfProcessClass.GetLmsDataSet. A null DataSet from that call is treated as failure. After a
 * successful call, the list is reloaded through BtnFilterList_Click or ChkPrevKhatList_Click. The
 * status change of marked rows runs on bgWorker1. The click handler hands the worker its inputs
 * through the Selected* fields. Pause and stop work through _pauseEvent and bgWorker1
 * cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using LandSurveyUil;
using LandSurveyCal;
using static LandSurveyCal.AppReportClasses;
using static LandSurveyCal.AppCustomClasses;
using LandSurveyWpf.UserControls;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101 : UserControl
    {
        private void BtnReasignKhat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The filters are reset to their first entries, and the filter handler is run,
                // before any rows are read. Renumbering then works on the list those selections
                // produce.
                cmbLanTypeFilter.SelectedIndex = 0;
                cmbKhatStatusFilter.SelectedIndex = 0;
                BtnFilterList_Click(null, null);

                MessageBoxResult result = MessageBox.Show("খসড়া প্রকাশনা সম্পাদনে আপনি কি নিশ্চিত?", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (result != MessageBoxResult.Yes) { return; }

                if (WpfProcessClass.AppUserLogLevel > 0) { WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর খসড়া প্রকাশনা সম্পাদনের কার্য্যক্রম শুরু।", null); }

                List<RptKhatianList1> KhatianTransList11 = new List<RptKhatianList1>();
                // The ltcode "02" rows keep their numbers. Every other row gets a new number,
                // handed out in owner-name order.
                List<RptKhatianList1> PSList11 = KhatianTransList1.FindAll(x => x.ltcode != "02").OrderBy(y => y.ownname).ToList();
                List<RptKhatianList1> PSList21 = KhatianTransList1.FindAll(x => x.ltcode == "02").ToList();

                // Bengali digits are turned into ASCII first. The "0" prefix makes an empty box
                // parse as 0, so it fails the check below instead of throwing. For example, ""
                // becomes "0" and gives 0, while "15" becomes "015" and gives 15. Non-digit input
                // throws, and the catch block reports it.
                int newkhat1 = int.Parse("0" + AppCustomFunctions.UnicodeNumBan2Eng(txtLinkKhtNum.Text.Trim()));
                List<RptKhatianList1> PSList22 = KhatianTransList1.FindAll(x => x.ltcode == "02" && x.khtnum.Trim() == newkhat1.ToString());
                // The start number must be non-zero and must not already belong to an ltcode "02"
                // row.
                if (newkhat1 == 0 || PSList22.Count > 0)
                {
                    MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }

                // The new numbers run up from the start number. For example, with start 15 and
                // three rows A, B and C sorted by owner, the rows get 15, 16 and 17, and each
                // entry keeps the old number in ekhtnum. If any number in the run is already held
                // by an ltcode "02" row, the whole action stops before anything is sent to the
                // server.
                foreach (RptKhatianList1 KhatList in PSList11)
                {
                    string khatnum11 = newkhat1.ToString().Trim();
                    List<RptKhatianList1> PSList23 = PSList21.FindAll(x => x.khtnum.Trim() == khatnum11);
                    if (PSList23.Count > 0)
                    {
                        MessageBox.Show("তথ্য বিভ্রাটের কারনে সংরক্ষণ করা যাচ্ছে না।\nতথ্যাদি পরিক্ষা ও সংশোধন করে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        return;
                    }
                    KhatianTransList11.Add(new RptKhatianList1 {
                        khtnum = khatnum11,
                        ekhtnum = KhatList.khtnum.Trim(),
                    });

                    newkhat1 += 1;
                }

                string rsnum11 = cmbRSNum.SelectedValue.ToString();
                string unitcod11 = autoMouzaSearch.SelectedValue.ToString();
                if (unitcod11.Length == 0)
                {
                    MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }

                // The whole old-to-new mapping is sent in one call, so the server receives the
                // complete run or nothing from this handler.
                ProcessAccessParams pap11 = uimLinf1.SetParamForReassignPrimaryKhatianNum(WpfProcessClass.AppComCode, rsnum11, unitcod11, KhatianTransList11);
                DataSet DS11 = WpfProcessClass.GetLmsDataSet(pap11, "CLASS");
                if (DS11 == null)
                {
                    // A message is shown only when the error list has an entry. Otherwise the
                    // handler returns without telling the user anything.
                    if (WpfProcessClass.DatabaseErrorInfoList.Count > 0) MessageBox.Show("তথ্য বিভ্রাটের কারনে সংরক্ষণ করা যাচ্ছে না।\nতথ্যাদি পরিক্ষা ও সংশোধন করে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }
                // Passes the real checkbox as sender, so the previous-list handler runs with its
                // current checked state and reloads the list.
                ChkPrevKhatList_Click(chkPrevKhatList, null);

                if (WpfProcessClass.AppUserLogLevel > 0) { WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর খসড়া প্রকাশনা সম্পাদনের কার্য্যক্রম শেষ।", null); }
                MessageBox.Show("তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
            catch (Exception)
            {
                MessageBox.Show("তথ্য সংরক্ষণ প্রক্রিয়া সম্পন্ন হয় নাই। পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        private void ChkAlldgvKhatList_Click(object sender, RoutedEventArgs e)
        {
            // Detaching the grid while marks change, then reattaching it and calling Refresh,
            // makes the grid show the new mark1 values.
            dgvKhatList.ItemsSource = null;

            // The header checkbox state gives the mark value: 1 when checked and 0 otherwise. Only
            // rows whose 1-based position falls inside the inclusive iuSlFrom..iuSlTo range
            // receive it.
            int markallchkin = ((CheckBox)sender).IsChecked == true ? 1 : 0;
            int slfrom = iuSlFrom.Value.Value;
            int slto = iuSlTo.Value.Value;

            int slx = 1;
            foreach (RptKhatianList1 KhatList in KhatianTransList1)
            {
                // Rows outside the range are always cleared. For example, with range 3 to 5 and
                // the box checked, only rows 3, 4 and 5 end up marked, even if others were marked
                // before.
                KhatList.mark1 = 0;
                if (slx >= slfrom && slx <= slto) KhatList.mark1 = markallchkin;

                slx++;
            }

            dgvKhatList.ItemsSource = KhatianTransList1;
            dgvKhatList.Items.Refresh();
        }

        private void BtnKhatLink_Click(object sender, RoutedEventArgs e)
        {
            string newKhatnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtLinkKhtNum.Text.Trim());
            // PSList1 is a separate list, so the marked rows survive the Clear of
            // KhatianTransList1 below.
            List<RptKhatianList1> PSList1 = KhatianTransList1.FindAll(x => x.mark1 > 0).ToList();

            if (newKhatnum1.Length == 0 || PSList1.Count == 0) return;
            dgvKhatList.ItemsSource = null;
            KhatianTransList1.Clear();

            string rsnum11 = cmbRSNum.SelectedValue.ToString();

            string unitcod11 = "";
            if (autoMouzaSearch.SelectedValue != null) unitcod11 = autoMouzaSearch.SelectedValue.ToString();
            if (unitcod11.Length == 0) return;

            // The action depends only on the sender's name. The button named btnRemoveKhatLink
            // removes links, and any other button wired here adds them.
            string addRemoveLink1 = ((Button)sender).Name == "btnRemoveKhatLink" ? "REMOVELINK" : "ADDLINK";
            // Every marked row is linked to, or unlinked from, the khatian number typed in
            // txtLinkKhtNum, in one server call.
            ProcessAccessParams pap1 = uimLinf1.SetParamForUpdateKhatianLinks(WpfProcessClass.AppComCode, rsnum11, unitcod11, newKhatnum1, PSList1, addRemoveLink1);
            DataSet DS1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (DS1 == null) return;

            // Reloads the list from the server, because KhatianTransList1 was cleared above.
            BtnFilterList_Click(null, null);
        }

        private void BtnReplaceKhatNum_Click(object sender, RoutedEventArgs e)
        {
            // Both numbers are converted to ASCII digits before they go to the server. Nothing
            // happens unless both boxes hold text.
            string existKhatnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtExistKhtNum.Text.Trim());
            string renamedKhatnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtRenamedKhtNum.Text.Trim());

            if (existKhatnum1.Length == 0 || renamedKhatnum1.Length == 0) return;
            KhatianTransList1.Clear();

            string rsnum11 = cmbRSNum.SelectedValue.ToString();

            string unitcod11 = "";
            if (autoMouzaSearch.SelectedValue != null) unitcod11 = autoMouzaSearch.SelectedValue.ToString();
            if (unitcod11.Length == 0) return;

            ProcessAccessParams pap1 = uimLinf1.SetParamForReplaceKhatianNumber(WpfProcessClass.AppComCode, rsnum11, unitcod11, existKhatnum1, renamedKhatnum1);
            DataSet DS1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");

            if (DS1 == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                {
                    // Shows the first message in the database error list, when there is one.
                    MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
                return;
            }

            BtnFilterList_Click(null, null);

            dgvKhatList.ItemsSource = null;
            // After the reload, the grid selects and scrolls to the first row carrying the new
            // number. If no row matches, the list is simply bound again.
            var x = KhatianTransList1.FindAll(y => y.khtnum == renamedKhatnum1);
            var rowIndex = x.Count > 0 ? KhatianTransList1.IndexOf(x[0]) : -1;
            if (rowIndex >= 0)
            {
                dgvKhatList.ItemsSource = KhatianTransList1;
                dgvKhatList.SelectedIndex = rowIndex;
                var item = dgvKhatList.Items[rowIndex] as RptKhatianList1;
                dgvKhatList.ScrollIntoView(item);
            }
            else dgvKhatList.ItemsSource = KhatianTransList1;
            // The input boxes are cleared only after a successful replace. On failure they keep
            // their values so the user can correct them.
            txtExistKhtNum.Text = "";
            txtRenamedKhtNum.Text = "";
        }

        private void CmbKhatStatusFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The filter combo takes on the foreground colour of the item chosen in it. This
            // assumes every item is a ComboBoxItem.
            cmbKhatStatusFilter.Foreground = ((ComboBoxItem)(cmbKhatStatusFilter.SelectedItem)).Foreground;
        }

        private void btnFinalPubKhat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                cmbLanTypeFilter.SelectedIndex = 0;
                cmbKhatStatusFilter.SelectedIndex = 0;

                // Only marked rows that already carry the status written by the bgWorker1 step are
                // published. Marking a row alone is not enough.
                List<RptKhatianList1> KhatianTransList11 = KhatianTransList1.FindAll(x => x.mark1 == 1 && x.khtstatus == "চূড়ান্ত প্রকাশনা স্তর").ToList();
                if (KhatianTransList11.Count == 0) 
                {
                    MessageBox.Show("চূড়ান্ত প্রকাশনার জন্য পর্যাপ্ত তথ্য পাওয়া যায় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }
                MessageBoxResult result = MessageBox.Show("চূড়ান্ত প্রকাশনা সম্পাদনে আপনি কি নিশ্চিত?", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (result != MessageBoxResult.Yes) { return; }

                if (WpfProcessClass.AppUserLogLevel > 0) { WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর চূড়ান্ত প্রকাশনা সম্পাদনের কার্য্যক্রম শুরু।", null); }

                string rsnum11 = cmbRSNum.SelectedValue.ToString();
                string unitcod11 = autoMouzaSearch.SelectedValue.ToString();
                if (unitcod11.Length == 0)
                {
                    MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }

                // All qualifying rows go to the server together in one publication call.
                ProcessAccessParams pap1 = uimLinf1.SetParamForKhatianFinalPublication(WpfProcessClass.AppComCode, rsnum11, unitcod11, KhatianTransList11);
                DataSet DS1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
                if (DS1 == null)
                {
                    if (WpfProcessClass.DatabaseErrorInfoList.Count > 0) MessageBox.Show("তথ্য বিভ্রাটের কারনে সংরক্ষণ করা যাচ্ছে না।\nতথ্যাদি পরিক্ষা ও সংশোধন করে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }
                // Reloads the list after publication, as the reassign handler does.
                ChkPrevKhatList_Click(chkPrevKhatList, null);

                if (WpfProcessClass.AppUserLogLevel > 0) { WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর এই পর্যায়ের আংশিক চূড়ান্ত প্রকাশনা সম্পাদনের কার্য্যক্রম সম্পন্ন ।", null); }
                MessageBox.Show("তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
            catch (Exception)
            {
                MessageBox.Show("তথ্য সংরক্ষণ প্রক্রিয়া সম্পন্ন হয় নাই। পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        private void btnMarkDraft2Final_Click(object sender, RoutedEventArgs e)
        {
            // Only marked rows whose status matches the one bgWorker1_DoWork filters on can be
            // moved. Checking here lets the user get an error before the progress panel opens.
            List<RptKhatianList1> KhatianTransList11 = KhatianTransList1.FindAll(x => x.mark1 == 1 && x.khtstatus == "খসড়া প্রকাশনা সম্পাদিত").ToList();
            if (KhatianTransList11.Count == 0)
            {
                MessageBox.Show("চূড়ান্ত প্রকাশনা সম্পাদনের পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }

            MessageBoxResult result = MessageBox.Show("চূড়ান্ত প্রকাশনা স্তর -এ সংরক্ষণ প্রক্রিয়া সম্পাদনে আপনি কি নিশ্চিত?", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
            if (result != MessageBoxResult.Yes) { return; }

            GridProgressBar.Visibility = Visibility.Visible;
            txtbBwTitle1.Text = "\"খসড়া প্রকাশনা সম্পাদিত\" থেকে \"চূড়ান্ত প্রকাশনা স্তর\" -এ সংরক্ষণ প্রক্রিয়া।";
            // The values are copied into fields while still on the UI thread. The worker reads
            // these fields and never touches the WPF controls, which belong to the UI thread.
            SelectedRsNum1 = cmbRSNum.SelectedValue.ToString();
            SelectedUnitCode1 = autoMouzaSearch.SelectedValue.ToString();
            SelectedKhtStatus1 = ((ComboBoxItem)(cmbKhatStatus.SelectedItem)).Content.ToString().Trim();

            // BwIsStarted stops a second run while one is in progress. Removing the handler before
            // adding it keeps bgWorker1_DoWork attached exactly once, however often this button is
            // clicked.
            if (!BwIsStarted)
            {
                BwIsStarted = true;
                bgWorker1.DoWork -= bgWorker1_DoWork;
                bgWorker1.DoWork += bgWorker1_DoWork;
                if (!(bgWorker1.IsBusy))
                {
                    bgWorker1.RunWorkerAsync();
                }
            }
        }

        private void bgWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw1 = sender as BackgroundWorker;

            string rsnum11 = SelectedRsNum1;
            string unitcod11 = SelectedUnitCode1;
            string khtstatus2 = SelectedKhtStatus1;

            // The worker does nothing unless the form is at entry step 5 and the status chosen in
            // cmbKhatStatus equals the target status.
            if (EntryEditStep1 != 5 || khtstatus2 != "চূড়ান্ত প্রকাশনা স্তর") return;
            string khtstatus1 = "খসড়া প্রকাশনা সম্পাদিত";

            List<RptKhatianList1> PSList1 = KhatianTransList1.FindAll(x => x.mark1 == 1 && x.khtstatus.Trim() == khtstatus1).ToList();
            int x1 = 1;
            int lentot = PSList1.Count;
            foreach (var item1 in PSList1)
            {
                // Blocks for as long as _pauseEvent is reset, which is how pausing works. The
                // shutdown check uses a zero timeout, so it only polls and never waits.
                _pauseEvent.WaitOne(Timeout.Infinite);
                if (_shutdownEvent.WaitOne(0))
                {
                    break;
                }
                // Cancellation is checked once per row, so the row currently being processed
                // always finishes before the loop stops.
                if (bw1.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                string khatnum1 = item1.khtnum.Trim();
                string khatnum2 = AppCustomFunctions.UnicodeNumEng2Ban(khatnum1);
                // The log entry is written before FinalKhatianUpdate runs, for every row
                // processed.
                if (WpfProcessClass.AppUserLogLevel > 0) { WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর " + khtstatus1 + " খতিয়ান নম্বর - " + khatnum2 + " -এর তথ্য সরাসরি চূড়ান্ত প্রকাশনা স্তর-এ সঠিকভাবে সাবমিট করা হয়েছে।", null); }

                bool updok1 = FinalKhatianUpdate(rsnum11, unitcod11, khatnum1, khtstatus1, khtstatus1);


                // The row is looked up again by serial number. Only a successful update changes
                // its status to the target and clears its mark, so failed rows stay marked and
                // keep their old status.
                List<RptKhatianList1> PSList2 = KhatianTransList1.FindAll(y => y.slnum.Trim() == item1.slnum.Trim());
                if (updok1)
                {
                    PSList2[0].khtstatus = khtstatus2;
                    PSList2[0].mark1 = 0;
                }

                Thread.Sleep(500);
                // Integer progress percentage. For example, three rows report 33, then 66, then
                // 100. An empty list never enters the loop, so the division by zero cannot occur.
                bw1.ReportProgress(100 * x1 / lentot);
                ++x1;
                e.Result = 500;
            }
        }

        /// <summary>
        /// BackgroundWorker raises this event on the thread that started it, so the handler can
        /// update the controls directly.
        /// </summary>
        private async void bgWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                txtProgress.Text = "প্রক্রিয়াটি বন্ধ আছে।";
            }
            else if (e.Error != null)
            {
                txtProgress.Text = "Error: " + e.Error.Message;
            }
            else
            {
                txtProgress.Text = "প্রক্রিয়াটি সম্পন্ন হয়েছে।";
            }

            BwIsStarted = false;
            // The panel stays visible for three seconds so the result text can be read. It is
            // hidden only if no new run started during that wait.
            await System.Threading.Tasks.Task.Delay(3000);
            if (!BwIsStarted) GridProgressBar.Visibility = Visibility.Collapsed;

            // The worker changed row status and mark values in place, so the grid is refreshed to
            // show them.
            dgvKhatList.Items.Refresh();
        }
        private void bgWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread for each ReportProgress call and shows the percentage on both
            // the bar and the text.
            progBar1.Value = e.ProgressPercentage;
            txtProgress.Text = e.ProgressPercentage.ToString() + "%";
        }

        private void btnBwStop_Click(object sender, RoutedEventArgs e)
        {
            if (bgWorker1.IsBusy)
            {
                // Setting the pause event first wakes a paused worker. Without it, the worker
                // would stay blocked in WaitOne and would never see the cancellation request.
                _pauseEvent.Set();
                bgWorker1.CancelAsync();

                // The panel is reset at once, without waiting for the worker. RunWorkerCompleted
                // still runs later, when the current row finishes.
                progBar1.Value = 0;
                BwIsStarted = false;

                GridProgressBar.Visibility = Visibility.Collapsed;
            }
            else txtbBwStatus.Text = "প্রক্রিয়াটি আরম্ভ হয় নাই।";
        }

        private void btnBwPause_Click(object sender, RoutedEventArgs e)
        {
            if (bgWorker1.IsBusy)
            {
                // When BwIsPaused is true, the event is set and the worker continues. Otherwise
                // the event is reset, and the worker stops at the top of its next row.
                if (BwIsPaused)
                {
                    txtbBwStatus.Text = "প্রক্রিয়া চলমান আছে।";
                    btnBwPause.Content = "সাময়িক বন্ধ";
                    _pauseEvent.Set();
                }
                else
                {
                    txtbBwStatus.Text = "প্রক্রিয়াটি সাময়িক বন্ধ আছে।";
                    btnBwPause.Content = "পুনরায় চালু";
                    _pauseEvent.Reset();
                }
            }
            else txtbBwStatus.Text = "প্রক্রিয়াটি আরম্ভ হয় নাই।";
        }
        private void chkAllKhatRmrk_Click(object sender, RoutedEventArgs e)
        {
            // The remarks grid is cleared first, so unchecking the box leaves it empty and hidden.
            dgvAllKhatRmrk.ItemsSource = null;
            stkpAllKhatRmrk.Visibility = chkAllKhatRmrk.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            if (chkAllKhatRmrk.IsChecked != true) { return; }

            string rsnum11 = cmbRSNum.SelectedValue.ToString();
            string unitcod11 = autoMouzaSearch.SelectedValue == null ? "" : autoMouzaSearch.SelectedValue.ToString();
            // The khatian number is sent to the server with ASCII digits, while khatnum2 below
            // uses Bengali digits to match UserKhatList1.khtnumb.
            string khatnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            string selsheet = autoSheetSearch.SelectedValue == null ? "" : autoSheetSearch.SelectedValue.ToString();
            string selkhatstatus = ((ComboBoxItem)(cmbKhatStatus.SelectedItem)).Content.ToString().Trim();

            // The mouza, khatian number and sheet are all required for the remarks query.
            if (unitcod11.Length == 0 || khatnum1.Length == 0 || selsheet.Length == 0)
            {
                MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }

            string khatnum2 = AppCustomFunctions.UnicodeNumEng2Ban(txtKhtNum.Text.Trim());
            List<uimLisLandInfo.UserKhatListViewItem> PSList1 = UserKhatList1.FindAll(x => x.rsnum == rsnum11 && x.unitcod == unitcod11 && x.khtnumb.Trim() == khatnum2);

            // The "REMARKS" mode asks SetParamShowKhatianInfo for the remarks of one khatian on
            // the selected sheet.
            ProcessAccessParams pap1 = uimLinf1.SetParamShowKhatianInfo(WpfProcessClass.AppComCode, "REMARKS", rsnum11, unitcod11, khatnum1, selsheet);

            DataSet DS1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (DS1 == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                {
                    MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
                return;
            }

            // The first table of the result is bound through its default view.
            dgvAllKhatRmrk.ItemsSource = DS1.Tables[0].DefaultView;
        }
    }
}
