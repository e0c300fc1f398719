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
    public partial class frmSectCodeBook1 : UserControl
    {
        /// <summary>
        /// Loaded can fire again when the control is re-added to the visual tree, so this flag
        /// limits setup to the first load.
        /// </summary>
        bool FrmInitialized = false;
        List<SectListViewItem> SectList1 = new List<SectListViewItem>();
        uimLisGeneral uimGen1 = new uimLisGeneral();

        public frmSectCodeBook1()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (FrmInitialized) return;
            FrmInitialized = true;
            // Hiding the checkbox also disables double-click editing, because
            // DgvSect_MouseDoubleClick returns unless chkAdEd is visible.
            if (WpfProcessClass.SignedInUserAuthList.Find(x => x.uicode == "WPF_frmSectCodeBook1_chkAdEd") == null) chkAdEd.Visibility = Visibility.Hidden;
            GetSectInfoList();
        }

        private void GetSectInfoList()
        {
            dgvSect.ItemsSource = null;
            ProcessAccessParams pap1 = uimGen1.SetParamCompBrnSecCodeBook(WpfProcessClass.CompInfList[0].comcod, WpfProcessClass.VersionType, WpfProcessClass.AppVersion);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            // Only the first entry returned by PrepareCompBrnSecList is shown, so the result must
            // hold at least one entry.
            List<CompSecCodeBook> secList1 = uimGen1.PrepareCompBrnSecList(ds1)[0].SectionList;
            SectList1 = new List<SectListViewItem>();
            int i = 1;
            // sectcod keeps the trimmed code as received and is what lookups compare against.
            // sectcod1 and slnum are display forms passed through UnicodeNumEng2Ban, and slnum is
            // a 1-based counter with a trailing dot.
            foreach (CompSecCodeBook sec1 in secList1)
                SectList1.Add(new SectListViewItem
                {
                    slnum = AppCustomFunctions.UnicodeNumEng2Ban(i++.ToString()) + ".",
                    sectcod = sec1.sectcod.Trim(),
                    sectcod1 = AppCustomFunctions.UnicodeNumEng2Ban(sec1.sectcod.Trim()),
                    sectname = sec1.sectname,
                    sectdesc = sec1.sectdesc
                });
            dgvSect.ItemsSource = SectList1;
        }

        private void btnShowList_Click(object sender, RoutedEventArgs e)
        {
            GetSectInfoList();
        }

        private void CodeValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // This only filters typed text composition, and any character outside 0-9 and ০-৯ is
            // rejected. The 12-digit length check in UpdateSectInf remains the final gate.
            e.Handled = new Regex("[^0-9০-৯]").IsMatch(e.Text);
        }

        private void ChkAdEd_Click(object sender, RoutedEventArgs e)
        {
            // The fields are filled from the selected row before the grid is shown.
            // ShowTextBoxData leaves them locked until Add or Edit is pressed.
            if (chkAdEd.IsChecked == true && dgvSect.SelectedItem != null) ShowTextBoxData((SectListViewItem)dgvSect.SelectedItem);
            gridCodeEntry.Visibility = chkAdEd.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void DgvSect_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvSect.SelectedItem == null || chkAdEd.Visibility != Visibility.Visible) return;
            chkAdEd.IsChecked = true;
            // The handler reads neither argument, so nulls are passed.
            ChkAdEd_Click(null, null);
        }

        private void ShowTextBoxData(SectListViewItem item)
        {
            txtSectCod.Text = item.sectcod1;
            txtSectName.Text = item.sectname;
            txtSectDesc.Text = item.sectdesc;
            stkpCodeEntry.IsEnabled = false;
        }

        private void btnSect_Click(object sender, RoutedEventArgs e)
        {
            // Dispatch is by the button's XAML Name, so renaming a button silently drops its
            // action.
            switch (((Button)sender).Name)
            {
                case "btnAdd":
                    stkpCodeEntry.IsEnabled = true;
                    txtSectCod.IsEnabled = true;
                    // The Tag carries the mode ("Add", "Edit" or "None"). UpdateSectInf sends it
                    // to the server and uses it to pick the log wording.
                    btnUpdate.Tag = "Add";
                    AddEdit(false);
                    txtSectCod.Focus();
                    break;
                case "btnEdit":
                    stkpCodeEntry.IsEnabled = true;
                    // The code field is locked in Edit so that an existing row's key cannot
                    // change.
                    txtSectCod.IsEnabled = false;
                    btnUpdate.Tag = "Edit";
                    AddEdit(false);
                    txtSectName.Focus();
                    break;
                case "btnUpdate":
                    UpdateSectInf();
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
        /// true means idle, with only Add and Edit enabled. false means editing, with only Update
        /// enabled.
        /// </summary>
        private void AddEdit(bool done1)
        {
            btnUpdate.IsEnabled = !done1;
            btnAdd.IsEnabled = done1;
            btnEdit.IsEnabled = done1;
            if (done1) stkpCodeEntry.IsEnabled = false;
        }

        private void UpdateSectInf()
        {
            // Digits are converted back with UnicodeNumBan2Eng before the length check and the
            // list lookup, because sectcod holds the unconverted form.
            string sectcod1 = AppCustomFunctions.UnicodeNumBan2Eng(txtSectCod.Text.Trim());
            string AddEdit1 = btnUpdate.Tag.ToString();
            if (sectcod1.Length != 12 || txtSectName.Text.Trim().Length == 0)
            {
                MessageBox.Show("অকার্য্যকর কোড বা নাম সংরক্ষণ করা হয় নাই।\nকার্য্যকর ১২ অঙ্কের কোড ও নাম দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The duplicate check runs only for Add and only against the list from the last
            // refresh.
            if (AddEdit1 == "Add" && SectList1.Find(x => x.sectcod == sectcod1) != null)
            {
                MessageBox.Show("কোডটি ইতোমধ্যে সংরক্ষণ করা হয়েছে।\nপুনরায় সংরক্ষণ করার দরকার নাই, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (MessageBox.Show("তথ্য সংরক্ষণ নিশ্চিত", WpfProcessClass.AppTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

            ProcessAccessParams pap1 = uimGen1.SetParamUpdateSectInf(WpfProcessClass.CompInfList[0].comcod, sectcod1, txtSectName.Text.Trim(), txtSectDesc.Text.Trim(), AddEdit1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) { MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return; }
            WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", "দপ্তর কোড " + AppCustomFunctions.UnicodeNumEng2Ban(sectcod1) + " - " + txtSectName.Text.Trim() + (AddEdit1 == "Add" ? " সংযোজন" : " সংশোধন") + " করা হয়েছে");
            btnUpdate.Tag = "None";
            AddEdit(true);
            // GetSectInfoList replaces SectList1 with new objects, so the reselect lookup must run
            // after the reload.
            GetSectInfoList();
            SectListViewItem item1 = SectList1.Find(x => x.sectcod == sectcod1);
            if (item1 == null) return;
            dgvSect.SelectedItem = item1;
            dgvSect.ScrollIntoView(item1);
        }
    }
}
