/*
 * Shows a land-use code book in a grid and lets the user add or edit codes and print them as a
 * report. The first load fetches one dataset: its first table becomes the cached list bound to the
 * grid, and its second fills the main-class filter combo. Add and Edit open the entry fields and
 * store the mode in btnUpdate.Tag, and Update saves, reloads the list and reselects the saved row.
 * The duplicate check, the autocomplete search and the report all read the same cached list, with
 * codes converted between digit forms by UnicodeNumEng2Ban and UnicodeNumBan2Eng.
 */
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;
using LandSurveyUil;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AutoComplete = LandSurveyWpf.UserControls.AutoComplete;

namespace LandSurveyWpf.General
{
    /// <summary>
    /// Interaction logic for frmLUseCodeBook1.xaml
    /// </summary>
    public partial class frmLUseCodeBook1 : UserControl
    {
        /// <summary>
        /// Guards the Loaded handler, which WPF can raise more than once, such as when the control
        /// is re-added to the visual tree, so the initial fetch runs only once.
        /// </summary>
        bool FrmInitialized = false;
        /// <summary>
        /// In-memory cache of the code book that the grid, duplicate check, row lookup, search and
        /// report all use; each reload replaces it with a new list.
        /// </summary>
        List<RptLandUseList1> LandUseList1 = new List<RptLandUseList1>();
        uimLisGeneral uimGen1 = new uimLisGeneral();

        public frmLUseCodeBook1()
        {
            InitializeComponent();
    }

        #region==========UserControl========Events========
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (FrmInitialized == false)
            {
                FrmInitialized = true;
                // The entry panel stays hidden until the add/edit checkbox is ticked or a row is
                // opened.
                gridCodeEntry.Visibility = Visibility.Collapsed;
                GetLandUseInfoList();
            }
        }
        #endregion

        #region==============Events=========Functions=========
        private void GetLandUseInfoList()
        {
            // Unbinding first leaves the grid empty if the fetch below fails, since the method
            // then returns before rebinding.
            dgvLUse.ItemsSource = null;
            ProcessAccessParams pAccessParams = this.uimGen1.SetParamLandUseCodeBook(WpfProcessClass.AppComCode);
            DataSet dst = WpfProcessClass.GetLmsDataSet(pAccessParams, "CLASS");
            if (dst == null) return;

            LandUseList1.Clear();
            this.LandUseList1 = AppCustomFunctions.DataTableToList<RptLandUseList1>(dst.Tables[0]);
            cmbMainLandUse.Items.Clear();
            // The catch-all entry carries Tag "00000", which GetLandUseList reads as "no
            // main-class filter".
            cmbMainLandUse.Items.Add(new ComboBoxItem() { Content = "সকল ভূমির শ্রেণি", Tag = "00000" });
            // Each label shows the first two characters of mlucode and the name, with digits
            // converted; the Tag keeps the full trimmed mlucode so the search can compare it with
            // each record's mlucode.
            foreach (DataRow drow in dst.Tables[1].Rows)
                cmbMainLandUse.Items.Add(new ComboBoxItem()
                {
                    Content = AppCustomFunctions.UnicodeNumEng2Ban(drow["mlucode"].ToString().Trim().Substring(0, 2) + " - " + drow["mluname"].ToString().Trim()),
                    Tag = drow["mlucode"].ToString().Trim()
                });
            cmbMainLandUse.SelectedIndex = 0;

            dgvLUse.ItemsSource = this.LandUseList1;
        }


        private void TreeLUse_GotFocus(object sender, RoutedEventArgs e)
        {
        }


        private void btnExpandCollapse_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void CodeValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Marks any typed text containing a non-digit as handled so it never reaches the box;
            // for example "4a" is blocked and "4" passes.
            Regex regex = new Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void btnLUse_Click(object sender, RoutedEventArgs e)
        {
            // The case labels match the buttons' Name values, so renaming a button in XAML
            // silently disables its case.
            string sbtnName = ((Button)sender).Name.ToString().Trim();
            switch (sbtnName)
            {
                // Add fixes the two-digit main part and opens only the three-digit sub part; the
                // "Add" tag is sent as the save mode and also makes the duplicate check run.
                case "btnAdd":
                    stkpCodeEntry.IsEnabled = true;
                    txtLUseCode1.IsEnabled = false;
                    txtLUseCode2.IsEnabled = true;
                    btnUpdate.Tag = "Add";
                    AddEdit();
                    txtLUseCode2.Focus();
                    break;
                // Edit locks both code parts, so only the name and type can change for the shown
                // code.
                case "btnEdit":
                    stkpCodeEntry.IsEnabled = true;
                    txtLUseCode1.IsEnabled = false;
                    txtLUseCode2.IsEnabled = false;
                    btnUpdate.Tag = "Edit";
                    AddEdit();
                    txtLuName.Focus();
                    break;
                case "btnUpdate":
                    UpdateLandUseInf();
                    break;
                case "btnCancel":
                    btnUpdate.Tag = "None";
                    btnUpdate.IsEnabled = false;
                    btnAdd.IsEnabled = true;
                    btnEdit.IsEnabled = true;
                    chkAdEd.IsChecked = false;
                    // Setting IsChecked in code does not raise Click, so the handler is called
                    // directly to hide the entry panel.
                    ChkAdEd_Click(null,null);
                    break;
            }
        }

        private void UpdateLandUseInf()
        {
            // The code is the two boxes joined and converted to English digits, e.g. "01" + "005"
            // gives "01005"; codes shorter than five characters or ending in "000" (main-class
            // rows such as "01000") are refused.
            string sLucode = txtLUseCode1.Text.Trim() + txtLUseCode2.Text.Trim();
            sLucode = AppCustomFunctions.UnicodeNumBan2Eng(sLucode);
            if (sLucode.Length < 5 || sLucode.Substring(2, 3) == "000")
            {
                MessageBox.Show("অকার্য্যকর কোডটি সংরক্ষণ করা হয় নাই।\n"
                                + "কার্য্যকর কোড দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The sub-code box is enabled only in Add mode, so duplicates are checked only when a
            // new code is being created.
            if (txtLUseCode2.IsEnabled == true)
            {
                //=====Duplicate Checking=============
                List<RptLandUseList1> rptLandUseList1 = this.
                    LandUseList1.FindAll(x => x.lucode == sLucode);
                if (rptLandUseList1.Count > 0)
                {
                    MessageBox.Show("কোডটি ইতোমধ্যে সংরক্ষণ করা হয়েছে দরকার নাই।\n"
                                    + "পুনরায় সংরক্ষণ করার দরকার নাই, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                //=====End Duplicate Checking=============
            }
            var result = MessageBox.Show("তথ্য সংরক্ষণ নিশ্চিত", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);
            // Yes is the default; No and Cancel both abandon the save.
            if (result != MessageBoxResult.Yes) return;

            string sLuname = txtLuName.Text.Trim();
            string sLutype = txtLuType.Text.Trim();
            string sAddEditState = btnUpdate.Tag.ToString().Trim();
            ProcessAccessParams pAccessParams = this.uimGen1.SetParamUpdateLandUseInf(WpfProcessClass.CompInfList[0].comcod, sLucode, sLuname, sLutype, sAddEditState);
            DataSet dst = WpfProcessClass.GetLmsDataSet(pAccessParams, "CLASS");

            // A null dataset means the call failed; the first recorded database error is shown and
            // the form stays in its current mode.
            if (dst == null) { MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error); return; }
            this.lblLUseCode.Content = txtLUseCode1.Text.Trim() + "-" + txtLUseCode2.Text.Trim();
            this.lblLUseCode.Tag = sLucode;
            btnUpdate.IsEnabled = false;
            btnAdd.IsEnabled = true;
            btnEdit.IsEnabled = true;
            // The reload replaces the cached list, so the saved code is found and selected again
            // in the new data.
            GetLandUseInfoList();
            ScrollSelectListViewItem(sLucode);
        }

        private void AddEdit()
        {
            btnUpdate.IsEnabled = true;
            btnAdd.IsEnabled = false;
            btnEdit.IsEnabled = false;
        }

        /// <summary>
        /// Because the grid is bound to the cached list in the same order, the position found in
        /// the list is also the grid row index.
        /// </summary>
        private void ScrollSelectListViewItem(string sLucode)
        {
            int iIndex = 0;
            foreach (RptLandUseList1 rptl in this.LandUseList1)
            {
                if (rptl.lucode == sLucode)
                {
                    break;
                }
                iIndex++;
            }
            dgvLUse.ScrollIntoView(dgvLUse.Items[iIndex]);
            dgvLUse.SelectedIndex = iIndex;
        }

        private void BtnFindLUseCode_Click(object sender, RoutedEventArgs e)
        {
            if (AutoCompleteLUseCode.SelectedValue == null) return;
            string sLucode = AutoCompleteLUseCode.SelectedValue.ToString().Trim();
            // The selection is cleared after it is read so the next search starts empty.
            AutoCompleteLUseCode.SelectedValue = null;
            if (sLucode.Length == 0) return;
            ScrollSelectListViewItem(sLucode);
        }

        /// <summary>
        /// Also called with null arguments from Cancel and the grid handlers; it fills the fields
        /// only when ticked and a row is selected, and always sets the panel's visibility from the
        /// checkbox.
        /// </summary>
        private void ChkAdEd_Click(object sender, RoutedEventArgs e)
        {
            if (chkAdEd.IsChecked==true)
                if (dgvLUse.SelectedIndex >= 0)
                {
                    RptLandUseList1 rptl = (RptLandUseList1)dgvLUse.SelectedItem;
                    showTextBoxData(rptl.lucode);
                }
            gridCodeEntry.Visibility =chkAdEd.IsChecked==true? Visibility.Visible: Visibility.Collapsed;
        }
        /// <summary>
        /// Fills the read-only view from the first cached record with this code; the type line is
        /// added only for sub-codes, i.e. codes not ending in "000".
        /// </summary>
        private void showTextBoxData(string lucode)
        {
            txtblMnGr.Text = "";
            List<RptLandUseList1> rptl = this.LandUseList1.FindAll(x => x.lucode == lucode);
            string StrData = "ভূমির শ্রেণি : " + rptl[0].mluname.Trim();

            StrData += rptl[0].lucode.Substring(2, 3) != "000" ?
                       "\n\nভূমির ধরণ : " + rptl[0].lutype.Trim()
                       : "";
            txtblMnGr.Text = AppCustomFunctions.UnicodeNumEng2Ban(StrData);
            RptLandUseList1[] rpt = this.LandUseList1.FindAll(x => x.lucode == lucode).ToArray();
            string sLucode = AppCustomFunctions.UnicodeNumEng2Ban(rpt[0].lucode.ToString());
            // The converted code is split 2 + 3, e.g. "01005" becomes "01" and "005" in converted
            // digits, matching the two entry boxes.
            txtLUseCode1.Text = sLucode.Substring(0, 2);
            txtLUseCode2.Text = sLucode.Substring(2, 3);
            lblLUseCode.Content = AppCustomFunctions.UnicodeNumEng2Ban(rpt[0].lucodeb.ToString());
            lblLUseCode.Tag = rpt[0].lucode.ToString();
            txtLuName.Text = rpt[0].luname.ToString();
            txtLuType.Text = rpt[0].lutype.Trim();
            // Viewing leaves the entry fields disabled until Add or Edit turns them on.
            stkpCodeEntry.IsEnabled = false;
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            // With no cached rows there is nothing to report.
            if (this.LandUseList1.Count == 0) return;
            var RptGeneralInfo1 = WpfProcessClass.GetRptGenInfo(DateTime.Now, "");
            RptGeneralInfo1[0].RptParVal1 = "ভূমির শ্রেণিবিন্যাসের কোড বহি";
            Microsoft.Reporting.WinForms.LocalReport localReport =
                LandSurveyRpt.General.GeneralReportSetup.GetLocalReport(
                    "General.RptLUseCodeBook1",
                    LandUseList1, null, RptGeneralInfo1);
            string ReportTitle = RptGeneralInfo1[0].RptParVal1;
            string sSelectedOption = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // PDF, PDF2, WORD and EXCEL are passed through unchanged, "NP" becomes "Normal", and
            // any other tag falls back to "PrintLayout".
            string stReportType = ((sSelectedOption == "PDF" || sSelectedOption == "PDF2" || sSelectedOption == "WORD" || sSelectedOption == "EXCEL") ? sSelectedOption : ((sSelectedOption == "NP") ? "Normal" : "PrintLayout"));
            WpfProcessClass.ViewReportInWindow(localReport, ReportTitle, "Unknown_Normal_Dialog", stReportType, "", true, false);
        }



        /// <summary>
        /// Opens the entry panel for the selected row; the Enter key reuses this path with null
        /// arguments.
        /// </summary>
        private void DgvLUse_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvLUse.SelectedItem == null) return;
            chkAdEd.IsChecked = true;
            ChkAdEd_Click(null, null);
        }

        private void DgvLUse_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)  return;
            DgvLUse_MouseDoubleClick(null, null);
        }
        /// <summary>
        /// Marking Enter handled after committing stops the grid from moving to the next row; the
        /// later KeyUp still fires and opens the panel for the current row.
        /// </summary>
        private void DgvLUse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    dgvLUse.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvLUse.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }

        private void AutoCompleteLUseCode_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {        
            // An empty pattern cancels the lookup instead of listing every code.
            if(string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetLandUseList(args.Pattern);
        }

        /// <summary>
        /// Converts the pattern's digits to match ludesc, keeps only the chosen main class unless
        /// "00000" is selected, and returns at most 100 records whose description contains the
        /// pattern; e.g. "12" with main class "01000" returns only that class's entries whose
        /// ludesc contains the converted "12".
        /// </summary>
        private ObservableCollection<RptLandUseList1> GetLandUseList(string Pattern)
        {       
            Pattern = AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            string sMcode = ((ComboBoxItem)cmbMainLandUse.SelectedItem).Tag.ToString();
            sMcode = sMcode == "00000" ? "" : sMcode;
            var lList = this.LandUseList1;
            if(sMcode .Length>0) lList= this.LandUseList1.FindAll(x => x.mlucode== sMcode).ToList<RptLandUseList1>();
            return new ObservableCollection<RptLandUseList1>(lList.Where((x,match)=>x.ludesc.Trim().Contains(Pattern.Trim())).Take<RptLandUseList1>(100));          
        }

        /// <summary>
        /// Enter in the sub-code box moves focus to the next field instead of being taken as input.
        /// </summary>
        private void TxtLUseCode2_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Enter)) return;
            UIElement uiElement = sender as UIElement;
            if (uiElement != null)
                uiElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }    
    #endregion
}
