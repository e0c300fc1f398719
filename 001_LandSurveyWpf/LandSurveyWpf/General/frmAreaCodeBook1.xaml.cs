/*
 * Lists area codes of one level and group from the service and lets users who hold the
 * WPF_frmAreaCodeBook1_chkAdEd permission add or edit one area at a time. btnUpdate.Tag carries
 * the mode between clicks: "Add" or "Edit" while the entry panel is open and "None" otherwise.
 * UpdateAreaInf sends that mode to the service. After a save, the list is fetched again and the
 * saved code is reselected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LandSurveyCal;
using LandSurveyUil;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyUil.uimLisGeneral;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace LandSurveyWpf.General
{
    public partial class frmAreaCodeBook1 : UserControl
    {
        bool FrmInitialized = false;
        List<AreaListViewItem> AreaList1 = new List<AreaListViewItem>();
        uimLisGeneral uimGen1 = new uimLisGeneral();

        public frmAreaCodeBook1()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (FrmInitialized) return;
            FrmInitialized = true;
            // Without the permission the checkbox is hidden, which also blocks the double-click
            // route into editing, because that route checks the checkbox's visibility.
            if (WpfProcessClass.SignedInUserAuthList.Find(x => x.uicode == "WPF_frmAreaCodeBook1_chkAdEd") == null) chkAdEd.Visibility = Visibility.Hidden;
            GetAreaInfoList();
        }

        private void GetAreaInfoList()
        {
            dgvArea.ItemsSource = null;
            string level1 = ((ComboBoxItem)cmbAreaLevel.SelectedItem).Tag.ToString();
            // The group text goes through UnicodeNumBan2Eng and gets "%" appended before it is
            // passed as the group filter.
            string group1 = AppCustomFunctions.UnicodeNumBan2Eng(txtAreaGroup.Text.Trim()) + "%";
            ProcessAccessParams pap1 = uimGen1.SetParamAreaInfCodeBook(WpfProcessClass.CompInfList[0].comcod, group1, level1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            AreaList1 = AppCustomFunctions.DataTableToList<AreaListViewItem>(ds1.Tables[0]);
            int i = 1;
            foreach (AreaListViewItem item in AreaList1)
                item.slnum = AppCustomFunctions.UnicodeNumEng2Ban(i++.ToString()) + ".";
            dgvArea.ItemsSource = AreaList1;
        }

        private void btnShowList_Click(object sender, RoutedEventArgs e)
        {
            GetAreaInfoList();
        }

        private void CodeValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed character outside ASCII 0-9 and Bangla ০-৯; setting Handled stops
            // the character, so "৫" or "5" goes in but "a" does not.
            e.Handled = new Regex("[^0-9০-৯]").IsMatch(e.Text);
        }

        private void ChkAdEd_Click(object sender, RoutedEventArgs e)
        {
            // Neither argument is read, which lets the cancel case and the double-click handler
            // pass nulls; the selected row fills the panel before the panel is shown.
            if (chkAdEd.IsChecked == true && dgvArea.SelectedItem != null) ShowTextBoxData((AreaListViewItem)dgvArea.SelectedItem);
            gridCodeEntry.Visibility = chkAdEd.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void DgvArea_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvArea.SelectedItem == null || chkAdEd.Visibility != Visibility.Visible) return;
            chkAdEd.IsChecked = true;
            ChkAdEd_Click(null, null);
        }

        /// <summary>
        /// Fills the panel for viewing only; stkpCodeEntry stays disabled until Add or Edit enables
        /// it.
        /// </summary>
        private void ShowTextBoxData(AreaListViewItem item)
        {
            txtUnitCod.Text = AppCustomFunctions.UnicodeNumEng2Ban(item.unitcod.Trim());
            txtUnitNam.Text = item.unitnam;
            txtUnitRefs.Text = item.unitrefs;
            txtResaNum.Text = item.resanum;
            txtGeoCode.Text = item.geocode;
            txtAreaType.Text = item.areatype;
            stkpCodeEntry.IsEnabled = false;
        }

        private void btnArea_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches on the button's Name, so renaming a button in the view stops its case
            // from running; Edit locks the code box because the code selects the row to change.
            switch (((Button)sender).Name)
            {
                case "btnAdd":
                    stkpCodeEntry.IsEnabled = true;
                    txtUnitCod.IsEnabled = true;
                    btnUpdate.Tag = "Add";
                    txtAreaType.Text = ((ComboBoxItem)cmbAreaLevel.SelectedItem).Tag.ToString();
                    AddEdit(false);
                    txtUnitCod.Focus();
                    break;
                case "btnEdit":
                    stkpCodeEntry.IsEnabled = true;
                    txtUnitCod.IsEnabled = false;
                    btnUpdate.Tag = "Edit";
                    AddEdit(false);
                    txtUnitNam.Focus();
                    break;
                case "btnUpdate":
                    UpdateAreaInf();
                    break;
                case "btnCancel":
                    btnUpdate.Tag = "None";
                    AddEdit(true);
                    chkAdEd.IsChecked = false;
                    ChkAdEd_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// true is the idle state, with Add and Edit enabled, Update disabled and the panel locked;
        /// false is editing, with only Update enabled.
        /// </summary>
        private void AddEdit(bool done1)
        {
            btnUpdate.IsEnabled = !done1;
            btnAdd.IsEnabled = done1;
            btnEdit.IsEnabled = done1;
            if (done1) stkpCodeEntry.IsEnabled = false;
        }

        private void UpdateAreaInf()
        {
            string unitcod1 = AppCustomFunctions.UnicodeNumBan2Eng(txtUnitCod.Text.Trim());
            string AddEdit1 = btnUpdate.Tag.ToString();
            // After conversion the code must be nine characters long and must not start with "00",
            // and the name must not be empty; "012345678" passes, while "001234567" or an
            // eight-digit code is refused.
            if (unitcod1.Length != 9 || unitcod1.Substring(0, 2) == "00" || txtUnitNam.Text.Trim().Length == 0)
            {
                MessageBox.Show("অকার্য্যকর কোড বা নাম সংরক্ষণ করা হয় নাই।\nকার্য্যকর ৯ অঙ্কের কোড ও নাম দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The duplicate check runs only in Add mode and only against the rows currently loaded
            // in AreaList1.
            if (AddEdit1 == "Add" && AreaList1.Find(x => x.unitcod.Trim() == unitcod1) != null)
            {
                MessageBox.Show("কোডটি ইতোমধ্যে সংরক্ষণ করা হয়েছে।\nপুনরায় সংরক্ষণ করার দরকার নাই, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (MessageBox.Show("তথ্য সংরক্ষণ নিশ্চিত", WpfProcessClass.AppTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

            ProcessAccessParams pap1 = uimGen1.SetParamUpdateAreaInf(WpfProcessClass.CompInfList[0].comcod, unitcod1, txtUnitNam.Text.Trim(),
                txtUnitRefs.Text.Trim(), txtResaNum.Text.Trim(), txtGeoCode.Text.Trim(), txtAreaType.Text.Trim(), AddEdit1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            // A null result shows the first entry of DatabaseErrorInfoList and leaves the panel
            // open in its current mode.
            if (ds1 == null) { MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return; }
            WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", "এলাকা কোড " + AppCustomFunctions.UnicodeNumEng2Ban(unitcod1) + " - " + txtUnitNam.Text.Trim() + (AddEdit1 == "Add" ? " সংযোজন" : " সংশোধন") + " করা হয়েছে");
            btnUpdate.Tag = "None";
            AddEdit(true);
            // Reload first, then select the saved row and scroll to it if the new list holds it.
            GetAreaInfoList();
            AreaListViewItem item1 = AreaList1.Find(x => x.unitcod.Trim() == unitcod1);
            if (item1 == null) return;
            dgvArea.SelectedItem = item1;
            dgvArea.ScrollIntoView(item1);
        }
    }
}
