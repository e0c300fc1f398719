/*
 * Supports entering and editing a khatian's owners and plots. It can copy the owner list from
 * another khatian, check and add or edit plot rows in KhatPlotList1, and load a selected grid row
 * back into the input boxes for editing. It can also reset the whole form, and save the primary
 * details or the owner list through a database backup followed by an update. EntryEditStep1 is
 * stamped on each new row as its version, and only rows carrying the current value can be reopened
 * for editing or are sent when owners are saved. Numbers are kept in Bangla digits for display and
 * turned into ASCII digits before parsing or querying. The grids are unbound before each list
 * change and rebound after it.
 */
using LandSurveyCal;
using LandSurveyDal;
using LandSurveyRpt;
using LandSurveyUil;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Xceed.Wpf.Toolkit;
using static LandSurveyUil.uimLisLandInfo;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101
    {
        /// <summary>
        /// Replaces the current owner list with the owners of the khatian typed in
        /// txtKhatNameToCopy, which is read from the same RS number and mouza as the current one.
        /// Each copied owner is re-labelled with the current khatian number, so a later owner save
        /// stores them under this khatian.
        /// </summary>
        private void BtnCopyOwner_Click(object sender, RoutedEventArgs e)
        {
            // These calls assume a selected RS number, mouza and status, because a null
            // SelectedValue or SelectedItem would throw before the emptiness check below.
            var rsnum    = cmbRSNum.SelectedValue.ToString();
            var unitCode = autoMouzaSearch.SelectedValue.ToString();
            // Bangla digits are turned into ASCII digits so the query receives the khatian number
            // in the form the database lookups use elsewhere in this file.
            var khatNum  = AppCustomFunctions.UnicodeNumBan2Eng(txtKhatNameToCopy.Text.Trim());
            var khtstus  = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString();

            // Only the mouza code and the source khatian number are required. The RS number and
            // status come straight from their combo boxes.
            if (unitCode.Length == 0 || khatNum.Length == 0)
            {
                MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }

            // A null data set means the query failed. The first queued database error is shown if
            // there is one; otherwise the click ends silently and the existing owner list is left
            // untouched.
            var paramSetClass = uimLinf1.SetParamShowKhatianOwnerInfo(WpfProcessClass.AppComCode, rsnum, unitCode, khatNum);
            var dt            = WpfProcessClass.GetLmsDataSet(paramSetClass, "CLASS");
            if (dt == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                    MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }

            // The list is a plain List, which does not notify the grids of changes, so both grids
            // are unbound here and rebound after the refill to make them re-read it.
            dgvOwner.ItemsSource         = null;
            dgvPrimaryOwner.ItemsSource  = null;
            txtKhatNameToCopy.Text       = "";
            KhatOwnerList1.Clear();

            // The khatian number being edited, not the one copied from, goes into every new row.
            // For example, copying from khatian 25 while editing 40 yields rows whose khatian
            // number is 40.
            var dtKhatNum = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());

            foreach (DataRow dr in dt.Tables[0].Rows)
            {
                // Owner group and serial are shown in Bangla digits. The area is formatted with
                // thousands separators and three decimals before the digit conversion, so 1234.5
                // becomes 1,234.500 in Bangla digits. Each row gets EntryEditStep1 as its version,
                // which keeps it editable in this step.
                var khateeOwner = new KhatOwnerListViewItem(dr["rsnum"].ToString(), dr["unitcod"].ToString(), dtKhatNum,
                                        AppCustomFunctions.UnicodeNumEng2Ban(dr["ownrgrp"].ToString()), AppCustomFunctions.UnicodeNumEng2Ban(dr["ownrnum"].ToString()),
                                        EntryEditStep1, dr["ownname"].ToString().Trim(), dr["gender"].ToString().Trim(),
                                        dr["nidnum"].ToString(), dr["bregnum"].ToString().Trim(),
                                        dr["fathernam"].ToString().Trim(), dr["mothernam"].ToString().Trim(),
                                        dr["spousenam"].ToString().Trim(), dr["phone01"].ToString().Trim(),
                                        dr["address01"].ToString().Trim(), AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", dr["ownrarea"])), khtstus,
                                        "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "DarkBlue", "Collapsed");

                KhatOwnerList1.Add(khateeOwner);
            }

            // Invokes the total-area label's double-click handler directly after the list is
            // rebuilt.
            LblTotalOwnerAreaTitle_MouseDoubleClick(null, null);

            // The same list instance backs both the owner grid and the primary-tab owner grid, so
            // an edit in one list shows in both views after a rebind.
            dgvOwner.ItemsSource        = KhatOwnerList1;
            dgvPrimaryOwner.ItemsSource = KhatOwnerList1;

            BtnClearOwner_Click(null, null);
        }

        /// <summary>
        /// Accepts a plot number made only of ASCII digits, Bangla digits and '/', with '/' treated
        /// as a decimal point. The number must parse and be greater than zero. For example, "১২/৩"
        /// becomes "12.3" and passes, while "0" fails the final check.
        /// </summary>
        private bool PlotNumIsValid()
        {
            try
            {
                // Any other character, including spaces inside the text or a minus sign, rejects
                // the number before parsing.
                string NumberList    = "0123456789০১২৩৪৫৬৭৮৯/";
                char[] plotNumList   = txtPlotNum.Text.Trim().ToArray();

                if (plotNumList.Length == 0) return false;

                foreach (char plotnum in plotNumList)
                {
                    if (!NumberList.Contains(plotnum.ToString()))
                        return false;
                }

                // More than one '/' gives a string such as "1.2.3" that double.Parse rejects; the
                // catch below turns that into false, and so does a lone "/".
                double plotnumeric = double.Parse(AppCustomFunctions.UnicodeNumBan2Eng(txtPlotNum.Text.Trim().Replace('/', '.')));

                if (plotnumeric > 0) return true;

                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Checks three things: the total plot area is positive; the khatian's share is in the
        /// range (0, 1]; and the khatian's own area lies within 0.1 of total area times share. With
        /// total 2.5 and share 0.4 the product is 1.0, so any khatian area from 0.9 to 1.1
        /// inclusive is accepted.
        /// </summary>
        private bool KhatShareIsValid()
        {
            try
            {
                // Commas are stripped so that display values with thousands separators still
                // parse.
                var strplotarea          = AppCustomFunctions.UnicodeNumBan2Eng(txtTPlotArea.Text.Trim().Replace(",",""));
                // The leading "0" lets a share typed as ".5" parse as 0.5, and turns an empty box
                // into 0, which the range test then rejects.
                var strkhatshare         = "0" + AppCustomFunctions.UnicodeNumBan2Eng(txtKhatShare.Text.Trim());

                var validplotarea        = decimal.TryParse(strplotarea  , out decimal numPlotArea);
                var validkhatshare       = decimal.TryParse(strkhatshare , out decimal numKhatShare);

                // A failed TryParse leaves its output at zero, so unparseable text is caught by
                // these positivity tests without checking the TryParse results.
                if (numPlotArea <= 0 || numKhatShare <= 0 || numKhatShare > 1)
                    return false;

                var strkhatarea         = AppCustomFunctions.UnicodeNumBan2Eng(txtKPlotArea.Text.Trim().Replace(",", ""));
                var validkhatarea       = decimal.TryParse(strkhatarea, out decimal numKhatArea);

                // The 0.1 tolerance allows for rounding in the entered khatian area. A difference
                // greater than that either way rejects the share.
                if (numKhatArea <= 0 || (numPlotArea * numKhatShare > numKhatArea + 0.1m) || (numPlotArea * numKhatShare + 0.1m < numKhatArea))
                    return false;

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Handles both the add and the edit plot buttons, telling them apart by the clicked
        /// button's name. It normalises the entered values, updates or appends a row in
        /// KhatPlotList1, refreshes totals and the grids, and clears the plot inputs. Any exception
        /// is shown with the code prefix Khatian.Inf-15.
        /// </summary>
        private void BtnAddEditPlot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!PlotNumIsValid())
                {
                    MessageBox.Show("দাগ নম্বর সঠিক হয় নাই। সঠিক দাগ নম্বর দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                    txtPlotNum.Focus(); return;
                }

                // The sender must be a Button named btnAddPlot or btnEditPlot. Any other name
                // leaves the list unchanged but still rebinds and clears the inputs.
                string cmdName       = ((System.Windows.Controls.Button)sender).Name;

                // Unbound here so the in-place changes below are picked up when the grids are
                // rebound after the update.
                dgvPlot.ItemsSource         = null;
                dgvPrimaryPlot.ItemsSource  = null;

                var rsnum            = cmbRSNum.SelectedValue.ToString();
                var unitCode         = autoMouzaSearch.SelectedValue.ToString();
                var khatNum          = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
                var slnum            = txtPlotSlNum.Text.Trim();
                var plotnum          = txtPlotNum.Text.Trim();

                var lutype2          = lblLUType2.Content.ToString();
                // The type-1 label is stored in one of two fields depending on which of the two
                // literal values the type-2 label holds. When the type-2 label holds neither
                // value, both fields are empty.
                var lutype1k         = lutype2 == "কৃষি"   ? lblLUType1.Content.ToString().Trim() : "";
                var lutype1n         = lutype2 == "অকৃষি"  ? lblLUType1.Content.ToString().Trim() : "";
                
                var lucode           = txtLandUse.Tag.ToString().Trim();
                // Drops the first eight characters of the land-use box and keeps the rest as the
                // name. Text shorter than eight characters throws and ends in the catch below.
                var lunam            = txtLandUse.Text.Trim().Substring(8).Trim();

                var strTPlotArea     = txtTPlotArea.Text.Trim();
                // Empty input becomes "0" and then "0.0000". A value such as "২.৫" is read as 2.5,
                // formatted as "2.5000" and stored again in Bangla digits, so the list always
                // holds four-decimal plot areas.
                strTPlotArea         = AppCustomFunctions.UnicodeNumEng2Ban(decimal.Parse("0"+ AppCustomFunctions.UnicodeNumBan2Eng(strTPlotArea)).ToString("###0.0000"));
                var tpltarea         = strTPlotArea;

                var khatshare        = txtKhatShare.Text.Trim();
                // The share is stored with three decimals, against four for the two areas.
                khatshare            = AppCustomFunctions.UnicodeNumEng2Ban(decimal.Parse("0"+ AppCustomFunctions.UnicodeNumBan2Eng(khatshare)).ToString("###0.000"));
                
                var strKPlotArea      = txtKPlotArea.Text.Trim();
                strKPlotArea          = AppCustomFunctions.UnicodeNumEng2Ban(decimal.Parse("0"+AppCustomFunctions.UnicodeNumBan2Eng(strKPlotArea)).ToString("###0.0000"));
                var kpltarea          = strKPlotArea;
                var kpltrmrk         = txtKpltRmrk.Text.Trim();

                var skhtnum          = txtSKhtNum.Text.Trim();
                var spltnum          = txtSPlotNum.Text.Trim();
                var cpltnum          = txtCPlotNum.Text.Trim();

                // "XXXX" means no grid row has been loaded for editing. Otherwise the box holds
                // the list index that DgvPlot_MouseDoubleClick wrote in ASCII digits.
                int slnum1           = txtSlNum1p.Text == "XXXX" ? -1 : int.Parse(txtSlNum1p.Text.Trim());

                // The row is edited in place at the stored index. The edit button with no loaded
                // row ("XXXX") falls through both branches and changes nothing.
                if (slnum1 >= 0 && cmdName == "btnEditPlot")
                {
                    var item1             = KhatPlotList1[slnum1];
                    item1.slnum           = slnum;
                    item1.pltver          = EntryEditStep1;
                    item1.pltnum          = plotnum;
                    item1.kriuse          = lutype1k;
                    item1.nkriuse         = lutype1n;
                    item1.lutype          = lutype2;
                    item1.lucode          = lucode;
                    item1.luname          = lunam;
                    item1.tpltarea        = tpltarea;
                    item1.khtshare        = khatshare;
                    item1.kpltarea        = kpltarea;
                    item1.kpltrmrk        = kpltrmrk;
                    item1.skhtnum         = skhtnum;
                    item1.spltnum         = spltnum;
                    item1.cpltnum         = cpltnum;
                }
                else if (cmdName == "btnAddPlot")
                {
                    // A plot number already present for the same mouza and khatian is not added
                    // again, and no message is shown for that case.
                    var khateeInfo        = KhatPlotList1.FindAll(x => x.unitcod == unitCode && x.khtnum.Trim() == khatNum && x.pltnum.Trim() == plotnum);
                    if (khateeInfo.Count  == 0)
                    {
                        int sl2           = KhatPlotList1.Count + 1;
                        // A blank serial defaults to the next position in Bangla digits, so adding
                        // to a list of 3 rows gives "৪".
                        slnum             = slnum.Length == 0 ? AppCustomFunctions.UnicodeNumEng2Ban(sl2.ToString()) : slnum;
                        var khateeList1   = new KhatPlotListViewItem(rsnum, unitCode, khatNum, slnum, EntryEditStep1, plotnum,
                                                lutype1k, lutype1n, lutype2, lucode, lunam, tpltarea, khatshare, kpltarea, kpltrmrk,
                                                skhtnum, spltnum, cpltnum,
                                                "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ForColor[EntryEditStep1],
                                                "Collapsed");

                        KhatPlotList1.Add(khateeList1);
                    }
                }

                // Comparison information is gathered only when EntryEditStep1 is above zero.
                if (EntryEditStep1 > 0) GetComparisonInformation();

                LblTotalPlotAreaTitle_MouseDoubleClick(null, null);

                dgvPlot.ItemsSource       = KhatPlotList1;
                dgvPrimaryPlot.ItemsSource= KhatPlotList1;

                // Clearing the inputs after the rebind returns the form to add mode for the next
                // plot.
                BtnClearPlot_Click(null, null);
            }
            catch (Exception ex)
            {
                // The prefix identifies this handler in the error message shown to the user.
                MessageBox.Show("Khatian.Inf-15: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Loads the selected plot row into the input boxes and switches the buttons to edit mode.
        /// With no selection the first row is used.
        /// </summary>
        private void DgvPlot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvPlot.Items.Count == 0) return;
            // Forcing index 0 lets the keyboard path through DgvPlot_KeyUp work even when nothing
            // has been clicked yet.
            if (dgvPlot.SelectedIndex < 0) dgvPlot.SelectedIndex = 0;

            int slnum1             = dgvPlot.SelectedIndex;
            var item1              = KhatPlotList1[slnum1];
            // Rows from a different entry step are read-only here: the handler returns without
            // loading them.
            if (item1.pltver != EntryEditStep1) return;

            // The grid index is used directly as the KhatPlotList1 index, and BtnAddEditPlot_Click
            // later reads it back with int.Parse.
            txtSlNum1p.Text        = slnum1.ToString();

            txtPlotSlNum.Text      = item1.slnum;
            txtPlotNum.Text        = item1.pltnum;
            txtTPlotArea.Text      = item1.tpltarea.Trim();
            txtKhatShare.Text      = item1.khtshare.Trim();
            txtKPlotArea.Text      = item1.kpltarea.Trim();
            txtKpltRmrk.Text       = item1.kpltrmrk.Trim();
            txtSKhtNum.Text        = item1.skhtnum.Trim();
            txtSPlotNum.Text       = item1.spltnum.Trim();
            txtCPlotNum.Text       = item1.cpltnum.Trim();

            // Selecting the stored land-use code and calling the list's double-click handler with
            // it restores the land-use fields for this row.
            lstItem.ItemsSource    = WpfProcessClass.LandUseCategoryList;
            lstItem.SelectedValue  = item1.lucode;
            lstItem_MouseDoubleClick(null, null);

            // With add disabled, the next button press goes through the edit branch of
            // BtnAddEditPlot_Click.
            btnAddPlot.IsEnabled   = false;
            btnEditPlot.IsEnabled  = true;
        }

        /// <summary>
        /// Enter commits the current cell and row. It is marked handled so the DataGrid's default
        /// Enter behaviour of moving to the next row does not run, and the selection stays on the
        /// row being edited.
        /// </summary>
        private void DgvPlot_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    dgvPlot.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvPlot.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Enter or Space loads the selected row for editing, the keyboard equivalent of a
        /// double-click. Because PreviewKeyDown keeps Enter from moving the selection, this opens
        /// the row the user was on.
        /// </summary>
        private void DgvPlot_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            DgvPlot_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Resets the whole entry form to a blank state. It shows the copy panel, starts a fresh
        /// backup object, restores default visibility and button states, clears every owner and
        /// plot input, and empties the working lists and all three pairs of backup lists. It
        /// finishes on the first tab.
        /// </summary>
        private void CleanAllContentsInfo()
        {
            stkpKhatNameCopy.Visibility    = Visibility.Visible;

            // A new backup object replaces the previous one rather than clearing it.
            BackupsOfKahtInfo1             = new BackupsOfKahtInfo();
            btnFinalUpdate.IsEnabled       = true;

            chkAllKhatRmrk.IsChecked       = false;
            stkpAllKhatRmrk.Visibility     = Visibility.Collapsed;

            GridList.Visibility            = Visibility.Collapsed;

            stkpReadOnlyKhatian.Visibility = Visibility.Collapsed;

            chkSpecialEdit.IsEnabled       = true;
            chkSpecialEdit.IsChecked       = false;

            lblLUType1.Content             = "";
            lblLUType2.Content             = "";

            cmbLanType.SelectedIndex       = 0;
            txtKhatRmrk.Text               = "";

            txtOwnerGrp.Text               = "";
            txtOwnerSlNum.Text             = "";
            txtOwnerName.Text              = "";
            txtNationalIDNum.Text          = "";
            txtBirthRegNum.Text            = "";
            txtFatherName.Text             = "";
            txtMotherName.Text             = "";
            txtSpouseName.Text             = "";
            txtOwnerArea.Text              = "";
            txtOwnerAddress.Text           = "";

            // All five gender boxes are checked before the handler runs, whereas FindOwnerGender
            // unchecks them all and checks just one.
            chkMale.IsChecked              = true;
            chkFemale.IsChecked            = true;
            chk3rdGen.IsChecked            = true;
            chkClibGen.IsChecked           = true;
            chkOtherGen.IsChecked          = true;
            // Invokes the gender handler as if the male box had been clicked.
            ChkGender_Click(chkMale, null);


            txtPlotSlNum.Text              = "";
            txtPlotNum.Text                = "";
            txtTPlotArea.Text              = "";
            txtKhatShare.Text              = "";
            txtKPlotArea.Text              = "";
            txtKpltRmrk.Text               = "";
            txtSKhtNum.Text                = "";
            txtSPlotNum.Text               = "";
            txtCPlotNum.Text               = "";

            txtLandUse.Text                = "";
            txtLandUse.Tag                 = "";
            lblLUType1.Content             = "";
            lblLUType2.Content             = "";

            btnAddOwner.IsEnabled          = true;
            btnEditOwner.IsEnabled         = false;

            btnAddPlot.IsEnabled           = true;
            btnEditPlot.IsEnabled          = false;

            // "XXXX" is the no-selection marker that the add and edit plot handler tests for, so
            // both edit indexes are reset to it.
            txtSlNum1n.Text                = "XXXX";
            txtSlNum1p.Text                = "XXXX";
            lblTotalOwnerArea.Content      = "0.00";
            lblTotalTPlotArea.Content      = "0.0000";
            lblTotalKPlotArea.Content      = "0.0000";

            // Grids are unbound before their lists are cleared, in the same way the add and copy
            // handlers unbind before changing a list.
            dgvPrimaryOwner.ItemsSource    = null;
            dgvPrimaryPlot.ItemsSource     = null;

            dgvOwner.ItemsSource           = null;
            dgvPlot.ItemsSource            = null;

            // The lists are cleared rather than replaced, so any other reference to the same
            // instances also sees them empty.
            KhatOwnerList1.Clear();
            KhatPlotList1.Clear();

            BkpKhatOwnerList1.Clear();
            BkpKhatPlotList1.Clear();

            BkpKhatOwnerList2.Clear();
            BkpKhatPlotList2.Clear();

            BkpKhatOwnerList3.Clear();
            BkpKhatPlotList3.Clear();

            // Returns the view to the first tab.
            tabControl1.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads the selected owner row into the owner inputs and switches the buttons to edit
        /// mode, in the same way as the plot grid handler. Rows from another entry step are
        /// ignored.
        /// </summary>
        private void DgvOwner_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvOwner.Items.Count == 0) return;
            if (dgvOwner.SelectedIndex < 0) dgvOwner.SelectedIndex = 0;

            int slnum1         = dgvOwner.SelectedIndex;
            var item1          = KhatOwnerList1[slnum1];
            if (item1.ownver   != EntryEditStep1) return;

            // Holds the list index of the owner being edited, in ASCII digits, for the owner edit
            // path.
            txtSlNum1n.Text    = slnum1.ToString();
            txtOwnerGrp.Text   = item1.ownrgrp;
            txtOwnerSlNum.Text = item1.ownrnum;
            txtOwnerName.Text  = item1.ownname;
            txtNationalIDNum.Text = item1.nidnum;
            txtBirthRegNum.Text   = item1.bregnum;
            txtFatherName.Text    = item1.fathernam;
            txtMotherName.Text    = item1.mothernam;
            txtSpouseName.Text    = item1.spousenam;
            txtPhoneNum.Text      = item1.phone01;
            txtOwnerArea.Text     = item1.ownrarea;
            txtOwnerAddress.Text  = item1.address01;

            FindOwnerGender(item1.gender);

            btnAddOwner.IsEnabled = false;
            btnEditOwner.IsEnabled= true;
        }

        /// <summary>
        /// Unchecks all five gender boxes, checks the one whose literal matches the given value,
        /// then runs the gender click handler with that box. The default argument is the first
        /// case's literal.
        /// </summary>
        private void FindOwnerGender(string OwnerGender = "পুরুষ")
        {
            // A value matching none of the five cases leaves this detached new CheckBox as the
            // sender and all five boxes unchecked.
            var sender = new System.Windows.Controls.CheckBox();

            chkMale.IsChecked   = false;
            chkFemale.IsChecked = false;
            chk3rdGen.IsChecked = false;
            chkClibGen.IsChecked = false;
            chkOtherGen.IsChecked = false;

            switch (OwnerGender)
            {
                case "পুরুষ": chkMale.IsChecked = true; sender = chkMale; break;
                case "মহিলা": chkFemale.IsChecked = true; sender = chkFemale; break;
                case "হিজড়া": chk3rdGen.IsChecked = true; sender = chk3rdGen; break;
                case "প্রতিষ্ঠান": chkClibGen.IsChecked = true; sender = chkClibGen; break;
                case "অন্যান্য": chkOtherGen.IsChecked = true; sender = chkOtherGen; break;
            }
            // The handler runs even when no case matched.
            ChkGender_Click(sender, null);
        }

        /// <summary>
        /// Same Enter handling as the plot grid: commit the cell and row, and suppress the default
        /// move to the next row.
        /// </summary>
        private void DgvOwner_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    dgvOwner.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvOwner.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Enter or Space opens the selected owner row for editing.
        /// </summary>
        private void DgvOwner_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            DgvOwner_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Saves the khatian's primary details. It first asks the database to back up the khatian
        /// and stops if that fails, so the update is never attempted without a successful backup.
        /// On success it reveals the owner and plot tabs and records the current entry step as
        /// ActualKhatStep1.
        /// </summary>
        private void BtnSavePrimary_Click(object sender, RoutedEventArgs e)
        {
            var rsnum          = cmbRSNum.SelectedValue.ToString();
            var unitCode       = autoMouzaSearch.SelectedValue.ToString();
            var khatNum        = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            var khtnumbn       = AppCustomFunctions.UnicodeNumEng2Ban(khatNum);

            var sheetno        = autoSheetSearch.SelectedValue.ToString();
            // The land type is taken from the selected item's Tag, not its displayed text, and an
            // empty Tag blocks the save.
            var lantype        = ((ComboBoxItem)cmbLanType.SelectedItem).Tag.ToString();
            var khatstus       = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();
            var khatrmrk       = txtKhatRmrk.Text.Trim();

            if (unitCode.Length == 0 || khatNum.Length == 0 || lantype.Length == 0)
            {
                MessageBox.Show("পর্যাপ্ত প্রাথমিক তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }

            // The backup title combines the signed-in user's name, the mouza name, the status and
            // the khatian number in Bangla digits. It assumes at least one signed-in user is
            // listed.
            var bkpTitle       = WpfProcessClass.SignedInUserList[0].signinnam.Trim() + " : " + ZilaThanaMouzaName1 + " -এর " + khatstus + " খতিয়ান নম্বর - " + khtnumbn + " -এর প্রাথমিক তথ্য সংরক্ষণের পূর্বে Backup করা হয়েছে";
            var paramSetClass1 = uimLinf1.SetParamForBackupKhatianInfo(WpfProcessClass.AppComCode, rsnum, unitCode, khatNum, bkpTitle, usrid1, usrses1, termid1);
            var dtClass1       = WpfProcessClass.GetLmsDataSet(paramSetClass1, "CLASS");
            if (dtClass1 == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                    MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }

            // Runs only after a non-null backup result, with the sheet number, land type, remark
            // and status read above.
            var paramSetClass0 = uimLinf1.SetParamForUpdatePrimaryKhatianInfo(WpfProcessClass.AppComCode, rsnum, unitCode, khatNum, sheetno, lantype, khatrmrk, khatstus, usrid1, usrses1, termid1);
            var dtClass0       = WpfProcessClass.GetLmsDataSet(paramSetClass0, "CLASS");

            if (dtClass0 == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                    MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }

            // The owner and plot tabs become visible only once the primary details have been
            // saved.
            tabOwnerEntry.Visibility        = System.Windows.Visibility.Visible;
            tabPlotEntry.Visibility         = System.Windows.Visibility.Visible;

            if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর " + cmbKhatStatus.Text.Trim() + " খতিয়ান নম্বর - " + khtnumbn + " -এর প্রাথমিক তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে", null);

            // Records the entry step whose primary information has now been saved.
            ActualKhatStep1                 = EntryEditStep1;

            MessageBox.Show("প্রাথমিক তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Saves the owner list. As with the primary save, it takes a backup first and aborts if
        /// that fails, then sends only the owners belonging to the current entry step.
        /// </summary>
        private void BtnSaveOwner_Click(object sender, RoutedEventArgs e)
        {
            var rsnum          = cmbRSNum.SelectedValue.ToString();
            var unitCode       = autoMouzaSearch.SelectedValue.ToString();
            var khatNum        = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            var khtnumbn       = AppCustomFunctions.UnicodeNumEng2Ban(khatNum);

            if (unitCode.Length == 0 || khatNum.Length == 0) 
            {
                MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }

            // The status here is read from the combo box's text rather than the selected item's
            // content.
            var khatstus       = cmbKhatStatus.Text.Trim();
            var bkpTitle       = WpfProcessClass.SignedInUserList[0].signinnam.Trim() + " : " + ZilaThanaMouzaName1 + " -এর " + khatstus + " খতিয়ান নম্বর - " + khtnumbn + " -এর মালিকের তথ্য সংরক্ষণের পূর্বে Backup করা হয়েছে";

            var paramSetClass  = uimLinf1.SetParamForBackupKhatianInfo(WpfProcessClass.AppComCode, rsnum, unitCode, khatNum, bkpTitle, usrid1, usrses1, termid1);
            var dtClass        = WpfProcessClass.GetLmsDataSet(paramSetClass, "CLASS");
            if (dtClass == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                    MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return;
            }

            // Owners from other entry steps are not sent, so only rows created or copied in this
            // step are written.
            var ItemList       = KhatOwnerList1.FindAll(x => x.ownver == EntryEditStep1).ToList();

            var paramSetClass1 = uimLinf1.SetParamForUpdateKhatianOwnerInfo(WpfProcessClass.AppComCode, rsnum, unitCode, khatNum, ItemList);
            var dtClass1       = WpfProcessClass.GetLmsDataSet(paramSetClass1, "CLASS");
            // On failure a fixed data-entry message is shown instead of the database text. Nothing
            // is shown when no error was queued.
            if (dtClass1 == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                    MessageBox.Show("মালিকের তথ্য এন্ট্রি বিভ্রাটের কারনে সংরক্ষণ করা যাচ্ছে না।\nতথ্যাদি পরিক্ষা ও সংশোধন করে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
            }
            else
            {
                if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর " + cmbKhatStatus.Text.Trim() + " খতিয়ান নম্বর - " + khtnumbn + " -এর মালিকের তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে", null);
                MessageBox.Show("মালিকের তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
        }
    }
}
