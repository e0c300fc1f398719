/*
 * Handles the khatian entry screen's row navigation and deletion in the owner and plot grids, its
 * cascading district, thana and mouza pickers, Bangla/English digit conversion on text boxes, and
 * adding or editing an owner. The shared lists KhatOwnerList1 and KhatPlotList1 feed the grids:
 * each change detaches ItemsSource, changes the list, recomputes the area total through the title
 * label's double-click handler, then rebinds. The area pickers must be filled in order, district
 * before thana before mouza. Focusing a picker rebuilds its context menu and clears lower picks
 * that no longer match. Focusing the mouza picker also loads MouzaAreaList, which mouza typing
 * searches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using LandSurveyDal;
using LandSurveyUil;
using static LandSurveyUil.uimLisGeneral;
using static LandSurveyUil.uimLisLandInfo;

using System.Linq.Expressions;
using Xceed.Wpf.Toolkit;
using System.Reflection;
using System.Windows.Documents;
using LandSurveyWpf.UserControls;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace LandSurveyWpf.LandInfo
{
    /// <summary>
    /// Interaction logic for frmEntryKhatian101.xaml
    /// </summary>
    public partial class frmEntryKhatian101 : UserControl
    {

        #region ►•► Grid View Item Navigation 
        /// <summary>
        /// One handler serves several owner buttons and picks its action from the clicked button's
        /// Name: delete, or move to the top, previous, next or bottom row.
        /// </summary>
        private void btnOwnerNav_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgvOwner.Items.Count == 0) return;
                // Selects the first row when nothing is selected, so CurrentIndex below is never
                // negative.
                if (dgvOwner.SelectedIndex < 0) dgvOwner.SelectedIndex = 0;
                string CallingButtonTag = ((Button)sender).Name.ToString().Trim();
                int CurrentIndex = dgvOwner.SelectedIndex;
                KhatOwnerListViewItem currentItem = (KhatOwnerListViewItem)dgvOwner.SelectedItem;

                if (CallingButtonTag == "btnOwnerDelete")
                {
                    // Uses the grid index as the list index, so it relies on dgvOwner showing
                    // KhatOwnerList1 in list order. Only rows whose ownver equals the current
                    // EntryEditStep1 can be deleted; other rows return without any message.
                    if (KhatOwnerList1[CurrentIndex].ownver != EntryEditStep1) return;
                    MessageBoxResult x = MessageBox.Show("Are you confirm to delete item\n" +
                        KhatOwnerList1[CurrentIndex].ownrgrp.Trim() + ". " +
                        KhatOwnerList1[CurrentIndex].ownrnum.Trim() + ". ",
                        WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question,
                        MessageBoxResult.Cancel);
                    // No, Cancel or closing the box all leave the list unchanged.
                    if (x != MessageBoxResult.Yes) return;

                    // Both grids are detached before RemoveAt and rebound afterwards so they show
                    // the changed list; dgvPrimaryOwner is rebound to a ToList copy rather than
                    // the list itself.
                    dgvOwner.ItemsSource = null;
                    dgvPrimaryOwner.ItemsSource = null;
                    KhatOwnerList1.RemoveAt(CurrentIndex);
                    // In a later entry step, the owner comparison against step 0 is redone after
                    // the removal.
                    if (EntryEditStep1 > 0) CompareOwnersStep1WithStep0();

                    // Calling the label's double-click handler with null arguments recomputes the
                    // total owner area.
                    LblTotalOwnerAreaTitle_MouseDoubleClick(null, null);

                    dgvOwner.ItemsSource = KhatOwnerList1;
                    dgvPrimaryOwner.ItemsSource = KhatOwnerList1.ToList();

                    if (KhatOwnerList1.Count > 0)
                    {
                        // Keeps the selection at the same position, or moves it to the new last
                        // row. Example: with 5 rows, deleting index 4 leaves count 4, which is <=
                        // 4, so index 3 is selected; deleting index 2 selects index 2, the row
                        // that moved up.
                        dgvOwner.SelectedIndex = (KhatOwnerList1.Count <= CurrentIndex) ? KhatOwnerList1.Count - 1 : CurrentIndex;
                    }
                    return;
                }

                // A button name not matched here leaves CurrentIndex at the current selection.
                switch (CallingButtonTag)
                {
                    case "btnOwnerTop":
                        CurrentIndex = 0;
                        break;
                    case "btnOwnerPrev":
                        CurrentIndex = dgvOwner.SelectedIndex - 1;
                        // Prev on the first row stays on row 0.
                        if (CurrentIndex < 0) CurrentIndex = 0;
                        break;
                    case "btnOwnerNext":
                        CurrentIndex = dgvOwner.SelectedIndex + 1;
                        // Next on the last row stays on the last row.
                        if (CurrentIndex >= dgvOwner.Items.Count) CurrentIndex = dgvOwner.Items.Count - 1;
                        break;
                    case "btnOwnerBottom":
                        CurrentIndex = dgvOwner.Items.Count - 1;
                        break;
                }

                dgvOwner.SelectedIndex = CurrentIndex;
                KhatOwnerListViewItem item = (KhatOwnerListViewItem)dgvOwner.Items[CurrentIndex];
                dgvOwner.ScrollIntoView(item);

            }
            catch (Exception ex)
            {
                // Any exception is shown with the "Khatian.Inf-8" prefix, which tells it apart
                // from the plot handler's "Khatian.Inf-7".
                MessageBox.Show("Khatian.Inf-8: " + ex.Message.ToString(), WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        private void BtndgvOwnerHeader_Click(object sender, RoutedEventArgs e)
        {

        } // Do Not Delete

        /// <summary>
        /// Works like the owner handler for the plot grid, except that deleting a plot does not
        /// redo any step comparison.
        /// </summary>
        private void btnPlotNav_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgvPlot.Items.Count == 0) return;
                if (dgvPlot.SelectedIndex < 0) dgvPlot.SelectedIndex = 0;
                string CallingButtonTag = ((Button)sender).Name.ToString().Trim();
                int CurrentIndex = dgvPlot.SelectedIndex;
                KhatPlotListViewItem currentItem = (KhatPlotListViewItem)dgvPlot.SelectedItem;

                if (CallingButtonTag == "btnPlotDelete")
                {
                    // Only plots whose pltver matches the current step can be deleted.
                    if (KhatPlotList1[CurrentIndex].pltver != EntryEditStep1) return;
                    MessageBoxResult x = MessageBox.Show("Are you confirm to delete item\n" +
                        KhatPlotList1[CurrentIndex].slnum.Trim() + ". " +
                        KhatPlotList1[CurrentIndex].pltnum.Trim() + ". ",
                        WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question,
                        MessageBoxResult.Cancel);
                    if (x != MessageBoxResult.Yes) return;

                    dgvPlot.ItemsSource = null;
                    dgvPrimaryPlot.ItemsSource = null;
                    KhatPlotList1.RemoveAt(CurrentIndex);

                    // Recomputes the total plot area before the grids are rebound.
                    LblTotalPlotAreaTitle_MouseDoubleClick(null, null);

                    dgvPlot.ItemsSource = KhatPlotList1;
                    dgvPrimaryPlot.ItemsSource = KhatPlotList1.ToList();

                    if (KhatPlotList1.Count > 0)
                    {
                        dgvPlot.SelectedIndex = (KhatPlotList1.Count <= CurrentIndex) ? KhatPlotList1.Count - 1 : CurrentIndex;
                    }
                    return;
                }

                switch (CallingButtonTag)
                {
                    case "btnPlotTop":
                        CurrentIndex = 0;
                        break;
                    case "btnPlotPrev":
                        CurrentIndex = dgvPlot.SelectedIndex - 1;
                        if (CurrentIndex < 0) CurrentIndex = 0;
                        break;
                    case "btnPlotNext":
                        CurrentIndex = dgvPlot.SelectedIndex + 1;
                        if (CurrentIndex >= dgvPlot.Items.Count) CurrentIndex = dgvPlot.Items.Count - 1;
                        break;
                    case "btnPlotBottom":
                        CurrentIndex = dgvPlot.Items.Count - 1;
                        break;
                }

                dgvPlot.SelectedIndex = CurrentIndex;
                KhatPlotListViewItem item = (KhatPlotListViewItem)dgvPlot.Items[CurrentIndex];
                dgvPlot.ScrollIntoView(item);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Khatian.Inf-7: " + ex.Message.ToString(), WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        private void BtndgvPlotHeader_Click(object sender, RoutedEventArgs e)
        {

        } // Do Not Delete

        #endregion ▬

        #region ►•► Auto Search Functions Starts

        /// <summary>
        /// Opens the picker's context menu above it, but only when the menu has entries. The
        /// GotFocus handlers call this with null event arguments, which works because the argument
        /// is not used.
        /// </summary>
        private void AutoAreaSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AutoComplete auto = (AutoComplete)sender;
            if (auto.ContextMenu.Items.Count > 0)
            {
                auto.ContextMenu.PlacementTarget = auto;
                auto.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                auto.ContextMenu.IsOpen = true;
            }
        }
        /// <summary>
        /// "00" is a 2-character tag, which makes GetAreaNameList search districts. An empty
        /// pattern cancels binding, so no suggestions are shown.
        /// </summary>
        private void AutoDistSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            string distTag1 = "00";
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetAreaNameList(args.Pattern, distTag1);
            autoDistSearch.ToolTip = null;
        }
        /// <summary>
        /// Typing in the thana picker does nothing until a district is chosen. The district code's
        /// first 4 characters make a 4-character tag, which selects the thana branch.
        /// </summary>
        private void AutoThanaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (autoDistSearch.SelectedValue == null) return;
            string myTag1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetAreaNameList(args.Pattern, myTag1);
            autoThanaSearch.ToolTip = null;
        }
        /// <summary>
        /// Needs a chosen thana; its 6-character prefix selects the mouza branch, which searches
        /// MouzaAreaList as loaded by AutoMouzaSearch_GotFocus.
        /// </summary>
        private void AutoMouzaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (autoThanaSearch.SelectedValue == null) return;
            string myTag1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);

            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetAreaNameList(args.Pattern, myTag1);
            autoMouzaSearch.ToolTip = null;
        }

        /// <summary>
        /// Turns English digits in the pattern into Bangla digits before matching names by
        /// substring. The tag length picks the level: 2 for districts, 4 for thanas with that code
        /// prefix, 6 for mouzas with that prefix. Any other length returns an empty collection.
        /// Take(100) runs before OrderBy, so the result is the first 100 matches in source order,
        /// then sorted by unitnam.
        /// </summary>
        private ObservableCollection<AreaListViewItem> GetAreaNameList(string Pattern, string tag1)
        {
            Pattern = AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            ObservableCollection<AreaListViewItem> areaList = new ObservableCollection<AreaListViewItem>();
            switch (tag1.Length)
            {
                case 2:
                    areaList = new ObservableCollection<AreaListViewItem>(WpfProcessClass.DistrictAreaList.
                    Where((x, match) => x.unitdesc1.Trim().Contains(Pattern.Trim()))
                    .Take(100).OrderBy(y => y.unitnam));

                    // Keeps only districts that have a thana in SurveyThanaAreaList. This filter
                    // runs after the 100-item cut, so the result can hold fewer than 100 items.
                    areaList = new ObservableCollection<AreaListViewItem>(areaList.Where(x => SurveyThanaAreaList.
                        Any(y => y.unitcod1 == x.unitcod)));
                    break;
                case 4:
                    areaList = new ObservableCollection<AreaListViewItem>(WpfProcessClass.ThanaAreaList.
                        Where((x, match) => x.unitcod.Substring(0, 4) == tag1.Substring(0, 4)
                        && x.unitdesc1.Trim().Contains(Pattern.Trim()))
                    .Take(100).OrderBy(y => y.unitnam));
                    // Keeps only thanas present in SurveyThanaAreaList.
                    areaList = new ObservableCollection<AreaListViewItem>(areaList.Where(x => SurveyThanaAreaList.
                        Any(y => y.unitcod == x.unitcod)));
                    break;
                case 6:
                    areaList = new ObservableCollection<AreaListViewItem>(MouzaAreaList.
                        Where((x, match) => x.unitcod.Substring(0, 6) == tag1.Substring(0, 6)
                        && x.unitdesc1.Trim().Contains(Pattern.Trim()))
                    .Take(100).OrderBy(y => y.unitnam));
                    break;
            }
            return areaList;
        }
        /// <summary>
        /// When a picker has no value, a placeholder stands in: "BBBB", "CCCCCC" or "XXXXXXXXXX".
        /// The placeholders are long enough for the Substring calls and differ from each other, so
        /// a missing pick fails the prefix checks. Example: district "1234" with thana "123401"
        /// passes "DISTRICT"; with thana "567801", or no thana at all, the thana and mouza picks
        /// are cleared and the result is false.
        /// </summary>
        private bool ValidateAreaSelection(string area1 = "ALL")
        {
            string selectedDistCode = autoDistSearch.SelectedValue == null ? "BBBB"
                : autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            string selectedThanaCode = autoThanaSearch.SelectedValue == null ? "CCCCCC"
                : autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            string selectedMouzaCode = autoMouzaSearch.SelectedValue == null ? "XXXXXXXXXX"
                : autoMouzaSearch.SelectedValue.ToString();
            bool rtnValue1 = true;
            switch (area1)
            {
                case "DISTRICT":
                    if (selectedDistCode == selectedThanaCode.Substring(0, 4)) break;
                    autoThanaSearch.SelectedValue = null;
                    autoMouzaSearch.SelectedValue = null;
                    rtnValue1 = false;
                    break;
                // The thana pick is cleared if it lies outside the district. The result is false
                // only when the mouza's first 6 characters do not match the thana code.
                case "THANA":
                    if (selectedDistCode != selectedThanaCode.Substring(0, 4))
                        autoThanaSearch.SelectedValue = null;
                    if (selectedThanaCode == selectedMouzaCode.Substring(0, 6)) break;
                    autoMouzaSearch.SelectedValue = null;
                    rtnValue1 = false;
                    break;
                case "ALL":
                    // "ALL" passes only when all three areas are chosen and the khatian number is
                    // not blank. A failure here returns at once and leaves the fields below
                    // untouched.
                    if (autoDistSearch.SelectedValue == null || autoThanaSearch.SelectedValue == null
                        || autoMouzaSearch.SelectedValue == null || txtKhtNum.Text.Trim().Length == 0) return false;
                    break;
                default:
                    break;
            }

            // A failed "DISTRICT" or "THANA" check clears the thana code label, the RS number
            // label and the khatian number.
            if (rtnValue1 == false)
            {
                lblThanaCode.Content = "";
                lblReSaNum.Content = "";
                txtKhtNum.Text = "";
            }
            return rtnValue1;

        } // Do Not Delete
        #endregion ▲▲

        #region ►•► Access Data From Survey Module

        #endregion ▬

        #region ►•► Kahatian Validation Functions

        /// <summary>
        /// After editing, Tag holds the English-digit form and Text shows the Bangla-digit form.
        /// For txtKhatShare, a "0" is put in front of the value before parsing, so an empty box
        /// becomes 0 and is shown as "0.000"; "12.5" becomes "12.500". Input that does not parse
        /// stays in Tag unformatted.
        /// </summary>
        private void TxtBanglaOn_LostFocus(object sender, RoutedEventArgs e)
        {
            WatermarkTextBox us1 = (WatermarkTextBox)sender;
            us1.Tag = AppCustomFunctions.UnicodeNumBan2Eng(us1.Text);
            if (us1.Name == "txtKhatShare" && decimal.TryParse("0" + us1.Tag.ToString(), out decimal khatShare1))
            {
                us1.Tag = khatShare1.ToString("###0.000");
            }
            us1.Text = AppCustomFunctions.UnicodeNumEng2Ban(us1.Tag.ToString());
        }
        #endregion ▬
        
        #region ►•► Special Validation For Khatian
        /// <summary>
        /// Rebuilds the district menu on every focus. It lists only districts with at least one
        /// thana in SurveyThanaAreaList, sorted by unitnam. Each item carries its code in Tag and
        /// "District" in Uid for the shared click handler.
        /// </summary>
        private void AutoDistSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoDistSearch.ContextMenu.Items.Clear();
            List<AreaListViewItem> lst1 = WpfProcessClass.DistrictAreaList.OrderBy(x => x.unitnam).ToList();
            foreach (AreaListViewItem dist1 in lst1)
            {
                if (SurveyThanaAreaList.FindAll(x => x.unitcod1 == dist1.unitcod).Count <= 0) continue;
                MenuItem m = new MenuItem() { Header = dist1.unitdesc1.Trim(), Tag = dist1.unitcod, Uid = "District" };
                m.Click += autoSearch_ContextMenu_MouseClick;
                autoDistSearch.ContextMenu.Items.Add(m);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        private void AutoThanaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoThanaSearch.ContextMenu.Items.Clear();
            // Run only for its clearing effect; its result is not used.
            ValidateAreaSelection("DISTRICT");
            if (autoDistSearch.SelectedValue == null) return;
            // A new thana choice makes any mouza and sheet picks stale, so they are cleared.
            autoMouzaSearch.SelectedValue = null;
            autoSheetSearch.SelectedValue = null;

            string myTag1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            List<AreaListViewItem> lst1 = (from match in WpfProcessClass.ThanaAreaList
                                           where match.unitcod.Substring(0, 4) == myTag1
                                           select match).ToList().OrderBy(x => x.unitnam).ToList();
            foreach (AreaListViewItem thana1 in lst1)
            {
                // Lists only thanas of the chosen district that also appear in
                // SurveyThanaAreaList.
                if (SurveyThanaAreaList.FindAll(x => x.unitcod == thana1.unitcod).Count <= 0) continue;
                MenuItem m = new MenuItem() { Header = thana1.unitdesc1.Trim(), Tag = thana1.unitcod, Uid = "Thana" };
                m.Click += autoSearch_ContextMenu_MouseClick;
                autoThanaSearch.ContextMenu.Items.Add(m);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        private void AutoMouzaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // MouzaAreaList is emptied first. If loading fails, both the menu and the typed mouza
            // search stay empty.
            MouzaAreaList.Clear();
            autoMouzaSearch.ContextMenu.Items.Clear();
            ValidateAreaSelection("THANA");
            if (autoThanaSearch.SelectedValue == null) return;
            autoSheetSearch.SelectedValue = null;
            string myTag1 = autoThanaSearch.SelectedValue.ToString();
            // Mouzas are fetched for the first company in CompInfList, the selected RS number and
            // the thana's 6-character code.
            string RSnum1 = cmbRSNum.SelectedValue.ToString();

            ProcessAccessParams param1 = uimLinf1.SetParamForRsMouzaInfoList(WpfProcessClass.CompInfList[0].comcod,
                RSnum1, myTag1.Substring(0, 6), "GENERAL");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
            // A null data set returns here, so the menu is left empty and is not opened.
            if (ds1 == null) return;
            MouzaAreaList = AppCustomFunctions.DataTableToList<AreaListViewItem>(ds1.Tables[0]);

            // The loaded mouzas are kept only if their code starts with the thana's 6-character
            // prefix.
            myTag1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            List<AreaListViewItem> lst1 = (from match in MouzaAreaList
                                           where match.unitcod.Substring(0, 6) == myTag1
                                           select match).ToList().OrderBy(x => x.unitnam).ToList();
            foreach (AreaListViewItem mouza in lst1)
            {
                MenuItem m = new MenuItem() { Header = mouza.unitdesc1.Trim(), Tag = mouza.unitcod, Uid = "Mouza" };
                m.Click += autoSearch_ContextMenu_MouseClick;
                autoMouzaSearch.ContextMenu.Items.Add(m);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        #endregion ⏏

        /// <summary>
        /// Checks the area value, reads the owner form, then either updates the row chosen by
        /// txtSlNum1n or appends a new owner. Afterwards it refreshes the comparison, the total
        /// area and the grids.
        /// </summary>
        private void BtnAddEditOwner_Click(object sender, RoutedEventArgs e)
        {
            string btnName = ((Button)sender).Name;
            // The "0" prefix lets an empty area count as zero, so only text that does not parse
            // shows the error.
            if (!decimal.TryParse("0" + AppCustomFunctions.UnicodeNumBan2Eng(txtOwnerArea.Text.Trim()), out _))
            {
                MessageBox.Show("জমির পরিমাণ সঠিক হয় নাই। সঠিক পরিমাণ দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                txtOwnerArea.Focus(); return;
            }

            dgvOwner.ItemsSource = null;
            dgvPrimaryOwner.ItemsSource = null;
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitCode1 = autoMouzaSearch.SelectedValue.ToString();
            string khatNum1 = txtKhtNum.Tag.ToString().Trim();

            string ownrgrp1 = txtOwnerGrp.Text.Trim();
            string ownrnum1 = txtOwnerSlNum.Text.Trim();
            string ownerNam1 = txtOwnerName.Text.Trim();
            string gender1 = lblGender.Tag.ToString();
            string nidnum1 = txtNationalIDNum.Text.Trim();
            string bregnum1 = txtBirthRegNum.Text.Trim();
            string FatherName1 = txtFatherName.Text.Trim();
            string mothernam = txtMotherName.Text.Trim();
            string spousenam = txtSpouseName.Text.Trim();
            string phone01 = txtPhoneNum.Text.Trim();
            string address01 = txtOwnerAddress.Text.Trim();

            string ownrarea = AppCustomFunctions.UnicodeNumBan2Eng(txtOwnerArea.Text.Trim());
            // Formats the area with three decimals, puts negatives in parentheses and shows zero
            // as a single space, then turns the digits into Bangla. Example: "2.5" becomes
            // "2.500", "-1" becomes "(1.000)", and "0" becomes " ".
            ownrarea = decimal.Parse("0" + ownrarea).ToString("###0.000;(###0.000); ");
            ownrarea = AppCustomFunctions.UnicodeNumEng2Ban(ownrarea);

            // "XXXX" in txtSlNum1n means no row is chosen. Otherwise the text is the row's index
            // in KhatOwnerList1.
            int SelectedIndex = txtSlNum1n.Text == "XXXX" ? -1 : int.Parse(txtSlNum1n.Text.Trim());
            if (SelectedIndex >= 0 && btnName == "btnEditOwner")
            {
                KhatOwnerListViewItem us = KhatOwnerList1[SelectedIndex];
                us.ownrgrp = ownrgrp1;
                us.ownrnum = ownrnum1;
                // An edited row is marked as belonging to the current entry step.
                us.ownver = EntryEditStep1;
                us.ownname = ownerNam1;
                us.gender = gender1;
                us.nidnum = nidnum1;
                us.bregnum = bregnum1;
                us.fathernam = FatherName1;
                us.mothernam = mothernam;
                us.spousenam = spousenam;
                us.phone01 = phone01;
                us.address01 = address01;
                us.ownrarea = ownrarea;
            }
            else if (btnName == "btnAddOwner")
            {
                // A possible duplicate is an owner with the same RS number, mouza code, khatian
                // number, owner name and father name. A duplicate is skipped without any message.
                List<KhatOwnerListViewItem> List1 = KhatOwnerList1.FindAll(x => x.rsnum == rsnum1
                && x.unitcod == unitCode1 && x.khtnum.Trim() == khatNum1.Trim()
                    && x.ownname.Trim() == ownerNam1 && x.fathernam.Trim() == FatherName1);
                if (List1.Count == 0)
                {
                    // The new serial number is the list count plus one. An empty group defaults to
                    // Bangla "১", and an empty number defaults to the serial number in Bangla
                    // digits.
                    int newSlNum1 = KhatOwnerList1.Count + 1;
                    ownrgrp1 = ownrgrp1.Length == 0 ? "১" : ownrgrp1;
                    ownrnum1 = ownrnum1.Length == 0 ? AppCustomFunctions.UnicodeNumEng2Ban(newSlNum1.ToString()) : ownrnum1;

                    // The remaining detail fields start blank. The text colour is taken from
                    // ForColor for the current step, and the last argument is "Collapsed".
                    KhatOwnerListViewItem ss = new KhatOwnerListViewItem(rsnum1, unitCode1,
                    khatNum1, ownrgrp1, ownrnum1, EntryEditStep1,
                    ownerNam1, gender1, nidnum1, bregnum1, FatherName1, mothernam, spousenam, phone01, address01,
                    ownrarea, "",
                    "", "", "", "", "", "",
                    "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                    ForColor[EntryEditStep1], "Collapsed");
                    KhatOwnerList1.Add(ss);
                }
            }
            // In steps after the first, comparison information is refreshed after the change.
            if (EntryEditStep1 > 0) GetComparisonInformation();

            LblTotalOwnerAreaTitle_MouseDoubleClick(null, null);

            dgvOwner.ItemsSource = KhatOwnerList1;
            // Here both grids are bound to the same list, unlike the delete path, which gives
            // dgvPrimaryOwner a copy.
            dgvPrimaryOwner.ItemsSource = KhatOwnerList1;

            // Runs the owner clear-button handler once the grids are rebound.
            BtnClearOwner_Click(null, null);
        }
    }
}
