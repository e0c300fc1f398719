/*
 * WPF user control for keeping survey records (code, name, description, status) and linking mouza
 * area codes to a chosen survey. The survey list is loaded once into SurveyList1 and bound to
 * dgvSurvey. The Add, Edit, Update and Cancel buttons share btnUpdate.Tag as the save mode, and
 * UpdateSurveyInf and BtnAddMouza_Click pass it to the save calls. District and thana
 * auto-complete boxes narrow the mouza query run by btnShowMouzaList_Click, which fills
 * MouzaAreaList. Every database call goes through WpfProcessClass.GetLmsDataSet, and a null
 * DataSet is treated as failure.
 */
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;
using LandSurveyRpt.LandInfo;
using LandSurveyUil;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using static LandSurveyCal.AppCustomFunctions;
using static LandSurveyUil.uimLisGeneral;
using System.Collections.ObjectModel;
using System.Dynamic;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Size = System.Windows.Size;

namespace LandSurveyWpf.LandInfo
{
    /// <summary>
    /// Interaction logic for frmEntrySurvey101.xaml
    /// </summary>
    public partial class frmEntrySurvey101 : UserControl
    {
        /// <summary>
        /// Guards UserControl_Loaded so the first-time setup runs once, because WPF raises Loaded
        /// again each time the control re-enters the visual tree.
        /// </summary>
        bool FrmInitialized = false;
        /// <summary>
        /// Backs dgvSurvey, and is the lookup source for duplicate checks, row selection and the
        /// report; refilled by GetSurveyInformation.
        /// </summary>
        List<RptSurveyInfo01> SurveyList1 = new List<RptSurveyInfo01>();
        /// <summary>
        /// Mouza rows for the selected survey, replaced on each btnShowMouzaList_Click and used for
        /// row selection and for 6-character area pattern searches.
        /// </summary>
        List<AreaListViewItem> MouzaAreaList = new List<AreaListViewItem>();
        uimLisLandInfo uimLinf1 = new uimLisLandInfo();

        /// <summary>
        /// These three values are read from the first signed-in user when the control is
        /// constructed, so a user must be signed in before it is created; they go into both save
        /// calls.
        /// </summary>
        string usrid1 = WpfProcessClass.SignedInUserList[0].rescode;
        string usrses1 = WpfProcessClass.SignedInUserList[0].sessionID;
        string termid1 = WpfProcessClass.SignedInUserList[0].terminalID;

        DateTime rowtime1 = DateTime.Now;

        public frmEntrySurvey101()
        {
            InitializeComponent();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }           
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            // Only the first load hides the entry grid and queries the surveys.
            if (!FrmInitialized)
            {
                FrmInitialized = true;

                gridCodeEntry.Visibility = Visibility.Collapsed;
                GetSurveyInformation();
            }
        }

        /// <summary>
        /// Rebuilds SurveyList1 from the first table returned for the company code with "%" as the
        /// survey filter. The grid is detached first and reattached at the end, because a List
        /// raises no change notifications and rebinding the same list is what refreshes the view.
        /// If the query returns null, the method returns with the grid left empty and the old list
        /// contents in place.
        /// </summary>
        private void GetSurveyInformation()
        {
            dgvSurvey.ItemsSource = null;
            ProcessAccessParams prm1 = uimLinf1.SetParamForSurveyPrimaryInfo(WpfProcessClass.AppComCode, "%");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(prm1);
            if (ds1 == null) return;

            SurveyList1.Clear();

            // Running serial number: the third row gets UnicodeNumEng2Ban("3") followed by ".".
            // rsnum keeps the raw column value, while rsnumb holds the converted form.
            int slnum1 = 1;
            foreach (DataRow row1 in ds1.Tables[0].Rows)
            {
                RptSurveyInfo01 surinf1 = new RptSurveyInfo01()
                {
                    slnum = UnicodeNumEng2Ban(slnum1.ToString()) + ".",
                    rsnum = row1["rsnum"].ToString(),
                    rsnumb = UnicodeNumEng2Ban(row1["rsnum"].ToString()),
                    rsname = row1["rsname"].ToString(),
                    rsdesc = row1["rsdesc"].ToString(),
                    rsstatus = row1["rsstatus"].ToString(),
                };
                SurveyList1.Add(surinf1);
                slnum1++;

            }

            dgvSurvey.ItemsSource = SurveyList1;

        }

        /// <summary>
        /// One handler serves all four buttons and dispatches on the button's Name. The string in
        /// btnUpdate.Tag ("Add", "Edit" or "None") is the mode later sent as the update code.
        /// </summary>
        private void btnSurvey_Click(object sender, RoutedEventArgs e)
        {
            String btnid1 = ((Button)sender).Name.ToString().Trim();

            switch (btnid1)
            {
                // Add unlocks the code box so a new code can be typed; Edit locks it so only the
                // loaded record's other fields change.
                case "btnAdd":
                    stkpCodeEntry.IsEnabled = true;
                    txtRsCode.IsEnabled = true;
                    btnUpdate.Tag = "Add";
                    AddEdit();
                    txtRsCode.Focus();
                    break;
                case "btnEdit":
                    stkpCodeEntry.IsEnabled = true;
                    txtRsCode.IsEnabled = false;
                    btnUpdate.Tag = "Edit";
                    AddEdit();
                    txtRsName.Focus();
                    break;
                case "btnUpdate":
                    UpdateSurveyInf();
                    break;
                case "btnCancel":
                    btnUpdate.Tag = "None";
                    btnUpdate.IsEnabled = false;
                    btnAdd.IsEnabled = true;
                    btnEdit.IsEnabled = true;
                    // Setting IsChecked in code does not raise Click, so the handler is called
                    // directly to collapse the entry grid.
                    chkAdEd.IsChecked = false;
                    ChkAdEd_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Saves the entry fields. Order of checks: the code must be at least six characters after
        /// UnicodeNumBan2Eng; in Add mode (code box enabled) it must not already be in SurveyList1;
        /// then the user must answer Yes. After a successful save, the list is reloaded and the
        /// saved row is selected.
        /// </summary>
        private void UpdateSurveyInf()
        {
            string rsnum1 = txtRsCode.Text.Trim();
            rsnum1 = UnicodeNumBan2Eng(rsnum1);

            if (rsnum1.Length < 6)
            {
                System.Windows.MessageBox.Show("অকার্য্যকর কোডটি সংরক্ষণ করা হয় নাই।\n" +
                                  "কার্য্যকর কোড দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                                  MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
                        
            // In Edit mode the code box is disabled and the code is expected to exist, so the
            // duplicate check runs only for Add.
            if (txtRsCode.IsEnabled)
            {
                List<RptSurveyInfo01> plist1 = SurveyList1.FindAll(x => x.rsnum == rsnum1);
                if (plist1.Count > 0)
                {
                    System.Windows.MessageBox.Show("কোডটি ইতোমধ্যে সংরক্ষণ করা হয়েছে দরকার নাই।\n" +
                                       "পুনরায় সংরক্ষণ করার দরকার নাই, ধন্যবাদ।", WpfProcessClass.AppTitle,
                                       MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            
            var result1 = System.Windows.MessageBox.Show("তথ্য সংরক্ষণ নিশ্চিত",WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel,
                                                          MessageBoxImage.Question,MessageBoxResult.Yes,MessageBoxOptions.None);
            // The dialog defaults to Yes, and No and Cancel both abort.
            if (result1 != MessageBoxResult.Yes)
            {
                return;
            }

            string rsname1 = txtRsName.Text.Trim();
            string rsdesc1 = txtRsDesc.Text.Trim();
            string rsstatus1 = txtRsStatus.Text.Trim();

            string updcod1 = btnUpdate.Tag.ToString().Trim();

            ProcessAccessParams prm1 = uimLinf1.SetParamUpdateSurveyInf(WpfProcessClass.CompInfList[0].comcod,
                                       rsnum1, rsname1, rsdesc1, rsstatus1, usrid1, usrses1,termid1, updcod1);
            DataSet ds = WpfProcessClass.GetLmsDataSet(prm1);

            // A null DataSet means failure; the message shown is the first entry of
            // DatabaseErrorInfoList.
            if (ds == null)
            {
                System.Windows.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage,
                                  WpfProcessClass.AppTitle, MessageBoxButton.OK,
                                  MessageBoxImage.Error);

                return;
            }

            // The label keeps the typed text for display, and its Tag holds the converted code.
            lblRsCode.Content = txtRsCode.Text.Trim();
            lblRsCode.Tag = rsnum1;
            btnUpdate.IsEnabled = false;
            btnAdd.IsEnabled = true;
            btnEdit.IsEnabled = true;

            GetSurveyInformation();
            ScrollSelectListViewItem(rsnum1);

        }

        /// <summary>
        /// Finds the position of rsnum1 in SurveyList1 and selects that grid row. If the code is
        /// absent, i ends equal to the list count, and the bounds check returns without changing
        /// the selection. This assumes the grid's item order matches SurveyList1.
        /// </summary>
        private void ScrollSelectListViewItem(string rsnum1)
        {
            int i = 0;
            foreach (RptSurveyInfo01 item in SurveyList1)
            {
                if (item.rsnum == rsnum1)
                {
                    break;
                }
                i++;
            }

            if (i >= dgvSurvey.Items.Count) return;

            dgvSurvey.ScrollIntoView(dgvSurvey.Items[i]);
            dgvSurvey.SelectedIndex = i;
        }

        /// <summary>
        /// Puts the buttons in editing state: only Update is enabled until Update succeeds or
        /// Cancel is pressed.
        /// </summary>
        private void AddEdit()
        {
            btnUpdate.IsEnabled = true;
            btnAdd.IsEnabled = false;
            btnEdit.IsEnabled = false;          
        }

        /// <summary>
        /// When the box is checked and a row is selected, the row's values are copied into the
        /// entry fields. The entry grid is shown or hidden to follow the box, whether or not a row
        /// was selected.
        /// </summary>
        private void ChkAdEd_Click(object sender, RoutedEventArgs e)
        {
            if (chkAdEd.IsChecked == true)
            {
                if (dgvSurvey.SelectedIndex >= 0)
                {
                    RptSurveyInfo01 rsinf1 = (RptSurveyInfo01)dgvSurvey.SelectedItem;
                    showTextBoxData(rsinf1.rsnum);
                }
            }

            gridCodeEntry.Visibility = (chkAdEd.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Fills the entry fields from the first SurveyList1 entry with the given code, then
        /// disables the entry panel, so the user must press Add or Edit before changing anything.
        /// </summary>
        private void showTextBoxData(string rsnum1)
        {
            List<RptSurveyInfo01> qrs = SurveyList1.FindAll(x => x.rsnum == rsnum1);
            var dataarr = SurveyList1.FindAll(x => x.rsnum == rsnum1).ToArray();
            
            string rsnum2 = UnicodeNumEng2Ban(dataarr[0].rsnum.ToString());
            txtRsCode.Text = rsnum2;

            lblRsCode.Content = UnicodeNumEng2Ban(dataarr[0].rsnum.ToString());
            lblRsCode.Tag = dataarr[0].rsnum.ToString();

            txtRsName.Text = dataarr[0].rsname.ToString();
            txtRsDesc.Text = dataarr[0].rsdesc.Trim();
            txtRsStatus.Text = dataarr[0].rsstatus.Trim();

            stkpCodeEntry.IsEnabled = false;
        }

        /// <summary>
        /// Builds the local report "LandInfo.RptSurveyInf01" from SurveyList1, with the title set
        /// in the first general-info parameter. Nothing happens while the list is empty.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            if (SurveyList1.Count == 0) return;

            List<ReportGeneralInfo> rList = WpfProcessClass.GetRptGenInfo(DateTime.Now, "");
            rList[0].RptParVal1 = "জরিপের প্রাথমিক তথ্য তালিকা";

            var report1 = LandInfoReportSetup.GetLocalReport("LandInfo.RptSurveyInf01", SurveyList1, null, rList);
            string ttl1 = rList[0].RptParVal1;

            var item = (ComboBoxItem)cmbOutputOption.SelectedItem;
            string otype1 = item.Tag.ToString().Trim();

            // PDF, PDF2, WORD and EXCEL pass through unchanged, NP becomes "Normal", and any other
            // tag becomes "PrintLayout".
            string otype2 = new[] { "PDF", "PDF2", "WORD", "EXCEL" }.Contains(otype1) ? otype1 
                          : (otype1 == "NP") ? "Normal" : "PrintLayout";

            WpfProcessClass.ViewReportInWindow(report1, ttl1, "Unknown_Normal_Dialog", otype2);
        }

        /// <summary>
        /// Opens the selected survey in the entry grid; also reached from the Enter key on the
        /// grid.
        /// </summary>
        private void DgvSurvey_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvSurvey.SelectedItem == null) return;
            chkAdEd.IsChecked = true;
            ChkAdEd_Click(null,null);
        }

        private void DgvSurvey_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            DgvSurvey_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Enter commits the current cell and row edits and marks the key handled, which stops the
        /// grid's own Enter handling; the KeyUp handler then opens the row.
        /// </summary>
        private void DgvSurvey_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    dgvSurvey.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvSurvey.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Rejects any typed text that contains a character outside ASCII 0-9, by marking the input
        /// event handled.
        /// </summary>
        private void CodeValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Enter moves focus to the next control instead of being consumed by the text box.
        /// </summary>
        private void TxtRsCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Return)) return;

            UIElement element = sender as UIElement;
            element?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Loads the mouza rows for the selected survey, selecting the first survey row if none is
        /// selected. The survey's code is kept in lblRsName2.Tag, which BtnAddMouza_Click reads
        /// later. Senders are not used, so the method can be called with nulls.
        /// </summary>
        private void btnShowMouzaList_Click(object sender, RoutedEventArgs e)
        {
            if (dgvSurvey.Items.Count == 0) return;
            if (dgvSurvey.SelectedIndex < 0) dgvSurvey.SelectedIndex = 0;

            dgvMouza.ItemsSource = null;

            RptSurveyInfo01 survinf1 = (RptSurveyInfo01)dgvSurvey.SelectedItem;

            lblRsName2.Content = survinf1.rsname.Trim();
            lblRsName2.Tag = survinf1.rsnum;

            // Area filter: empty when nothing is chosen, otherwise the first 4 characters of the
            // district value. A chosen thana overrides it with its first 6 characters, e.g. thana
            // "123456..." gives "123456".
            string area1 = "";
            if (autoDistSearch.SelectedValue != null) area1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            if (autoThanaSearch.SelectedValue != null) area1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);

            string rsnum1 = survinf1.rsnum;
            ProcessAccessParams prm1 = uimLinf1.SetParamForRsMouzaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1, area1, "PRIMARY");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(prm1);
            if (ds1 == null) return;
           
            MouzaAreaList = DataTableToList<AreaListViewItem>(ds1.Tables[0]);
            dgvMouza.ItemsSource = MouzaAreaList;
        }
       
        /// <summary>
        /// A menu item's Uid picks the target box ("District" or the thana box). The box gets the
        /// full list as its source, the item's unit code as its value, and the item's caption as
        /// its tooltip.
        /// </summary>
        private void autoSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            String uid1 = ((MenuItem)sender).Uid.ToString();

            UserControls.AutoComplete autocontrol1 = uid1 == "District" ? autoDistSearch : autoThanaSearch;

            autocontrol1.ItemsSource = (uid1 == "District") ? WpfProcessClass.DistrictAreaList : WpfProcessClass.ThanaAreaList;
            autocontrol1.SelectedValue = ((MenuItem)sender).Tag.ToString().Trim();
            autocontrol1.ToolTip = ((MenuItem)sender).Header.ToString().Trim();
        }

        /// <summary>
        /// The 2-character tag selects the district branch of GetAreaNameList. An empty pattern
        /// cancels binding instead of searching.
        /// </summary>
        private void AutoDistSearch_PatternChanged(object sender, UserControls.AutoComplete.AutoCompleteArgs args)
        {
            string tag1 = "00";

            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else 
                args.DataSource = GetAreaNameList(args.Pattern, tag1);

            autoDistSearch.ToolTip = null;
        }

        /// <summary>
        /// A new district clears the thana choice, since the old thana may belong to another
        /// district. Other boxes are checked through ValidateAreaSelection.
        /// </summary>
        private void AutoAreaSearch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string ssender1 = ((UserControls.AutoComplete)sender).Name.ToString();
            string area1 = ssender1 == "autoDistSearch" ? "DISTRICT" : ssender1 == "autoThanaSearch" ? "THANA" : "MOUZA";

            if (ssender1 == "autoDistSearch")
            {

                if (autoDistSearch.SelectedValue == null) return;
                autoThanaSearch.SelectedValue = null;
               
                // Builds the division code from the first two characters of the district value
                // followed by "0000000".
                string tag1v = autoDistSearch.SelectedValue.ToString().Substring(0, 2) + "0000000";
                var zonearealst1 =  WpfProcessClass.DivisionAreaList.FindAll(x => x.unitcod == tag1v);

            }
            else
            {
                ValidateAreaSelection(area1);
            }
        }

        /// <summary>
        /// Thana suggestions need a chosen district; the district's 4-character prefix is passed as
        /// the tag.
        /// </summary>
        private void AutoThanaSearch_PatternChanged(object sender, UserControls.AutoComplete.AutoCompleteArgs args)
        {
            if (autoDistSearch.SelectedValue == null) return;
            string tag1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);

            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else 
                args.DataSource = GetAreaNameList(args.Pattern, tag1);

            autoThanaSearch.ToolTip = null;
        }

        /// <summary>
        /// The length of tag1 picks the source list: 2 searches districts, 4 searches thanas whose
        /// code starts with the tag, and 6 searches MouzaAreaList the same way. Any other length
        /// returns an empty collection. The pattern goes through UnicodeNumEng2Ban before matching
        /// unitdesc1. Take(100) runs before OrderBy, so the first 100 matches in list order are
        /// kept and then sorted by unitnam.
        /// </summary>
        private ObservableCollection<AreaListViewItem> GetAreaNameList(string Pattern, string tag1)
        {
            Pattern = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            ObservableCollection<AreaListViewItem> areanamelst =  new ObservableCollection<AreaListViewItem>();

            switch (tag1.Length)
            {
                case 2:
                    areanamelst = new ObservableCollection<AreaListViewItem>
                     ((from x in WpfProcessClass.DistrictAreaList
                       where x.unitdesc1.Trim().Contains(Pattern.Trim())
                       select x).Take(100).OrderBy(y => y.unitnam));
                    break;

                case 4:  // Thana
                    areanamelst = new ObservableCollection<AreaListViewItem>
                        ((from x in WpfProcessClass.ThanaAreaList
                          where x.unitcod.Substring(0, 4) == tag1.Substring(0, 4) && x.unitdesc1.Trim().Contains(Pattern.Trim())
                          select x).Take(100).OrderBy(y => y.unitnam));
                    break;

                case 6:
                    areanamelst = new ObservableCollection<AreaListViewItem>
                   ((from x in MouzaAreaList
                     where x.unitcod.Substring(0, 6) == tag1.Substring(0, 6) && x.unitdesc1.Trim().Contains(Pattern.Trim())
                     select x).Take(100).OrderBy(y => y.unitnam));
                    break;
            }
            return areanamelst;

        }

        /// <summary>
        /// Rebuilds the thana context menu on each focus. It first clears a thana that does not
        /// belong to the chosen district, then lists that district's thanas by unitnam and opens
        /// the menu. With no district chosen, the menu stays empty and does not open.
        /// </summary>
        private void AutoThanaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoThanaSearch.ContextMenu.Items.Clear();
            ValidateAreaSelection("DISTRICT");

            if (autoDistSearch.SelectedValue == null) return;
            string dist1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            var thanalst1 = WpfProcessClass.ThanaAreaList.FindAll(x => x.unitcod.Substring(0, 4) == dist1).OrderBy(x => x.unitnam).ToList();

            foreach (AreaListViewItem item in thanalst1)
            {
                MenuItem mitem = new MenuItem()
                {
                    Header = item.unitdesc1.Trim(),
                    Tag = item.unitcod,
                    Uid = "Thana"
                };

                mitem.Click += new RoutedEventHandler(autoSearch_ContextMenu_MouseClick);
                autoThanaSearch.ContextMenu.Items.Add(mitem);

            }

            // sender is passed on, so this handler must be attached to the AutoComplete box
            // itself.
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Compares the district's 4-character prefix with the first 4 characters of the thana. A
        /// missing value becomes a filler ("BBBB" or "CCCCCC"), so a missing side never matches and
        /// the thana is cleared. Only "ALL" can return false, when either box is empty.
        /// </summary>
        private bool ValidateAreaSelection(string area1 = "ALL")
        {
            string dist1 = autoDistSearch.SelectedValue == null ? "BBBB" : autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            string thana1 = autoThanaSearch.SelectedValue == null ? "CCCCCC" : autoThanaSearch.SelectedValue.ToString().Substring(0, 6);

            switch (area1)
            {
                case "DISTRICT":

                    if (dist1 != thana1.Substring(0, 4))
                    {
                        autoThanaSearch.SelectedValue = null;
                    }
                    break;
                case "THANA":
                    if (dist1 != thana1.Substring(0, 4)) autoThanaSearch.SelectedValue = null;                   
                    break;
                case "ALL":
                    if (autoDistSearch.SelectedValue == null || autoThanaSearch.SelectedValue == null)
                    {
                        return false;
                    }
                    break;
            }

            return true;                  
        }

        /// <summary>
        /// Rebuilds the district context menu from the full district list ordered by unitnam, then
        /// opens it.
        /// </summary>
        private void AutoDistSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoDistSearch.ContextMenu.Items.Clear();
            var distlst1 = WpfProcessClass.DistrictAreaList.OrderBy(x => x.unitnam).ToList();

            foreach (var item in distlst1)
            {
                MenuItem mitem = new MenuItem()
                {
                    Header = item.unitdesc1.Trim(),
                    Tag = item.unitcod,
                    Uid = "District"
                };
                mitem.Click += new RoutedEventHandler(autoSearch_ContextMenu_MouseClick);
                autoDistSearch.ContextMenu.Items.Add(mitem);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Opens the box's context menu above it, but only when the menu has items.
        /// </summary>
        private void AutoAreaSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            UserControls.AutoComplete control1 = (UserControls.AutoComplete)sender;
            if (control1.ContextMenu.Items.Count > 0)
            {
                control1.ContextMenu.PlacementTarget = control1;
                control1.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                control1.ContextMenu.IsOpen = true;
            }
        }

        private void DgvMouza_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void DgvMouza_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void DgvMouza_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Links a mouza code to the survey shown in lblRsName2, which btnShowMouzaList_Click must
        /// have set. The code is right-padded with zeros to 9 characters, or cut to 9: "1234567"
        /// becomes "123456700" and is accepted, while "123456" becomes "123456000" and is rejected,
        /// because the last three characters must not be "000".
        /// </summary>
        private void BtnAddMouza_Click(object sender, RoutedEventArgs e)
        {
            string rsnum1 = lblRsName2.Tag.ToString().Trim();
            rsnum1 = LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(rsnum1);

            string unitcod1 = txtMouzaCode.Text.Trim();
            unitcod1 = (unitcod1 + "000000000").Substring(0, 9);
            unitcod1 = LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(unitcod1);

            if (unitcod1.Substring(6, 3) == "000")
            {
                System.Windows.MessageBox.Show("অকার্য্যকর কোডটি সংরক্ষণ করা হয় নাই।\n" +
                                                "কার্য্যকর কোড দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                return; 
            }

            var result1 = System.Windows.MessageBox.Show("তথ্য সংরক্ষণ নিশ্চিত", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel,
                                                          MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None);
            if (result1 != MessageBoxResult.Yes)
            {
                return;
            }
           
            // The code box is cleared once the user confirms, before the save call runs.
            txtMouzaCode.Text = "";

            // The link is dated today, with an end date 90 days later, both formatted as
            // dd-MMM-yyyy.
            string upddat1 = DateTime.Today.ToString("dd-MMM-yyyy");
            string termdat1 = DateTime.Today.AddDays(90).ToString("dd-MMM-yyyy");
            
            string rstatus1 = "চলমান";
            string remarks1 = "";

            // Reuses the survey form's mode tag as the update code for the mouza save.
            string updcod1 = btnUpdate.Tag.ToString().Trim();

            ProcessAccessParams prm1 = uimLinf1.SetParamUpdateMouzaSurveyInf(WpfProcessClass.CompInfList[0].comcod,
                                       rsnum1, unitcod1, upddat1, termdat1, rstatus1,remarks1,usrid1, usrses1, termid1, updcod1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(prm1);

            if (ds1 == null)
            {
                System.Windows.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage,
                                  WpfProcessClass.AppTitle, MessageBoxButton.OK,
                                  MessageBoxImage.Error);

                return;
            }
                       
            // Reloads the mouza list and then selects the new code; if it is not found, the
            // selection stays unchanged.
            btnShowMouzaList_Click(null,null);
            ScrollSelectListViewUnit(unitcod1);

        }

        /// <summary>
        /// Same search-and-select as ScrollSelectListViewItem, applied to MouzaAreaList and
        /// dgvMouza.
        /// </summary>
        private void ScrollSelectListViewUnit(string unitcod1)
        {
            int i = 0;
            foreach (AreaListViewItem arealist1 in MouzaAreaList)
            {
                if (arealist1.unitcod == unitcod1)
                {
                    break;
                }
                i++;
            }

            if (i >= dgvMouza.Items.Count) return;

            dgvMouza.ScrollIntoView(dgvMouza.Items[i]);
            dgvMouza.SelectedIndex = i;
        }
    }
}
