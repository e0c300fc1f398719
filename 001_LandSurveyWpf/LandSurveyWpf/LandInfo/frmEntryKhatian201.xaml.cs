/*
 * Drives a WPF screen where an operator picks a survey, then a district, thana and mouza, loads
 * which user is assigned each khatian number in that mouza, changes those assignments by number
 * range or comma list, and saves them back. Objects_On_Init loads the survey combo and the user
 * list once. Choosing a survey loads the thana rows that limit the district and thana pickers, and
 * focusing the mouza box fetches that thana's mouzas. BtnNewNext_Click validates the selection and
 * calls ShowUserKhatianInfo to fill UserKhatList1. BtnRefreshKhat_Click then re-sorts that list,
 * renumbers it and rebuilds the per-user summary, and the add and delete handlers call it after
 * every change. The Name of the button passed to the refresh decides whether locked summary rows
 * are snapshotted first, and BtnUpdatehKhat_Click sends both lists to the backend.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LandSurveyWpf.UserControls;
using Xceed.Wpf.Toolkit;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses.UserInterfaceAuth;
using LandSurveyUil;
using static LandSurveyUil.uimLisGeneral;
using static LandSurveyUil.uimLisLandInfo;
using static LandSurveyCal.AppReportClasses;
using static LandSurveyCal.AppCustomClasses;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace LandSurveyWpf.LandInfo
{
    /// <summary>
    /// Interaction logic for frmEntryKhatian201.xaml
    /// </summary>
    public partial class frmEntryKhatian201 : System.Windows.Controls.UserControl
    {
        // Page Variables
        // -----------------------------------
        private bool FrmInitialized = false;                    // For Page Iitialized Check
        /// <summary>
        /// Assignable users, loaded once in Objects_On_Init with two fixed rescodes filtered out.
        /// Each namedsg is rewritten there into a display label, which feeds the user context menu,
        /// the autocomplete and the names stored on new assignment rows.
        /// </summary>
        private List<AppUserList> UserList1 = new List<AppUserList>();
        /// <summary>
        /// Surveys bound to cmbRSNum, sorted descending by rsnum after serial numbers have been
        /// assigned in backend row order.
        /// </summary>
        private List<RptSurveyInfo01> SurveyList1 = new List<RptSurveyInfo01>();
        /// <summary>
        /// Location caption built when assignment starts. It is reused in the user-log messages
        /// written on start and on save.
        /// </summary>
        private string ZilaThanaMouzaName1 = "";
        /// <summary>
        /// Thana rows for the selected survey, replaced on each cmbRSNum change. A district is
        /// offered only when some row's unitcod1 equals its code, and a thana only when some row's
        /// unitcod equals its code.
        /// </summary>
        private List<AreaListViewItem> SurveyThanaAreaList = new List<AreaListViewItem>();
        /// <summary>
        /// Mouza rows for the selected survey and thana, cleared and fetched again every time the
        /// mouza box gets focus.
        /// </summary>
        private List<AreaListViewItem> MouzaAreaList = new List<AreaListViewItem>();
        /// <summary>
        /// Map sheet rows taken from the second result table, refilled whenever the mouza box loses
        /// focus with a mouza chosen.
        /// </summary>
        private List<MapSheetInfoList> MapSheetInfoList1 = new List<MapSheetInfoList>();
        /// <summary>
        /// Working list of assignment rows, one per khatian number with its user. It is the main
        /// source of dgvUserKhat and of the summary; add and delete change it, and the refresh
        /// re-sorts and renumbers it in place.
        /// </summary>
        private List<UserKhatListViewItem> UserKhatList1 = new List<UserKhatListViewItem>();
        private List<UserKhatListViewItem> UserKhatList1gv = new List<UserKhatListViewItem>();
        /// <summary>
        /// One summary row per user, rebuilt by every refresh and bound to dgvUserSum. It is sent
        /// with the rows on save, carrying each user's entrylock value.
        /// </summary>
        private List<UserKhatListViewSum> UserKhatSumList1 = new List<UserKhatListViewSum>();
        /// <summary>
        /// Source of entrylock values to carry over. On first load it holds the backend's summary
        /// table; before each later refresh it holds the currently locked summary rows. The refresh
        /// copies entrylock from it onto users who still have rows.
        /// </summary>
        private List<UserKhatListViewSum> UserKhatSumList1bkp = new List<UserKhatListViewSum>();

        /// <summary>
        /// Helpers that build the ProcessAccessParams objects passed to
        /// WpfProcessClass.GetLmsDataSet for every backend call in this control.
        /// </summary>
        private uimLisGeneral uimGen1 = new uimLisGeneral();
        private uimLisLandInfo uimLinf1 = new uimLisLandInfo();

        /// <summary>
        /// Signed-in identity, read from the first signed-in entry when the control is constructed
        /// and sent with the save. Indexing [0] means a signed-in entry must exist before this
        /// control is created.
        /// </summary>
        string usrid1 = WpfProcessClass.SignedInUserList[0].rescode;
        string usrses1 = WpfProcessClass.SignedInUserList[0].sessionID;
        string termid1 = WpfProcessClass.SignedInUserList[0].terminalID;
        DateTime rowtime1 = DateTime.Now;
        // ===================================

        public frmEntryKhatian201()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing beyond the designer check.
        /// </summary>
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }
        }
        /// <summary>
        /// Loaded can fire again whenever the control re-enters the visual tree, so FrmInitialized
        /// keeps the backend loading in Objects_On_Init to a single run.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // To Check design mode
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }

            // To initial Loadd once
            if (!FrmInitialized)
            {
                FrmInitialized = true;
                Objects_On_Init();
            }
        }

        /// <summary>
        /// Collapsing a panel also disables it, so hidden controls cannot take focus or input, and
        /// showing it re-enables it.
        /// </summary>
        private void PanelVisible(System.Windows.Controls.StackPanel _stkp1, bool _isVisible)
        {
            _stkp1.Visibility = (_isVisible ? Visibility.Visible : Visibility.Collapsed);
            _stkp1.IsEnabled = _isVisible;

            return;
        }

        #region Object On Init and Refresh 

        /// <summary>
        /// One-time setup: fills the survey combo, resets the status combo, hides the assignment
        /// panel and builds the user context menu from the backend user list.
        /// </summary>
        private void Objects_On_Init()
        {
            // Initial Parameters
            GetSurveyInformation();           // Get Survey Infromation for Thana List

            //------------------------
            cmbKhatStatus.SelectedIndex = 0;

            // The assignment panel stays hidden until BtnNewNext_Click has loaded a mouza's
            // assignments.
            stkpKhatAssign.Visibility = Visibility.Collapsed;
            autoUserSearch.ContextMenu.Items.Clear();
            ProcessAccessParams param1 = uimGen1.SetParamAppUserList(WpfProcessClass.CompInfList[0].comcod, "%");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
            // On a null DataSet the user list and its menu stay empty, and no message is shown
            // here.
            if (ds1 == null) { return; }

            UserList1 = AppCustomFunctions.DataTableToList<AppUserList>(ds1.Tables[0]).FindAll(x => (x.rescode != "950600801001" && x.rescode != "950600801002"));
            foreach(var user1 in UserList1)
            {
                // Builds the display label from the rescode tail in Bengali digits, the name and
                // the sign-in name. Example: rescode "123456789012" gives "৭৮৯০১২ - Name [login]".
                // The refresh relies on this six-digit prefix to tell formatted names apart, and
                // rescode must be at least six characters long.
                user1.namedsg = AppCustomFunctions.UnicodeNumEng2Ban(user1.rescode.Substring(6)) + " - " + user1.namedsg.Trim() + " [" + user1.signinnam.Trim() + "]";
                if(user1.rescode != "950600801001" && user1.rescode != "950600801002")
                {
                    MenuItem mnu1 = new MenuItem() { Header = user1.namedsg.Trim(), Tag = user1.rescode };
                    // Each item carries its rescode in Tag, which the click handler turns into the
                    // autocomplete selection.
                    mnu1.Click += new RoutedEventHandler(autoUserSearch_ContextMenu_MouseClick);
                    autoUserSearch.ContextMenu.Items.Add(mnu1);
                }
            }
        }
        /// <summary>
        /// Sets ItemsSource to the full user list before assigning SelectedValue, so the rescode
        /// from the menu item's Tag can be resolved even when the autocomplete last held a narrower
        /// pattern result.
        /// </summary>
        private void autoUserSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                autoUserSearch.ItemsSource = UserList1;
                autoUserSearch.SelectedValue = ((MenuItem)sender).Tag.ToString().Trim();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Khat.Permission-01: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Serial numbers follow backend row order and are fixed before the descending sort, so
        /// they can appear out of order in the combo. rsnum sorts as a string, so "9" comes before
        /// "10".
        /// </summary>
        private void GetSurveyInformation()
        {
            ProcessAccessParams param1 = uimLinf1.SetParamForSurveyPrimaryInfo(WpfProcessClass.AppComCode, "%");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
            if (ds1 == null) { return; }

            // Get Data
            SurveyList1.Clear();
            int slnum1 = 1;
            foreach (var dr1 in ds1.Tables[0].Rows)
            {
                SurveyList1.Add(new RptSurveyInfo01
                {
                    slnum = AppCustomFunctions.UnicodeNumEng2Ban(slnum1.ToString()) + ".",
                    rsnum = ((DataRow)dr1)["rsnum"].ToString(),
                    rsnumb = AppCustomFunctions.UnicodeNumEng2Ban(((DataRow)dr1)["rsnum"].ToString()),
                    rsname = ((DataRow)dr1)["rsname"].ToString(),
                    rsdesc = ((DataRow)dr1)["rsdesc"].ToString(),
                    rsstatus = ((DataRow)dr1)["rsstatus"].ToString(),
                });
                slnum1 += 1;
            }
            SurveyList1 = SurveyList1.OrderByDescending(x => x.rsnum).ToList();

            // Build UI
            cmbRSNum.ItemsSource = SurveyList1;
        }
        /// <summary>
        /// Shared click handler for the district, thana and mouza menus. Uid "District" selects the
        /// district box with the global district list, "Thana" the thana box with the global thana
        /// list, and any other value the mouza box with MouzaAreaList. The list is bound first so
        /// that the code from Tag can be resolved; the tooltip shows the full name.
        /// </summary>
        private void autoSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            AutoComplete autoSearch1 = (((MenuItem)sender).Uid.ToString() == "District" ? autoDistSearch : (((MenuItem)sender).Uid.ToString() == "Thana" ? autoThanaSearch : autoMouzaSearch));
                        autoSearch1.ItemsSource = (((MenuItem)sender).Uid.ToString() == "District" ? WpfProcessClass.DistrictAreaList : (((MenuItem)sender).Uid.ToString() == "Thana" ? WpfProcessClass.ThanaAreaList : MouzaAreaList));
            autoSearch1.SelectedValue = ((MenuItem)sender).Tag.ToString().Trim();
            autoSearch1.ToolTip = ((MenuItem)sender).Header.ToString().Trim();
        }
        private void AutoAreaSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // One handler serves all three area boxes, and the control's Name decides the branch
            // and the area type passed on.
            string autoName = ((AutoComplete)sender).Name.ToString();
            string areaType1 = (autoName == "autoDistSearch" ? "DISTRICT" : (autoName == "autoThanaSearch" ? "THANA" : "MOUZA"));
            if (autoName == "autoDistSearch")
            {
                // SelectedValue is null when a box is cleared, including by the cascading resets
                // in this class, so nothing else runs then.
                if (autoDistSearch.SelectedValue == null) { return; }

                // A new district invalidates any thana and mouza chosen under the previous
                // district.
                autoThanaSearch.SelectedValue = null;
                autoMouzaSearch.SelectedValue = null;

                // Division Name
                string pattern1 = autoDistSearch.SelectedValue.ToString().Substring(0, 2) + "0000000";
                List<AreaListViewItem> divi1 = WpfProcessClass.DivisionAreaList.FindAll(x => x.unitcod == pattern1);
                // If no division matches, the label keeps its previous text.
                if (divi1.Count > 0)
                {
                    lblDiviName.Content = divi1[0].unitdesc1;
                    lblDiviName.Tag = divi1[0].unitcod;
                }
            }
            else if (autoName == "autoMouzaSearch")
            {
                if (autoMouzaSearch.SelectedValue == null) { return; }

                string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
                List<AreaListViewItem> mouza = MouzaAreaList.FindAll(x => x.unitcod == unitcod1);
            }
            else
            {
                // For a thana selection, the THANA check clears the mouza when its first six
                // characters no longer match the thana's code.
                ValidateAreaSelection(areaType1);
            }
        }
        // -----------------------------------

        private void BtnNewNext_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking chkIndProgress makes a later summary double-click show the full
            // assignment list.
            chkIndProgress.IsChecked = false;
            // The button switches between two Bengali captions, and comparing its current caption
            // picks the mode. The literal here must match the one set further down exactly.
            if(btnNewNext.Content.ToString() == "অন্য মৌজা নির্বাচন করা হোক")
            {
                // Going back to selection hides the assignment panel, empties the grids and lists,
                // and unlocks the selection panel.
                stkpKhatAssign.Visibility = Visibility.Collapsed;
                ClearContents();
                stkpKhatSelect.IsEnabled = true;
                btnNewNext.Content = "খতিয়ান বন্টন করা হোক";
            }
            else
            {
                // "ALL" fails unless a district, thana and mouza are all chosen.
                // ShowUserKhatianInfo fails on a missing mouza or a null backend result.
                if (!ValidateAreaSelection("ALL")) { return; }
                if (!ShowUserKhatianInfo()) { return; }

                stkpKhatAssign.Visibility = Visibility.Visible;
                // Selection is locked while assignments are shown, so the survey or mouza cannot
                // change under the loaded list.
                stkpKhatSelect.IsEnabled = false;
                btnNewNext.Content = "অন্য মৌজা নির্বাচন করা হোক";

                ZilaThanaMouzaName1 = cmbRSNum.Text.Trim() + ",  বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
                // A log entry is written only when the application log level is above zero.
                if (WpfProcessClass.AppUserLogLevel > 0) { WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর খতিয়ান বন্টন প্রক্রিয়া শুরু করা হয়েছে।"); }
            }
        }
        /// <summary>
        /// Detaches both grids before clearing their lists. UserKhatSumList1bkp is left as is here
        /// and is reset by ShowUserKhatianInfo.
        /// </summary>
        private void ClearContents()
        {
            // Clear Grid data
            dgvUserKhat.ItemsSource = null;
            dgvUserSum.ItemsSource = null;

            UserKhatList1.Clear();
            UserKhatSumList1.Clear();

            // Clear Parameters
            autoUserSearch.SelectedValue = null;
            txtKhatFrom.Text = "";
            txtKhatTo.Text = "";
            txtKhatList.Text = "";

            return;
        }
        private void CmbKhatStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes each status entry is a ComboBoxItem and copies its foreground so the closed
            // combo shows the same colour.
            cmbKhatStatus.Foreground = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Foreground;
        }
        /// <summary>
        /// Preview text handler: setting Handled rejects input containing anything other than ASCII
        /// digits or '.'. Typing "a" is blocked, while "5" or "." gets through.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Same filter for Bengali digits ০ to ৯ and '.', so ASCII digits are rejected here.
        /// </summary>
        private void BanNumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^০-৯.]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }
        #endregion

        #region Autocomplete ContextMenu and Area info Retrive
        /// <summary>
        /// Opens the box's menu above it when it has entries. The GotFocus handlers also call this
        /// with a null event argument, which it does not use.
        /// </summary>
        private void AutoAreaSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AutoComplete autoSearch1 = ((AutoComplete)sender);
            if (autoSearch1.ContextMenu.Items.Count > 0)
            {
                autoSearch1.ContextMenu.PlacementTarget = autoSearch1;
                autoSearch1.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                autoSearch1.ContextMenu.IsOpen = true;
            }
        }
        // -----------------------------------
        private void AutoDistSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            // The two-character tag is what routes GetAreaNameList to its district branch. An
            // empty pattern cancels binding instead of listing everything.
            string DistTag = "00";

            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, DistTag);

            autoDistSearch.ToolTip = null;
        }
        // -----------------------------------
        private void AutoThanaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            // Thana suggestions need a district. The district code's first four characters act as
            // both the prefix filter and the length-4 selector in GetAreaNameList.
            if (autoDistSearch.SelectedValue == null) { return; }
            string ThanaTag = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, ThanaTag);

            autoThanaSearch.ToolTip = null;
        }
        // -----------------------------------
        private void AutoMouzaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (autoThanaSearch.SelectedValue == null) { return; }
            // Mouza suggestions are filtered by the thana code's first six characters, which also
            // select the length-6 branch.
            string MouzaTag = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, MouzaTag);

            autoMouzaSearch.ToolTip = null;
        }
        // -----------------------------------
        private ObservableCollection<AreaListViewItem> GetAreaNameList(string Pattern, string tag1)
        {
            Pattern = AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            ObservableCollection<AreaListViewItem> areaList = new ObservableCollection<AreaListViewItem>();
            switch (tag1.Length)
            {
                case 2:
                    // Take(100) runs before OrderBy: the first 100 matches in list order are kept
                    // and only those are sorted by unitnam.
                    areaList = new ObservableCollection<AreaListViewItem>(WpfProcessClass.DistrictAreaList.Where((x, match) => x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100).OrderBy(y => y.unitnam));
                    // The survey filter runs after the 100-item cap, so fewer than 100 districts
                    // can show even when more of them fall within the survey.
                    areaList = new ObservableCollection<AreaListViewItem>(areaList.Where(x => SurveyThanaAreaList.Any(y => y.unitcod1 == x.unitcod)));
                    break;
                case 4:
                    areaList = new ObservableCollection<AreaListViewItem>(WpfProcessClass.ThanaAreaList.Where((x, match) => x.unitcod.Substring(0, 4) == tag1.Substring(0, 4) && x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100).OrderBy(y => y.unitnam));
                    areaList = new ObservableCollection<AreaListViewItem>(areaList.Where(x => SurveyThanaAreaList.Any(y => y.unitcod == x.unitcod)));
                    break;
                case 6:
                    // Mouzas need no survey filter because MouzaAreaList is already fetched for
                    // the selected survey and thana.
                    areaList = new ObservableCollection<AreaListViewItem>(MouzaAreaList.Where((x, match) => x.unitcod.Substring(0, 6) == tag1.Substring(0, 6) && x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100).OrderBy(y => y.unitnam));
                    break;
                default:
                    break;
            }
            return areaList;
        }
        // -----------------------------------
        private bool ValidateAreaSelection(string area1 = "ALL")
        {
            // Placeholders of lengths 4, 6 and 10 stand in for missing selections. They keep the
            // Substring calls below valid and never equal a real code prefix.
            string tag1 = (autoDistSearch.SelectedValue == null ? "BBBB" : autoDistSearch.SelectedValue.ToString().Substring(0, 4));
            string tag2 = (autoThanaSearch.SelectedValue == null ? "CCCCCC" : autoThanaSearch.SelectedValue.ToString().Substring(0, 6));
            string tag3 = (autoMouzaSearch.SelectedValue == null ? "XXXXXXXXXX" : autoMouzaSearch.SelectedValue.ToString());

            bool returnValue = true;

            // Check all validity in one code
            switch (area1)
            {
                case "DISTRICT":
                    // A thana whose first four characters differ from the district's clears both
                    // the thana and the mouza. Example: district "1234…" with thana "1299…" clears
                    // both.
                    if (tag1 != tag2.Substring(0, 4)) { autoThanaSearch.SelectedValue = null; autoMouzaSearch.SelectedValue = null; returnValue = false; }
                    break;
                case "THANA":
                    // A thana outside the district is cleared, and a mouza whose first six
                    // characters differ from the thana's code is cleared too.
                    if (tag1 != tag2.Substring(0, 4)) { autoThanaSearch.SelectedValue = null; }
                    if (tag2 != tag3.Substring(0, 6)) { autoMouzaSearch.SelectedValue = null; returnValue = false; }
                    break;
                case "ALL":
                    // "ALL" only checks that each box has a selection, not that the codes nest.
                    if (autoDistSearch.SelectedValue == null || autoThanaSearch.SelectedValue == null || autoMouzaSearch.SelectedValue == null) { return false; }
                    break;
                default:
                    break;
            }

            return true;

        }
        // -----------------------------------
        private void TxtBanglaOn_LostFocus(object sender, RoutedEventArgs e)
        {
            // Normalizes digits on leaving the box: Tag gets ASCII digits and Text gets Bengali
            // digits. Example: "১২3" gives Tag "123" and Text "১২৩".
            WatermarkTextBox textbox1 = (WatermarkTextBox)sender;
            textbox1.Tag = AppCustomFunctions.UnicodeNumBan2Eng(textbox1.Text);
            textbox1.Text = AppCustomFunctions.UnicodeNumEng2Ban(textbox1.Tag.ToString());
        }
        // ================================

        // -----------------------------------
        private void AutoDistSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Rebuilds the district menu on every focus, sorted by unitnam and limited to
            // districts present in the survey's thana rows, then opens it.
            autoDistSearch.ContextMenu.Items.Clear();

            var srcList = WpfProcessClass.DistrictAreaList.OrderBy(x => x.unitnam).ToList();
            foreach (var dist1 in srcList)
            {
                if (SurveyThanaAreaList.FindAll(x => x.unitcod1 == dist1.unitcod).Count > 0)
                {
                    MenuItem mnu1 = new MenuItem() { Header = dist1.unitdesc1.Trim(), Tag = dist1.unitcod, Uid = "District" };
                    mnu1.Click += new RoutedEventHandler(autoSearch_ContextMenu_MouseClick);
                    autoDistSearch.ContextMenu.Items.Add(mnu1);
                }
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        private void AutoThanaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Re-checks the district against the current thana, then always clears the mouza,
            // because choosing a thana here may change it.
            autoThanaSearch.ContextMenu.Items.Clear();

            ValidateAreaSelection("DISTRICT");
            if (autoDistSearch.SelectedValue == null) { return; }

            autoMouzaSearch.SelectedValue = null;

            string pattern1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            var srcList = WpfProcessClass.ThanaAreaList.FindAll(x => x.unitcod.Substring(0, 4) == pattern1).OrderBy(y => y.unitnam).ToList();
            foreach (var thana1 in srcList)
            {
                if (SurveyThanaAreaList.FindAll(x => x.unitcod == thana1.unitcod).Count > 0)
                {
                    MenuItem mnu1 = new MenuItem() { Header = thana1.unitdesc1.Trim(), Tag = thana1.unitcod, Uid = "Thana" };
                    mnu1.Click += new RoutedEventHandler(autoSearch_ContextMenu_MouseClick);
                    autoThanaSearch.ContextMenu.Items.Add(mnu1);
                }
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        private void AutoMouzaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears the mouza list and fetches it again for the selected survey and the thana's
            // six-character prefix, so the menu always matches the current survey and thana.
            MouzaAreaList.Clear();
            autoMouzaSearch.ContextMenu.Items.Clear();

            ValidateAreaSelection("THANA");
            if (autoThanaSearch.SelectedValue == null) { return; }

            string thana1 = autoThanaSearch.SelectedValue.ToString();
            // Assumes a survey is selected; by this point a thana can only be chosen after the
            // survey has loaded its thana rows.
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            ProcessAccessParams param1 = uimLinf1.SetParamForRsMouzaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1, thana1.Substring(0, 6), "GENERAL");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
            if (ds1 == null) { return; }

            MouzaAreaList = AppCustomFunctions.DataTableToList<AreaListViewItem>(ds1.Tables[0]);

            string pattern1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            // Keeps only mouzas under the selected thana and sorts them by unitnam for the menu.
            var srcList = MouzaAreaList.FindAll(x => x.unitcod.Substring(0, 6) == pattern1).OrderBy(y => y.unitnam).ToList();
            foreach (var mauza1 in srcList)
            {
                MenuItem mnu1 = new MenuItem() { Header = mauza1.unitdesc1.Trim(), Tag = mauza1.unitcod, Uid = "Mouza" };
                mnu1.Click += new RoutedEventHandler(autoSearch_ContextMenu_MouseClick);
                autoMouzaSearch.ContextMenu.Items.Add(mnu1);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        #endregion

        // -----------------------------------
        private void RetriveMapInfoList()
        {
            try
            {
                MapSheetInfoList1.Clear();

                // Pass Param
                string rsnum1 = cmbRSNum.SelectedValue.ToString();
                string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
                ProcessAccessParams param1 = uimLinf1.SetParamForMapInfoList(WpfProcessClass.AppComCode, rsnum1, unitcod1);
                DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
                if (ds1 == null) { return; }

                // The map sheet rows are read from the second table of the result, not the first.
                MapSheetInfoList1 = AppCustomFunctions.DataTableToList<MapSheetInfoList>(ds1.Tables[1]).ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Khatian.Inf-5: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // -----------------------------------
        private void AutoMouzaSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            // Map sheets are fetched only once a mouza is actually chosen.
            if (autoMouzaSearch.SelectedValue == null) { return; }
            RetriveMapInfoList();
        }

        // -----------------------------------
        private void CmbRSNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new survey invalidates every area choice and the division label before the
            // survey's thana rows are loaded.
            autoDistSearch.SelectedValue = null;
            autoThanaSearch.SelectedValue = null;
            autoMouzaSearch.SelectedValue = null;

            lblDiviName.Content = "";
            lblDiviName.Tag = "";

            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            ProcessAccessParams param1 = uimLinf1.SetParamForSurveyThanaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
            if (ds1 == null) { return; }

            // Replaces the list, so district and thana menus built after this point offer only
            // this survey's areas.
            SurveyThanaAreaList = AppCustomFunctions.DataTableToList<AreaListViewItem>(ds1.Tables[0]);
        }

        // -----------------------------------
        private void AutoUserSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetUserListUserDesc(args.Pattern);

        }
        /// <summary>
        /// Case-insensitive match on rescode followed by the display label, capped at 100 users.
        /// Because the label contains the rescode tail in Bengali digits, both ASCII and Bengali
        /// digit patterns can match.
        /// </summary>
        private ObservableCollection<AppUserList> GetUserListUserDesc(string Pattern)
        {
            return new ObservableCollection<AppUserList>(UserList1.Where((x, match) => (x.rescode + x.namedsg).ToLower().Trim().Contains(Pattern.ToLower().Trim()) && (x.rescode != "950600801001" && x.rescode != "950600801002")).Take(100));
        }
        private void AutoUserSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the full user menu regardless of what has been typed.
            autoUserSearch.ContextMenu.IsOpen = true;
        }
        private void ListBoxUserList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        private void ListBoxUserList_KeyUp(object sender, KeyEventArgs e)
        {
        }

        #region User Khatian List Make
        /// <summary>
        /// Needs a chosen user. An empty list box selects range mode and anything in it selects
        /// list mode; the refresh runs even if building threw.
        /// </summary>
        private void BtnAddKhat_Click(object sender, RoutedEventArgs e)
        {
            if (autoUserSearch.SelectedValue == null) { return; }
            dgvUserKhat.ItemsSource = null;

            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            // The status text stored on new rows is the selected ComboBoxItem's content, trimmed.
            string khtstatus1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();

            string uid1 = "";
            string unm1 = "";
            if (autoUserSearch.SelectedValue != null)
            {
                uid1 = autoUserSearch.SelectedValue.ToString();
                // The stored name is the first matching user's formatted label, not the raw name.
                unm1 = UserList1.FindAll(x => x.rescode == uid1).ToList()[0].namedsg.Trim();
            }

            try
            {
                if (txtKhatList.Text.Trim().Length == 0) BuildUserKhatList1Opt01(rsnum1, unitcod1, khtstatus1, uid1, unm1);
                else BuildUserKhatList1Opt02(rsnum1, unitcod1, khtstatus1, uid1, unm1);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Khatian.Inf-17: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // A name other than "btnFirstShow" makes the refresh snapshot the current locked
            // summary rows before rebuilding.
            BtnRefreshKhat_Click(new System.Windows.Controls.Button() { Name = "btnAddShow" }, null);
        }
        private void BuildUserKhatList1Opt01(string rsnum1, string unitcod1, string khtstatus1, string uid1, string unm1)
        {
            // Prefixing "0" turns empty text into 0. Example: "১২" becomes "12", then "012", then
            // 12. Text with non-digits throws FormatException, which the caller reports.
            int fromNum = int.Parse("0" + AppCustomFunctions.UnicodeNumBan2Eng(txtKhatFrom.Text.Trim()));
            int toNum = int.Parse("0" + AppCustomFunctions.UnicodeNumBan2Eng(txtKhatTo.Text.Trim()));

            // Range order does not matter: from 20 to 15 covers 15 to 20.
            int minNum = Math.Min(fromNum, toNum);
            int maxNum = Math.Max(fromNum, toNum);
            // Nothing happens only when both boxes are empty or zero. From 5 with To empty gives
            // the range 0 to 5.
            if (minNum == 0 && maxNum == 0) { return; }

            int slnum1 = UserKhatList1.Count() + 1;
            for (int khatNum1 = minNum; khatNum1 <= maxNum; khatNum1++)
            {
                // An existing khatian with the same khtnumes is reassigned to the new user instead
                // of duplicated, and only its first match changes.
                var itemList = UserKhatList1.FindAll(y => y.khtnumes == (decimal)khatNum1 * 1.00m);
                if (itemList.Count > 0)
                {
                    itemList[0].useride = uid1;
                    itemList[0].useridb = AppCustomFunctions.UnicodeNumEng2Ban(uid1);
                    itemList[0].usernam = unm1;
                }
                else
                {
                    UserKhatListViewItem item1 = new UserKhatListViewItem()
                    {
                        rsnum = rsnum1,
                        unitcod = unitcod1,
                        khtstatus = khtstatus1,
                        slnum = "",
                        khtnume = khatNum1.ToString("0000000000"),
                        khtnumb = AppCustomFunctions.UnicodeNumEng2Ban(khatNum1.ToString()),
                        useride = uid1,
                        useridb = AppCustomFunctions.UnicodeNumEng2Ban(uid1),
                        usernam = unm1,
                        khtnumes = (decimal)khatNum1 * 1.00m,
                    };
                    UserKhatList1.Add(item1);
                    slnum1 += 1;
                }
            }
        }
        private void BuildUserKhatList1Opt02(string rsnum1, string unitcod1, string khtstatus1, string uid1, string unm1)
        {
            // List mode: entries are split on commas, trimmed, converted to ASCII digits and
            // parsed as whole numbers with a leading "0". "5,6," therefore also adds khatian 0,
            // and an entry such as "12/3" throws.
            string[] khtnumlist = txtKhatList.Text.Split(',');

            int slnum1 = UserKhatList1.Count() + 1;
            foreach (string xkhtnum in khtnumlist)
            {
                int khatNum1 = int.Parse("0" + AppCustomFunctions.UnicodeNumBan2Eng(xkhtnum.Trim()));

                // Same rule as range mode: an existing number is moved to the chosen user and a
                // new number gets a new row.
                var itemList = UserKhatList1.FindAll(y => y.khtnumes == (decimal)khatNum1 * 1.00m);

                if (itemList.Count > 0)
                {
                    itemList[0].useride = uid1;
                    itemList[0].useridb = AppCustomFunctions.UnicodeNumEng2Ban(uid1);
                    itemList[0].usernam = unm1;
                }
                else
                {
                    UserKhatListViewItem item1 = new UserKhatListViewItem()
                    {
                        rsnum = rsnum1,
                        unitcod = unitcod1,
                        khtstatus = khtstatus1,
                        slnum = "",
                        khtnume = khatNum1.ToString("0000000000"),
                        khtnumb = AppCustomFunctions.UnicodeNumEng2Ban(khatNum1.ToString()),
                        useride = uid1,
                        useridb = AppCustomFunctions.UnicodeNumEng2Ban(uid1),
                        usernam = unm1,
                        khtnumes = (decimal)khatNum1 * 1.00m,
                    };
                    UserKhatList1.Add(item1);
                    slnum1 += 1;
                }
            }
        }
        /// <summary>
        /// Central rebuild after any change to UserKhatList1. It optionally loads entry progress,
        /// recomputes sort keys, sorts and numbers the rows, groups them into per-user totals and
        /// range text, restores entry locks and rebinds both grids. Callers pass a synthetic button
        /// whose Name drives the lock snapshot.
        /// </summary>
        private void BtnRefreshKhat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                chkIndProgress.IsChecked = false;

                List<UserKhatListViewItem> entryKhatList = new List<UserKhatListViewItem>();
                // With chkProgress checked, progress rows for the survey, mouza and status are
                // loaded. A non-empty khtrmrks on a matched row counts that khatian as entered.
                if (chkProgress.IsChecked == true)
                {
                    string pRsnum1 = cmbRSNum.SelectedValue.ToString();
                    string pUnitcod1 = autoMouzaSearch.SelectedValue.ToString();
                    string pKhtstatus1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();
                    ProcessAccessParams param1 = uimLinf1.SetParamShowKhatianEntryProgressInfo(WpfProcessClass.AppComCode, pRsnum1, pUnitcod1, pKhtstatus1);
                    DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
                    // On a null DataSet both grids keep their current binding and nothing is
                    // rebuilt.
                    if (ds1 == null) { return; }

                    entryKhatList = AppCustomFunctions.DataTableToList<UserKhatListViewItem>(ds1.Tables[0]).ToList();
                }

                // Detaching first makes the grids pick up the reordered lists when they are bound
                // again.
                dgvUserKhat.ItemsSource = null;
                dgvUserSum.ItemsSource = null;

                #region View Date with Modified Khatian Number ver 0.5
                string btnid1 = ((Button)sender).Name;
                // On "btnFirstShow" the backup loaded by ShowUserKhatianInfo is kept; any other
                // caller replaces it with the summary rows currently locked.
                if (btnid1 != "btnFirstShow") UserKhatSumList1bkp = UserKhatSumList1.FindAll(x => x.entrylock == 1).ToList();
                foreach (var item in UserKhatList1)
                {
                    // Derives the numeric sort key from khtnumb: Bengali digits become ASCII, the
                    // text is left-padded, the last ten characters are kept and '/' becomes '.'.
                    // Example: "১২/৩" gives "00000012/3", which parses as 12.3 and sorts between
                    // 12 and 13.
                    string chk1 = "0000000000" + AppCustomFunctions.UnicodeNumBan2Eng(item.khtnumb.Trim());
                    string chk2 = chk1.Substring(chk1.Length - 10, 10);
                    item.khtnumes = decimal.Parse(chk2.Replace('/', '.'));

                    item.khtrmrks = "";
                    // Backend rows hold raw names, so the label is rebuilt unless it already
                    // begins with the six Bengali digits of the user id tail. Rows added through
                    // the user picker already have that prefix and keep their label.
                    if (item.useridb.Substring(6) != item.usernam.Substring(0, 6)) item.usernam = item.useridb.Substring(6) + " - " + item.usernam.Trim() + " [" + item.signinnam + "]";

                    // Remarks are cleared and refilled only from progress rows with the same
                    // khtnume, so without progress loading every row ends up with empty remarks.
                    var item1 = entryKhatList.FindAll(x => x.khtnume.Trim() == item.khtnume.Trim());
                    if (item1.Count > 0) item.khtrmrks = item1[0].khtrmrks;
                }
                UserKhatList1 = UserKhatList1.OrderBy(x => x.khtnumes).ToList();

                // Serial numbers are reassigned after sorting, so they always run 1, 2, 3 and so
                // on in khatian order.
                int slnum1 = 1;
                foreach (var item in UserKhatList1)
                {
                    item.slnum = AppCustomFunctions.UnicodeNumEng2Ban(slnum1.ToString()) + ".";
                    slnum1 += 1;
                }

                UserKhatSumList1.Clear();
                // Groups by id, Bengali id and name label together and counts rows per group. Rows
                // of one user whose labels differ would form separate summary lines.
                var SumData1 = from x in UserKhatList1
                               group x by new { x.useride, x.useridb, x.usernam } into g
                               select new { g.Key.useride, g.Key.useridb, g.Key.usernam, khatCount = g.Count() };
                // Summary lines are ordered by useride as a string.
                SumData1 = SumData1.OrderBy(x => x.useride).ToList();

                slnum1 = 1;
                int totKhat1 = 0;
                int entryKhat1 = 0;
                foreach (var item in SumData1)
                {
                    UserKhatListViewSum item1 = new UserKhatListViewSum()
                    {
                        slnum = AppCustomFunctions.UnicodeNumEng2Ban(slnum1.ToString()) + ".",
                        useride = item.useride,
                        useridb = item.useridb,
                        usernam = item.usernam,
                        khtrang = "",
                        totkhtb = AppCustomFunctions.UnicodeNumEng2Ban(item.khatCount.ToString()),
                        entrykhtb = "",
                        dueskhtb = "",
                        entrylock = 0,
                    };
                    if (chkProgress.IsChecked == true)
                    {
                        // Entered means rows of this user with non-empty remarks, and dues is the
                        // user's total minus entered. Example: 40 rows with 25 remarked gives ২৫
                        // entered and ১৫ due.
                        int xentryKhat = UserKhatList1.FindAll(x => x.useride == item.useride && x.khtrmrks.Trim().Length > 0).Count();
                        item1.entrykhtb = AppCustomFunctions.UnicodeNumEng2Ban(xentryKhat.ToString());
                        item1.dueskhtb = AppCustomFunctions.UnicodeNumEng2Ban((item.khatCount - xentryKhat).ToString());
                        entryKhat1 += xentryKhat;
                    }

                    totKhat1 += item.khatCount;
                    UserKhatSumList1.Add(item1);
                    slnum1 += 1;
                }
                lbltotalKhat.Content = AppCustomFunctions.UnicodeNumEng2Ban(totKhat1.ToString());
                // The overall entered and dues labels stay blank when no entered rows were
                // counted.
                lblEntryKhat.Content = (entryKhat1 == 0 ? "" : AppCustomFunctions.UnicodeNumEng2Ban(entryKhat1.ToString()));
                lblDuesKhat.Content = (entryKhat1 == 0 ? "" : AppCustomFunctions.UnicodeNumEng2Ban((totKhat1 - entryKhat1).ToString()));

                // -----------
                int recNo1 = UserKhatList1.Count;
                // With no rows both grids are bound to the empty lists, and the range and lock
                // steps are skipped.
                if (recNo1 == 0) { dgvUserKhat.ItemsSource = UserKhatList1; dgvUserSum.ItemsSource = UserKhatSumList1; return; }
                // Walks the sorted rows and closes a run each time the user changes, from the
                // run's first khtnumb to the previous row's. Example: 1–10 for A, 11–15 for B and
                // 16–20 for A give A "১-১০, ১৬-২০" and B "১১-১৫".
                string tUser1 = UserKhatList1[0].useride;
                string tFrom1 = UserKhatList1[0].khtnumb;
                string tRange1 = "";
                for (int nn1 = 1; nn1 < recNo1; nn1++)
                {
                    if (UserKhatList1[nn1].useride != tUser1)
                    {
                        tRange1 = tFrom1 + "-" + UserKhatList1[nn1 - 1].khtnumb;
                        var item1 = UserKhatSumList1.FindAll(x => x.useride == tUser1);
                        // Range text is added only while the status combo index is below 2.
                        if (cmbKhatStatus.SelectedIndex < 2) item1[0].khtrang = (item1[0].khtrang.Trim().Length > 0 ? item1[0].khtrang + ", " : "") + tRange1;

                        tUser1 = UserKhatList1[nn1].useride;
                        tFrom1 = UserKhatList1[nn1].khtnumb;
                    }
                }
                // The run still open after the loop belongs to the last row's user and is closed
                // here.
                tRange1 = tFrom1 + "-" + UserKhatList1[recNo1 - 1].khtnumb;
                var item2 = UserKhatSumList1.FindAll(x => x.useride == tUser1);
                if (cmbKhatStatus.SelectedIndex < 2) item2[0].khtrang = (item2[0].khtrang.Trim().Length > 0 ? item2[0].khtrang + ", " : "") + tRange1;
                #endregion
                // -----------
                foreach (var item in UserKhatSumList1bkp)
                {
                    var xsumItem = UserKhatSumList1.FindAll(x => x.useride == item.useride);
                    if (xsumItem.Count > 0) xsumItem[0].entrylock = item.entrylock;
                }
                dgvUserKhat.ItemsSource = UserKhatList1;
                dgvUserSum.ItemsSource = UserKhatSumList1;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Khatian.Inf-18.a: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        // -----------------------------------
        private void DgvUserKhat_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Enter commits the cell and then the row. Marking it handled stops the grid's default
        /// Enter move to the next row.
        /// </summary>
        private void DgvUserKhat_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    dgvUserKhat.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvUserKhat.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }
        private void DgvUserKhat_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space) DgvUserKhat_MouseDoubleClick(null, null);
        }
        /// <summary>
        /// With chkIndProgress checked, shows only the selected user's rows numbered from 1.
        /// Otherwise it renumbers and shows the full list and jumps to that user's first row.
        /// Serial numbers live on the shared row objects, so the filtered view overwrites them
        /// until the full view renumbers. Sender and event arguments are not used, so null callers
        /// work.
        /// </summary>
        private void DgvUserSum_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvUserSum.ItemsSource == null) { return; }
            UserKhatListViewSum selItem1 = (UserKhatListViewSum)dgvUserSum.SelectedItem;
            if (selItem1 == null) { return; }
            List<UserKhatListViewItem> items1 = UserKhatList1.FindAll(x => x.useride == selItem1.useride);
            if (items1.Count == 0) { return; }

            if (chkIndProgress.IsChecked == true)
            {
                int slnum1 = 1;
                foreach (var item1 in items1)
                {
                    item1.slnum = AppCustomFunctions.UnicodeNumEng2Ban(slnum1.ToString()) + ".";
                    slnum1 += 1;
                }
                dgvUserKhat.ItemsSource = items1;
            }
            else
            {
                int slnum1 = 1;
                foreach (var item1 in UserKhatList1)
                {
                    item1.slnum = AppCustomFunctions.UnicodeNumEng2Ban(slnum1.ToString()) + ".";
                    slnum1 += 1;
                }
                dgvUserKhat.ItemsSource = UserKhatList1;
                dgvUserKhat.ScrollIntoView(items1[0]);
                dgvUserKhat.SelectedItem = items1[0];
            }
        }
        private void DgvUserSum_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Same Enter handling as the assignment grid: commit the cell, then the row,
                    // and suppress the default move.
                    dgvUserSum.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvUserSum.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }
        private void DgvUserSum_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space) DgvUserSum_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Shared handler for the delete and four navigation buttons, told apart by Name. If no row
        /// is selected, the first row is selected before acting.
        /// </summary>
        private void btnKhatNav_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgvUserKhat.Items.Count == 0) { return; }
                if (dgvUserKhat.SelectedIndex < 0) dgvUserKhat.SelectedIndex = 0;
                string clickedBtn1 = ((System.Windows.Controls.Button)sender).Name.ToString().Trim();
                int rIndx1 = dgvUserKhat.SelectedIndex;
                var item1 = (UserKhatListViewItem)dgvUserKhat.SelectedItem;
                switch (clickedBtn1)
                {
                    case "btnKhatDelete":
                        {
                            // Cancel is the default answer, so only an explicit Yes deletes the
                            // row.
                            MessageBoxResult dlgRes1 = MessageBox.Show("Are you confirm to delete item\n" + item1.khtnumb, WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                            if (dlgRes1 != MessageBoxResult.Yes) { return; }

                            dgvUserKhat.ItemsSource = null;

                            // Removes the selected row object itself. The refresh then renumbers
                            // the rows and recomputes the totals and ranges.
                            UserKhatList1.Remove(item1);

                            BtnRefreshKhat_Click(new System.Windows.Controls.Button() { Name = "btnDeleteShow" }, null);
                            return;
                        }
                    case "btnKhatTop":
                        rIndx1 = 0;
                        break;
                    case "btnKhatPrev":
                        // Previous and next are clamped to the first and last rows instead of
                        // wrapping around.
                        rIndx1 = dgvUserKhat.SelectedIndex - 1; if (rIndx1 < 0) rIndx1 = 0;
                        break;
                    case "btnKhatNext":
                        rIndx1 = dgvUserKhat.SelectedIndex + 1; if (rIndx1 >= dgvUserKhat.Items.Count) rIndx1 = dgvUserKhat.Items.Count - 1;
                        break;
                    case "btnKhatBottom":
                        rIndx1 = dgvUserKhat.Items.Count - 1;
                        break;
                    default:
                        break;
                }
                dgvUserKhat.SelectedIndex = rIndx1;
                var item2 = (UserKhatListViewItem)dgvUserKhat.Items[rIndx1];
                dgvUserKhat.ScrollIntoView(item2);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Khatian.Inf-18: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sends the survey, mouza, status, all rows, the summary lines with their locks and the
        /// session identity in one call. On a null result it returns without the success message.
        /// </summary>
        private void BtnUpdatehKhat_Click(object sender, RoutedEventArgs e)
        {
            string pRsnum1 = cmbRSNum.SelectedValue.ToString();
            string pUnitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string pKhtstatus1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();

            if (pUnitcod1.Length == 0)
            {
                MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।" + "\n" + "পর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                ProcessAccessParams param1 = uimLinf1.SetParamUpdateKhatAssignInf(WpfProcessClass.AppComCode, pRsnum1, pUnitcod1, pKhtstatus1, UserKhatList1, UserKhatSumList1, usrid1, usrses1, termid1);
                DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
                if (ds1 == null) { return; }
                if (WpfProcessClass.AppUserLogLevel > 0) { WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর খতিয়ান বন্টনের তথ্য সংরক্ষণ করা হয়েছে।"); }

                MessageBox.Show("তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Clears both lists and loads the mouza's rows from table 0 and its summary from table 1
        /// as the lock backup, passing an empty user id. Returns false only on a missing mouza or a
        /// null result.
        /// </summary>
        private bool ShowUserKhatianInfo()
        {
            UserKhatList1.Clear();
            UserKhatSumList1bkp.Clear();
            lbltotalKhat.Content = "";

            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string khtstatus1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();
            string userid1 = "";

            if (unitcod1.Length == 0)
            {
                MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।" + "\n" + "পর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            else
            {
                ProcessAccessParams param1 = uimLinf1.SetParamShowUserKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khtstatus1, userid1);
                DataSet ds1 = WpfProcessClass.GetLmsDataSet(param1, "CLASS");
                if (ds1 == null) { return false;}

                UserKhatList1 = AppCustomFunctions.DataTableToList<UserKhatListViewItem>(ds1.Tables[0]).ToList();
                UserKhatSumList1bkp = AppCustomFunctions.DataTableToList<UserKhatListViewSum>(ds1.Tables[1]).ToList();
            }

            // "btnFirstShow" keeps the backend summary as the lock source. With zero rows the
            // refresh is skipped and true is still returned.
            if (UserKhatList1.Count > 0) BtnRefreshKhat_Click(new System.Windows.Controls.Button() { Name = "btnFirstShow" }, null);
            return true;
        }

        /// <summary>
        /// Asks for confirmation, then removes rows either by the comma list or by the inclusive
        /// From–To range, and refreshes.
        /// </summary>
        private void BtnDeleteKhat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult dlgRes1 = MessageBox.Show("Are you confirm to delete items between the given range\n", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (dlgRes1 != MessageBoxResult.Yes) { return; }
                dgvUserKhat.ItemsSource = null;

                if (txtKhatList.Text.Trim().Length > 0)
                {
                    string[] khtnumlist = txtKhatList.Text.Trim().Split(',');
                    foreach (var xkhtnum in khtnumlist)
                    {
                        // List entries are parsed as decimals and compared with khtnumes, so each
                        // exact number is removed wherever it occurs.
                        decimal khtNum1 = decimal.Parse(AppCustomFunctions.UnicodeNumBan2Eng(xkhtnum.Trim()));
                        UserKhatList1 = UserKhatList1.FindAll(x => x.khtnumes != khtNum1).ToList();
                    }
                }
                else
                {
                    string fromNum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtKhatFrom.Text.Trim());
                    string toNum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtKhatTo.Text.Trim());
                    // Range deletion needs both boxes filled; with either one empty nothing is
                    // removed.
                    if (fromNum1.Length == 0 || toNum1.Length == 0) { return; }

                    decimal minNum1 = Math.Min(decimal.Parse(fromNum1), decimal.Parse(toNum1));
                    decimal maxNum1 = Math.Max(decimal.Parse(fromNum1), decimal.Parse(toNum1));

                    // The range is inclusive and compares decimal keys. Example: 10 to 12 removes
                    // 10, 11, 12 and a sub-number such as 11/2 (11.2).
                    UserKhatList1 = UserKhatList1.FindAll(x => !(x.khtnumes >= minNum1 && x.khtnumes <= maxNum1)).ToList();
                }

                if (UserKhatList1.Count > 0)
                {
                    dgvUserKhat.ItemsSource = UserKhatList1;
                    dgvUserKhat.SelectedIndex = 0;
                }
                // The refresh re-sorts, renumbers and recomputes the summary after the removal and
                // restores the locks that were set.
                BtnRefreshKhat_Click(new System.Windows.Controls.Button() { Name = "btnDeleteShow" }, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Khatian.Inf-28: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void chkIndProgress_Click(object sender, RoutedEventArgs e)
        {
            // Toggling the checkbox replays the summary double-click, switching between the
            // selected user's rows and the full list.
            DgvUserSum_MouseDoubleClick(null, null);
        }
    }
    #endregion
}
