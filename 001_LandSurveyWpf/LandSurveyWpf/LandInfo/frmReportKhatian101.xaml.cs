using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using static LandSurveyCal.AppReportClasses;
using LandSurveyWpf.UserControls;
using LandSurveyUil;
using static LandSurveyUil.uimLisGeneral;
using static LandSurveyUil.uimLisLandInfo;
using static LandSurveyCal.AppCustomClasses;
namespace LandSurveyWpf.LandInfo
{
    public partial class frmReportKhatian101 : UserControl
    {

        public frmReportKhatian101()
        {
            // Creates the controls declared in XAML; every named control used below (cmbRSNum,
            // autoDistSearch, the grids and tabs) is null until this call returns.
            InitializeComponent();
        }
        #region ------ MEMBER VARIABLES ------
        /// <summary>
        /// Makes the setup in UserControl_Loaded run once only; WPF raises Loaded again whenever
        /// the control is re-attached to the visual tree, and a second run would clear the inputs
        /// and reload the survey list.
        /// </summary>
        private bool FrmInitialized = false;
                     
        public System.Collections.IEnumerable KhatSearchList1a { get; private set; }
        /// <summary>
        /// Text summary of the chosen survey, division, district, thana and mouza, rebuilt by
        /// BtnNewNext_Click and btnGenerate_Click. It prefixes every user-log message and is passed
        /// to the audit-log query, so it holds whatever was selected at the last rebuild.
        /// </summary>
        private string ZilaThanaMouzaName1 = "";
        /// <summary>
        /// Khatian rows for the chosen mouza, filled by GetKhatianTransactionList and bound to
        /// dgvKhatList. The mark1 values ticked in the grid live on these objects and decide which
        /// khatians the MARKED_KHATIAN report prints.
        /// </summary>
        private List<RptKhatianList1> KhatianTransList1 = new List<RptKhatianList1>();
        /// <summary>
        /// Survey rows from GetSurveyInformation, bound to cmbRSNum; slnum holds the position of
        /// the row as returned, written in Bengali digits.
        /// </summary>
        private List<RptSurveyInfo01> SurveyList1 = new List<RptSurveyInfo01>();
        /// <summary>
        /// Thana rows of the selected survey, replaced on each survey change. Its unitcod1 is
        /// matched against district codes and its unitcod against thana codes, so this one list
        /// narrows both the district and the thana pickers.
        /// </summary>
        private List<AreaListViewItem> SurveyThanaAreaList = new List<AreaListViewItem>();
        /// <summary>
        /// Mouza rows for the selected survey and thana, replaced each time the mouza picker gets
        /// focus; the mouza menu, the mouza search and the mouza context-menu click all read from
        /// it.
        /// </summary>
        private List<AreaListViewItem> MouzaAreaList = new List<AreaListViewItem>();
        /// <summary>
        /// Owner and plot rows of the khatian loaded by ShowIndividualKhatianInfo; each row carries
        /// ownver or pltver set to the index of cmbKhatStatus, and the total and compare methods
        /// filter on that value.
        /// </summary>
        private List<KhatOwnerListViewItem> KhatOwnerList1 = new List<KhatOwnerListViewItem>();
        private List<KhatPlotListViewItem> KhatPlotList1 = new List<KhatPlotListViewItem>();
        private List<MapSheetInfoList> MapSheetInfoList1 = new List<MapSheetInfoList>();
        /// <summary>
        /// Baseline rows read by CompareOwnersStep1WithStep0 and ComparePlotsStep1WithStep0: an
        /// owner or plot here with version 0 is matched by key against the current rows to find
        /// changed fields.
        /// </summary>
        private List<KhatOwnerListViewItem> BkpKhatOwnerList1 = new List<KhatOwnerListViewItem>();
        private List<KhatPlotListViewItem> BkpKhatPlotList1 = new List<KhatPlotListViewItem>();
        private List<KhatOwnerListViewItem> BkpKhatOwnerList2 = new List<KhatOwnerListViewItem>();
        private List<KhatPlotListViewItem> BkpKhatPlotList2 = new List<KhatPlotListViewItem>();
        private List<KhatOwnerListViewItem> BkpKhatOwnerList3 = new List<KhatOwnerListViewItem>();
        private List<KhatPlotListViewItem> BkpKhatPlotList3 = new List<KhatPlotListViewItem>();
        /// <summary>
        /// Rows returned by RetriveUserKhatianPermissionInfo for the current survey, mouza, status
        /// text and signed-in user; ShowIndividualKhatianInfo searches it by survey, mouza and the
        /// khatian number in Bengali digits.
        /// </summary>
        private List<UserKhatListViewItem> UserKhatList1 = new List<UserKhatListViewItem>();
        private List<RptKhtSearch01b> KhatSearchList1b = new List<RptKhtSearch01b>();
        private List<RptKhtSearch01c> KhatSearchList1c = new List<RptKhtSearch01c>();
        /// <summary>
        /// Audit-log rows from KhatianAuditLogReport, shown in dgvLogInfo or passed to the
        /// RptUserLogInf01 report.
        /// </summary>
        private List<UserLogInfo> UserLogInfo1 = new List<UserLogInfo>();

        /// <summary>
        /// Parameter builders: each query calls one of their SetParam methods and hands the result
        /// to WpfProcessClass.GetLmsDataSet with "CLASS".
        /// </summary>
        private uimLisGeneral uimGen1 = new uimLisGeneral();
        private uimLisLandInfo uimLinf1 = new uimLisLandInfo();
        /// <summary>
        /// Read from the first signed-in user entry when the control is constructed, before the
        /// constructor body runs, so SignedInUserList must already hold at least one entry or
        /// construction throws.
        /// </summary>
        private string usrid1 = WpfProcessClass.SignedInUserList[0].rescode;
        private string usrses1 = WpfProcessClass.SignedInUserList[0].sessionID;
        private string termid1 = WpfProcessClass.SignedInUserList[0].terminalID;
        #endregion

        #region ------ FORM INITIALIZATION ------
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }
        }
        /// <summary>
        /// Runs the setup on the first Loaded event only: inputs and lists are cleared first, then
        /// the survey combo and the land-type combo are filled.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Skips the setup in the XAML designer so the backend queries below do not run at
            // design time.
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }
            if (!FrmInitialized)
            {
                FrmInitialized = true;
                CleanAllContentsInfo();
                ActivateAuthObjects();
                Objects_On_Init();
            }
        }
        private void ActivateAuthObjects()
        {
        }
        /// <summary>
        /// Hides and disables a panel together; Collapsed also gives up its layout space, and
        /// IsEnabled false keeps its inputs out of keyboard focus while hidden.
        /// </summary>
        private void PanelVisible(StackPanel _stkp1, bool _isVisible)
        {
            _stkp1.Visibility = _isVisible ? Visibility.Visible : Visibility.Collapsed;
            _stkp1.IsEnabled = _isVisible;
        }
        private void Objects_On_Init()
        {
            // All result tabs start hidden; each report path later makes its own tab visible and
            // selects it by index.
            foreach (TabItem item in tabControl1.Items)
                item.Visibility = Visibility.Collapsed;

            GetSurveyInformation();

            cmbLanType.Items.Clear();
            // The blank first entry carries Tag "00", which GetKhatianTransactionList turns into
            // the "%" wildcard, so leaving the land type blank lists every land type.
            cmbLanType.Items.Add(new ComboBoxItem() { Content = "", Tag = "00" });
            foreach (LandTypeListViewItem item in WpfProcessClass.LandTypeCategoryList)
                cmbLanType.Items.Add(new ComboBoxItem() { Content = item.ltdesc, Tag = item.ltcode });
        }
        /// <summary>
        /// Loads every survey and binds them to cmbRSNum, newest first by rsnum.
        /// </summary>
        private void GetSurveyInformation()
        {
            // "%" asks for all surveys of the company.
            ProcessAccessParams Param1 = uimLinf1.SetParamForSurveyPrimaryInfo(WpfProcessClass.AppComCode, "%");
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            // On a failed query the previous survey list and the combo binding stay as they were.
            if (RecSet == null) { return; }
            SurveyList1.Clear();
            int ord = 1;
            foreach (DataRow row in RecSet.Tables[0].Rows)
            {
                // slnum numbers rows in the order the query returned them, in Bengali digits with
                // a trailing dot; the sort below reorders the rows but does not renumber them, so
                // slnum keeps the original position.
                SurveyList1.Add(new RptSurveyInfo01()
                {
                    slnum = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(ord.ToString()) + ".",
                    rsnum = row["rsnum"].ToString(),
                    rsnumb = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row["rsnum"].ToString()),
                    rsname = row["rsname"].ToString(),
                    rsdesc = row["rsdesc"].ToString(),
                    rsstatus = row["rsstatus"].ToString(),
                });
                ord++;
            }
            // Descending string order, not numeric: for rsnum "9" and "10", "9" comes first
            // because the character '9' sorts after '1'.
            SurveyList1 = SurveyList1.OrderByDescending(x => x.rsnum).ToList();
            cmbRSNum.ItemsSource = SurveyList1;
        }
        #endregion

        #region ------ FORM INPUT HANDLING ------
        /// <summary>
        /// Handles a click on a district, thana or mouza menu item. The item's Uid names the level
        /// and its Tag holds the area code; the picker's ItemsSource is first set to the full list
        /// of that level so the code in SelectedValue can be found in it.
        /// </summary>
        private void autoSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            string unitcod1 = ((MenuItem)sender).Uid.ToString();
            // Any Uid other than "District" or "Thana" is treated as a mouza item.
            AutoComplete autoArea1 = unitcod1 == "District" ? autoDistSearch : unitcod1 == "Thana" ? autoThanaSearch : autoMouzaSearch;
            autoArea1.ItemsSource = unitcod1 == "District" ? WpfProcessClass.DistrictAreaList : unitcod1 == "Thana" ? WpfProcessClass.ThanaAreaList : MouzaAreaList;
            // Setting SelectedValue raises AutoAreaSearch_SelectionChanged, which clears the lower
            // levels when the district changes.
            autoArea1.SelectedValue = ((MenuItem)sender).Tag.ToString().Trim();
            autoArea1.ToolTip = ((MenuItem)sender).Header.ToString().Trim();
        }
        /// <summary>
        /// Keeps the pickers below a changed picker consistent. The district branch clears thana,
        /// mouza and sheet and shows the division; the thana branch (the final else) drops a mouza
        /// that does not belong to the thana.
        /// </summary>
        private void AutoAreaSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AutoComplete autoArea1 = (AutoComplete)sender;
            string area1 = autoArea1.Name.ToString() == "autoDistSearch" ? "DISTRICT" : autoArea1.Name.ToString() == "autoThanaSearch" ? "THANA" : "MOUZA";
            if (autoArea1.Name.ToString() == "autoDistSearch")
            {
                if (autoDistSearch.SelectedValue == null) { return; }
                autoThanaSearch.SelectedValue = null; autoMouzaSearch.SelectedValue = null; autoSheetSearch.SelectedValue = null;
                // The division code is the first two characters of the district code padded with
                // seven zeros, e.g. "264700000" gives "260000000", looked up in DivisionAreaList;
                // when no division matches, the label keeps its old text.
                string unitcod1v = autoDistSearch.SelectedValue.ToString().Substring(0, 2) + "0000000";
                List<AreaListViewItem> divi1 = WpfProcessClass.DivisionAreaList.FindAll(x => x.unitcod == unitcod1v);
                if (divi1.Count > 0)
                {
                    lblDiviName.Content = divi1[0].unitdesc1;
                    lblDiviName.Tag = divi1[0].unitcod;
                }
            }
            else if (autoArea1.Name.ToString() == "autoMouzaSearch")
            {
                if (autoMouzaSearch.SelectedValue == null) { return; }
                string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
                List<AreaListViewItem> mouz2 = MouzaAreaList.FindAll(x => x.unitcod == unitcod1);
            }
            else
            {
                // Reached for autoThanaSearch, where area1 is "THANA".
                ValidateAreaSelection(area1);
            }
        }
        /// <summary>
        /// Loads one khatian for the chosen area and number; when every input is present and the
        /// load succeeds, both selection panels are disabled so the area and number can no longer
        /// be changed.
        /// </summary>
        private void BtnNewNext_Click(object sender, RoutedEventArgs e)
        {
            if (ValidateAreaSelection("ALL") != true) return;
            // ShowIndividualKhatianInfo also returns true when the query finds no khatian, so the
            // panels are disabled even then.
            if (ShowIndividualKhatianInfo() != true) return;
            stkpKhatSelect.IsEnabled = false;
            stkpKhatSelect1.IsEnabled = false;
            ZilaThanaMouzaName1 = cmbRSNum.Text.Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
            string khtnum1a = LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            string khtnum1b = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(khtnum1a);
        }
        /// <summary>
        /// Copies the Foreground of the chosen item to the closed combo so it shows the item's
        /// colour.
        /// </summary>
        private void CmbKhatStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbKhatStatus.Foreground = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Foreground;
        }
        /// <summary>
        /// PreviewTextInput handler: setting e.Handled to true drops the typed text, so only ASCII
        /// digits and dots reach the box; e.g. "7" and "." pass, "a" is rejected.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }
        private void BanNumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Same rule for Bengali digits: the class ০-৯ is the code-point range of the ten
            // Bengali digits, so "৭" passes and ASCII "7" is rejected.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^০-৯.]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Opens the picker's context menu above it when it has items. The GotFocus handlers call
        /// this with a null event argument, which is fine because the argument is not read.
        /// </summary>
        private void AutoAreaSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AutoComplete autoArea1 = (AutoComplete)sender;
            if (autoArea1.ContextMenu.Items.Count > 0)
            {
                autoArea1.ContextMenu.PlacementTarget = autoArea1;
                autoArea1.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                autoArea1.ContextMenu.IsOpen = true;
            }
        }
        /// <summary>
        /// The tag passed to GetAreaNameList selects the level by its length: "00" (length 2) lists
        /// districts, a 4-character district prefix lists thanas, and a 6-character thana prefix
        /// lists mouzas.
        /// </summary>
        private void AutoDistSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            string tag1 = "00";
            // An empty pattern cancels binding so the drop-down does not list every district.
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetAreaNameList(args.Pattern, tag1);
            autoDistSearch.ToolTip = null;
        }
        private void AutoThanaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (autoDistSearch.SelectedValue == null) { return; }
            // Returns without a data source when no district is chosen; the thana search is
            // limited to thanas whose code starts with the district's first four characters.
            string tag1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetAreaNameList(args.Pattern, tag1);
            autoThanaSearch.ToolTip = null;
        }
        private void AutoMouzaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (autoThanaSearch.SelectedValue == null) { return; }
            // Mouza search needs a thana and uses its first six characters as the prefix.
            string tag1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetAreaNameList(args.Pattern, tag1);
            autoMouzaSearch.ToolTip = null;
        }
        /// <summary>
        /// Returns at most 100 areas whose unitdesc1 contains the pattern, at the level chosen by
        /// the length of tag1, sorted by unitnam.
        /// </summary>
        private ObservableCollection<AreaListViewItem> GetAreaNameList(string Pattern, string tag1)
        {
            // The typed pattern is turned into Bengali digits before the ordinal Contains test, so
            // typing "12" matches a name containing "১২".
            Pattern = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            ObservableCollection<AreaListViewItem> data = new ObservableCollection<AreaListViewItem>();
            switch (tag1.Length)
            {
                case 2:         // Get Districts
                    // Take(100) runs before OrderBy, so when more than 100 districts match, the
                    // first 100 in source order are kept and only those are sorted.
                    data = new ObservableCollection<AreaListViewItem>(WpfProcessClass.DistrictAreaList
                                .Where((x, match) => x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100)
                                .OrderBy(y => y.unitnam).ToList());
                    // Keeps a district only when some thana of the selected survey has it as
                    // unitcod1; with no survey loaded, SurveyThanaAreaList is empty and no
                    // district is returned.
                    data = new ObservableCollection<AreaListViewItem>(data.Where(x => SurveyThanaAreaList.Any(y => y.unitcod1 == x.unitcod)));
                    break;
                case 4:         // Get Thanas
                    data = new ObservableCollection<AreaListViewItem>(WpfProcessClass.ThanaAreaList
                                .Where((x, match) => x.unitcod.Substring(0, 4) == tag1.Substring(0, 4) && x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100)
                                .OrderBy(y => y.unitnam).ToList());
                    // Keeps a thana only when it is listed for the selected survey.
                    data = new ObservableCollection<AreaListViewItem>(data.Where(x => SurveyThanaAreaList.Any(y => y.unitcod == x.unitcod)));
                    break;
                case 6:         // Get Mouzas
                    // MouzaAreaList is already limited to the survey and thana, so only the prefix
                    // and name filters apply.
                    data = new ObservableCollection<AreaListViewItem>(MouzaAreaList
                                .Where((x, match) => x.unitcod.Substring(0, 6) == tag1.Substring(0, 6) && x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100)
                                .OrderBy(y => y.unitnam).ToList());
                    break;
                // Tag lengths 3, 5 and 9, and any length not listed, return the empty collection
                // created above.
                case 9:
                    break;
                case 3:
                    break;
                case 5:
                    break;
            }
            return data;
        }
        /// <summary>
        /// Checks that the chosen codes nest by prefix and clears pickers that no longer fit; it
        /// returns false when a level is missing or cleared.
        /// </summary>
        private bool ValidateAreaSelection(string area1 = "ALL")
        {
            // Missing picks become sentinel strings of the right length so the Substring calls and
            // comparisons below run without nulls. Example: no thana gives "CCCCCC", whose first
            // four characters "CCCC" never equal a district prefix, so the thana and mouza are
            // cleared and false is returned.
            string distt1 = autoDistSearch.SelectedValue == null ? "BBBB" : autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            string thana1 = autoThanaSearch.SelectedValue == null ? "CCCCCC" : autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            string mouza1 = autoMouzaSearch.SelectedValue == null ? "XXXXXXXXXX" : autoMouzaSearch.SelectedValue.ToString();
            bool isValid = true;
            switch (area1)
            {
                case "DISTRICT":
                    // A thana belongs to the district when its first four characters equal the
                    // district's; e.g. district "2647…" and thana "264712…" match.
                    if (distt1 != thana1.Substring(0, 4))
                    {
                        autoThanaSearch.SelectedValue = null;
                        autoMouzaSearch.SelectedValue = null;
                        isValid = false;
                    }
                    break;
                case "THANA":
                    // A mouza belongs to the thana when its first six characters equal the
                    // thana's. With no mouza, the sentinel "XXXXXX" differs, so this case returns
                    // false whenever no mouza is selected.
                    if (distt1 != thana1.Substring(0, 4)) autoThanaSearch.SelectedValue = null;
                    if (thana1 != mouza1.Substring(0, 6))
                    {
                        autoMouzaSearch.SelectedValue = null;
                        isValid = false;
                    }
                    break;
                case "ALL":
                    // "ALL" only checks that district, thana and mouza are chosen and a khatian
                    // number is typed; it does not repeat the prefix checks. Any other area1
                    // value, such as "MOUZA", returns true.
                    if (autoDistSearch.SelectedValue == null || autoThanaSearch.SelectedValue == null || autoMouzaSearch.SelectedValue == null || txtKhtNum.Text.Trim().Length == 0) return false;
                    break;
            }
            return isValid;
        }
        /// <summary>
        /// Stores the ASCII-digit form of the text in Tag and shows the Bengali-digit form in Text,
        /// so later code can read Tag for parsing.
        /// </summary>
        private void TxtBanglaOn_LostFocus(object sender, RoutedEventArgs e)
        {
            Xceed.Wpf.Toolkit.WatermarkTextBox txtbox1 = (Xceed.Wpf.Toolkit.WatermarkTextBox)sender;
            txtbox1.Tag = LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(txtbox1.Text);
            // For txtKhatShare the value is normalised to three decimals, and the "0" prefix makes
            // an empty box parse as 0. Example: "০.৫" → Tag "0.5" → parse "00.5" = 0.5 → "0.500" →
            // Text "০.৫০০". When parsing fails, Tag keeps the unformatted text.
            if (txtbox1.Name == "txtKhatShare" && Decimal.TryParse("0" + txtbox1.Tag.ToString(), out decimal share1))
            {
                txtbox1.Tag = share1.ToString("###0.000");
            }
            txtbox1.Text = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(txtbox1.Tag.ToString());
        }
        /// <summary>
        /// Rebuilds the district menu on each focus, sorted by unitnam, listing only districts that
        /// have at least one thana in the selected survey, then opens it.
        /// </summary>
        private void AutoDistSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoDistSearch.ContextMenu.Items.Clear();
            List<AreaListViewItem> dists2 = WpfProcessClass.DistrictAreaList.OrderBy(x => x.unitnam).ToList();
            foreach (AreaListViewItem dist1 in dists2)
            {
                // Districts are linked to survey thanas through unitcod1, the field the thana rows
                // use for their district.
                List<AreaListViewItem> than3 = SurveyThanaAreaList.FindAll(x => x.unitcod1 == dist1.unitcod);
                if (than3.Count > 0)
                {
                    MenuItem item1 = new MenuItem()
                    {
                        Header = dist1.unitdesc1.Trim(),
                        Tag = dist1.unitcod,
                        Uid = "District"
                    };
                    item1.Click += autoSearch_ContextMenu_MouseClick;
                    autoDistSearch.ContextMenu.Items.Add(item1);
                }
            }
            // Opens the menu at once; with no items, for example before a survey is chosen,
            // nothing opens.
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        /// <summary>
        /// Rebuilds the thana menu from the thanas of the chosen district that belong to the
        /// survey.
        /// </summary>
        private void AutoThanaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoThanaSearch.ContextMenu.Items.Clear();
            // Runs first so a thana or mouza left over from another district is cleared before the
            // menu is built.
            ValidateAreaSelection("DISTRICT");
            if (autoDistSearch.SelectedValue == null) { return; }
            // Focusing the thana picker always drops the mouza and sheet, even when the same thana
            // is kept.
            autoMouzaSearch.SelectedValue = null;
            autoSheetSearch.SelectedValue = null;
            string dist1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            // Thanas whose first four code characters equal the district's, sorted by unitnam and
            // then filtered to the survey below.
            List<AreaListViewItem> thana2 = WpfProcessClass.ThanaAreaList.FindAll(x => x.unitcod.Substring(0, 4) == dist1).OrderBy(y => y.unitnam).ToList();
            foreach (AreaListViewItem thana1 in thana2)
            {
                List<AreaListViewItem> thana3 = SurveyThanaAreaList.FindAll(x => x.unitcod == thana1.unitcod);
                if (thana3.Count > 0)
                {
                    MenuItem item1 = new MenuItem()
                    {
                        Header = thana1.unitdesc1.Trim(),
                        Tag = thana1.unitcod,
                        Uid = "Thana"
                    };
                    item1.Click += autoSearch_ContextMenu_MouseClick;
                    autoThanaSearch.ContextMenu.Items.Add(item1);
                }
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        /// <summary>
        /// Fetches the mouzas of the selected survey and thana from the backend and rebuilds the
        /// mouza menu from them.
        /// </summary>
        private void AutoMouzaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Cleared before anything else, so when the validation or the query stops early the
            // mouza search has no stale entries.
            MouzaAreaList.Clear();
            autoMouzaSearch.ContextMenu.Items.Clear();
            ValidateAreaSelection("THANA");
            if (autoThanaSearch.SelectedValue == null) { return; }
            autoSheetSearch.SelectedValue = null;
            string thana1 = autoThanaSearch.SelectedValue.ToString();
            // Requires a survey to be selected in cmbRSNum; the query is limited to it and to the
            // thana's six-character prefix, using the "GENERAL" option.
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            ProcessAccessParams Param1 = uimLinf1.SetParamForRsMouzaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1, thana1.Substring(0, 6), "GENERAL");
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            if (RecSet == null) { return; }
            // The fetched rows replace the list; the prefix filter below keeps only mouzas under
            // the chosen thana, sorted by unitnam.
            MouzaAreaList = LandSurveyCal.AppCustomFunctions.DataTableToList<AreaListViewItem>(RecSet.Tables[0]);
            string dist1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            List<AreaListViewItem> mouz2 = MouzaAreaList.FindAll(x => x.unitcod.Substring(0, 6) == dist1).OrderBy(y => y.unitnam).ToList();
            foreach (AreaListViewItem mouz1 in mouz2)
            {
                MenuItem item1 = new MenuItem()
                {
                    Header = mouz1.unitdesc1.Trim(),
                    Tag = mouz1.unitcod,
                    Uid = "Mouza"
                };
                item1.Click += autoSearch_ContextMenu_MouseClick;
                autoMouzaSearch.ContextMenu.Items.Add(item1);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        /// <summary>
        /// Resets the owner input boxes and land type, and empties the current and baseline owner
        /// and plot lists so no rows from an earlier khatian remain.
        /// </summary>
        private void CleanAllContentsInfo()
        {
            cmbLanType.SelectedIndex = 0;
            txtOwnerName.Text = "";
            txtNationalIDNum.Text = "";
            txtBirthRegNum.Text = "";
            txtFatherName.Text = "";
            txtMotherName.Text = "";
            txtSpouseName.Text = "";
            txtPhoneNum.Text = "";
            KhatOwnerList1.Clear();
            KhatPlotList1.Clear();
            BkpKhatOwnerList1.Clear();
            BkpKhatPlotList1.Clear();
            BkpKhatOwnerList2.Clear();
            BkpKhatPlotList2.Clear();
            BkpKhatOwnerList3.Clear();
            BkpKhatPlotList3.Clear();
        }
        /// <summary>
        /// Loads one khatian into the owner and plot lists and the land-type and sheet pickers. It
        /// returns false when input is missing or the query fails, and true on success or when no
        /// khatian is found.
        /// </summary>
        private bool ShowIndividualKhatianInfo()
        {
            // A missing mouza or sheet returns false without a message; BtnNewNext_Click then does
            // nothing further.
            if (autoMouzaSearch.SelectedValue == null || autoSheetSearch.SelectedValue == null) { return false; }
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string khtnum1 = LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            string shetnum1 = autoSheetSearch.SelectedValue.ToString();
            string khtstatus1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();
            int StatusStep1 = cmbKhatStatus.SelectedIndex;
            // Field lengths are tested after trimming and digit conversion, so a box holding only
            // spaces counts as empty and shows the stop message.
            if (unitcod1.Length == 0 || khtnum1.Length == 0 || shetnum1.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
                return false;
            }
            string khtnum1b = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(txtKhtNum.Text.Trim());
            List<UserKhatListViewItem> UsrLst3 = UserKhatList1.FindAll(x => x.rsnum == rsnum1 && x.unitcod == unitcod1 && x.khtnumb.Trim() == khtnum1b);
            ProcessAccessParams Param1 = uimLinf1.SetParamShowKhatianInfo(WpfProcessClass.AppComCode, "CURRENT", rsnum1, unitcod1, khtnum1, shetnum1);
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            // A null data set means the query failed; the first database error message, if any, is
            // shown.
            if (RecSet == null)
            {
                if (WpfProcessClass.DatabaseErrorInfoList.Count > 0)
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage,
                    WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
                }
                return false;
            }
            // No header row means the khatian was not found; true is returned with the lists
            // unchanged.
            if (RecSet.Tables[0].Rows.Count == 0) { return true; }
            DataRow DResp = RecSet.Tables[0].Rows[0];
            string khtstatus2 = DResp["khtstatus"].ToString().Trim();
            // Selects the land type whose Tag equals the row's ltcode; when none matches, the
            // previous selection stays.
            foreach (var item in cmbLanType.Items)
            {
                if (((ComboBoxItem)item).Tag.ToString().Trim() == DResp["ltcode"].ToString().Trim())
                {
                    cmbLanType.SelectedItem = item;
                    break;
                }
            }
            // The sheet picker is reset to the sheets of this survey and mouza so the sheet stored
            // on the khatian can be selected from it.
            List<MapSheetInfoList> MapLst3 = MapSheetInfoList1.FindAll(x => x.rsnum == rsnum1 && x.unitcod == unitcod1).ToList();
            autoSheetSearch.ItemsSource = MapLst3;
            autoSheetSearch.SelectedValue = DResp["shetnum"].ToString().Trim();
            // Tables[1] holds the plot rows. Each is stamped with the current status index as
            // pltver, and areas are formatted before digit conversion, e.g. 1234.5 → "1,234.5000"
            // → Bengali digits. DarkBlue and Collapsed are the unchanged display state that the
            // compare methods later override.
            foreach (DataRow row in RecSet.Tables[1].Rows)
            {
                KhatPlotListViewItem lvItem = new KhatPlotListViewItem()
                {
                    rsnum = row["rsnum"].ToString(),
                    unitcod = row["unitcod"].ToString(),
                    khtnum = row["khtnum"].ToString(),
                    slnum = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row["slnum"].ToString().Trim()),
                    pltver = StatusStep1,
                    pltnum = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row["pltnum"].ToString().Trim()),
                    kriuse = row["kriuse"].ToString().Trim(),
                    nkriuse = row["nkriuse"].ToString().Trim(),
                    lutype = row["lutype"].ToString().Trim(),
                    lucode = row["lucode"].ToString().Trim(),
                    luname = row["luname"].ToString().Trim(),
                    tpltarea = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", row["tpltarea"])),
                    khtshare = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", row["khtshare"])),
                    kpltarea = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", row["kpltarea"])),
                    kpltrmrk = row["kpltrmrk"].ToString().Trim(),
                    skhtnum = row["skhtnum"].ToString().Trim(),
                    spltnum = row["spltnum"].ToString().Trim(),
                    cpltnum = row["cpltnum"].ToString().Trim(),
                    pltnum_color = "DarkBlue",
                    kriuse_color = "DarkBlue",
                    nkriuse_color = "DarkBlue",
                    lutype_color = "DarkBlue",
                    luname_color = "DarkBlue",
                    tpltarea_color = "DarkBlue",
                    khtshare_color = "DarkBlue",
                    kpltarea_color = "DarkBlue",
                    kpltrmrk_color = "DarkBlue",
                    skhtnum_color = "DarkBlue",
                    spltnum_color = "DarkBlue",
                    cpltnum_color = "DarkBlue",
                    pltnum_sthru = "Collapsed",
                    kriuse_sthru = "Collapsed",
                    nkriuse_sthru = "Collapsed",
                    lutype_sthru = "Collapsed",
                    luname_sthru = "Collapsed",
                    tpltarea_sthru = "Collapsed",
                    khtshare_sthru = "Collapsed",
                    kpltarea_sthru = "Collapsed",
                    kpltrmrk_sthru = "Collapsed",
                    skhtnum_sthru = "Collapsed",
                    spltnum_sthru = "Collapsed",
                    cpltnum_sthru = "Collapsed",
                };
                KhatPlotList1.Add(lvItem);
            }
            // Tables[2] holds the owner rows, built the same way with ownver set to the status
            // index and ownrarea formatted to three decimals.
            foreach (DataRow row in RecSet.Tables[2].Rows)
            {
                KhatOwnerListViewItem lvItem = new KhatOwnerListViewItem()
                {
                    rsnum = row["rsnum"].ToString(),
                    unitcod = row["unitcod"].ToString(),
                    khtnum = row["khtnum"].ToString(),
                    ownrgrp = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row["ownrgrp"].ToString()),
                    ownrnum = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row["ownrnum"].ToString()),
                    ownver = StatusStep1,
                    ownname = row["ownname"].ToString().Trim(),
                    gender = row["gender"].ToString().Trim(),
                    nidnum = row["nidnum"].ToString(),
                    bregnum = row["bregnum"].ToString().Trim(),
                    fathernam = row["fathernam"].ToString().Trim(),
                    mothernam = row["mothernam"].ToString().Trim(),
                    spousenam = row["spousenam"].ToString().Trim(),
                    phone01 = row["phone01"].ToString().Trim(),
                    address01 = row["address01"].ToString().Trim(),
                    ownrarea = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", row["ownrarea"])),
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
                    ownname_sthru = "Collapsed",
                    gender_sthru = "Collapsed",
                    nidnum_sthru = "Collapsed",
                    bregnum_sthru = "Collapsed",
                    fathernam_sthru = "Collapsed",
                    mothernam_sthru = "Collapsed",
                    spousenam_sthru = "Collapsed",
                    phone01_sthru = "Collapsed",
                    address01_sthru = "Collapsed",
                    ownrarea_sthru = "Collapsed",
                };
                KhatOwnerList1.Add(lvItem);
            }
            // Only status index 1 compares the loaded rows against the version-0 baseline lists,
            // adding strike-through rows and red marks.
            if (StatusStep1 == 1)
            {
                CompareOwnersStep1WithStep0();
                ComparePlotsStep1WithStep0();
            }
            // Called with null arguments to total and re-sort the owner and plot lists; neither
            // handler reads its arguments.
            LblTotalOwnerAreaTitle_MouseDoubleClick(null, null);
            LblTotalPlotAreaTitle_MouseDoubleClick(null, null);
            return true;
        }
        #endregion

        #region ------ REPORTS AND PRINTOUT ------
        private void TxtPlotNum_LostFocus(object sender, RoutedEventArgs e)
        {
            TxtBanglaOn_LostFocus(sender, e);
        }
        /// <summary>
        /// Runs the report chosen in cmbRptName. The entry's Tag names the report and its Uid is
        /// passed on as the ordering key of the khatian list; the output option Tag decides between
        /// grid display, direct print and a report window.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            ZilaThanaMouzaName1 = cmbRSNum.Text.Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
            string rsnum1 = (cmbRSNum.SelectedValue ?? "").ToString();
            string unitcod1 = (autoMouzaSearch.SelectedValue ?? "").ToString();
            string khatnum1a = LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            string khatnum1b = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(khatnum1a);
            // Throws when no report or output option is selected; both combos must have a
            // selection before this button is used.
            string rptname1 = ((ComboBoxItem)cmbRptName.SelectedItem).Tag.ToString();
            string option1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            string rptrefname1 = ((ComboBoxItem)cmbRptName.SelectedItem).Uid.ToString();
            if (rptname1 == "KHATLIST")
            {
                dgvKhatList.ItemsSource = null;
                // The log entry is written before the data is queried, so it is recorded even when
                // the report ends up empty.
                if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর খতিয়ানের সূচী দৃশ্য/মুদ্রণ করা হয়েছে");
                GetKhatianTransactionList();
                // With no khatian rows the method returns before the list tab is shown.
                if (KhatianTransList1.Count == 0) { return; }
                dgvKhatList.ItemsSource = KhatianTransList1;
                // "SS" shows the grid only; any other option also renders the RptKhatList01
                // report.
                if (option1 != "SS") ViewPrintKhatianList01(rptrefname1);
                tabKhatList.Visibility = Visibility.Visible;
                tabControl1.SelectedIndex = 0;
            }
            else if (rptname1 == "ENTPLOTLIST01" || rptname1 == "ENTPLOTLIST01A" || rptname1 == "ENTPLOTLIST01B")
            {
                if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর এন্ট্রিকৃত দাগের সূচী দৃশ্য/মুদ্রণ করা হয়েছে");
                ViewPrintEntPlotList01(rsnum1, unitcod1, rptname1);
            }
            else if (rptname1 == "KHATVERIFY01")
            {
                if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর যাচাই প্রতিবেদন-১ দৃশ্য/মুদ্রণ করা হয়েছে");
                // Both verification reports use the same method; only the WITHOUTVERIFY or
                // WITHVERIFY flag passed to the query differs.
                ViewPrintKhatianVerifyReport01(rsnum1, unitcod1, "WITHOUTVERIFY");
            }
            else if (rptname1 == "KHATVERIFY02")
            {
                if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর যাচাই প্রতিবেদন-২ দৃশ্য/মুদ্রণ করা হয়েছে");
                ViewPrintKhatianVerifyReport01(rsnum1, unitcod1, "WITHVERIFY");
            }
            else if (rptname1 == "KHATAUDIT01")
            {
                if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর খতিয়ান নম্বর - " + khatnum1b + " -এর লগ অডিট দৃশ্য/মুদ্রণ করা হয়েছে");
                KhatianAuditLogReport(khatnum1b);
            }
            else if (rptname1 == "MARKED_KHATIAN" && KhatianTransList1.Count > 0)
            {
                // Print/ others reports of Selected Khatian List (Copy of Khatian Options)
                if (dgvKhatList.ItemsSource == null) { return; }
                // Reached only when KhatianTransList1 has rows; otherwise "MARKED_KHATIAN" drops
                // to the final else, where ViewPrintKhatian01 matches no case and writes only its
                // log line. The output option is switched to the second entry for the loop and
                // back to the first afterwards, and each ticked khatian is unticked once it is
                // output.
                cmbOutputOption.SelectedIndex = 1;
                List<RptKhatianList1> KhatianTransList2 = KhatianTransList1.FindAll(x => x.mark1 == 1);
                foreach (RptKhatianList1 row in KhatianTransList2)
                {
                    string rsnum2 = row.rsnum.Trim();
                    string unitcod2 = row.unitcod.Trim();
                    string khatnum2 = row.khtnum.Trim();
                    ViewPrintKhatian01(rsnum2, unitcod2, khatnum2, "KHATIAN");
                    row.mark1 = 0;
                }
                dgvKhatList.Items.Refresh();
                cmbOutputOption.SelectedIndex = 0;
            }
            else
            {
                // Any other report Tag needs a mouza and a khatian number; the number is passed in
                // ASCII digits.
                if (unitcod1.Length == 0 || khatnum1a.Length == 0)
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show("পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
                    return;
                }
                ViewPrintKhatian01(rsnum1, unitcod1, khatnum1a, rptname1);
            }
        }
        /// <summary>
        /// Fetches the audit-log entries recorded for one khatian of the current area and shows
        /// them in a grid or a report.
        /// </summary>
        private void KhatianAuditLogReport(string khatnum1b)
        {
            if (khatnum1b.Length == 0) return;
            string areacod1 = "%";
            // The date range runs from a fixed start to 30 days after today, so entries dated
            // slightly ahead of today are still included.
            string fromdate1 = "01-Jan-2019";
            DateTime dt = DateTime.Today;
            dt = dt.AddDays(30);
            string todate1 = dt.ToString("dd-MMM-yyyy");
            string lusernam1 = "%";
            string Rpttype1 = ((ComboBoxItem)cmbRptOption.SelectedItem).Tag.ToString();
            // The khatian filter is a pattern made of the log-message prefix, the number in
            // Bengali digits and a trailing "%", which matches the messages btnGenerate_Click
            // writes for that khatian.
            string khatnum1 = khatnum1b.Length == 0 ? "" : "খতিয়ান নম্বর - " + khatnum1b + " %";
            dgvLogInfo.ItemsSource = null;
            ProcessAccessParams Param1 = uimGen1.SetParamUserLogInfo(WpfProcessClass.CompInfList[0].comcod, areacod1,
                                                                          fromdate1, todate1, lusernam1, ZilaThanaMouzaName1, Rpttype1, khatnum1);
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            if (RecSet == null) { return; }
            UserLogInfo1 = LandSurveyCal.AppCustomFunctions.DataTableToList<UserLogInfo>(RecSet.Tables[0]);
            string option1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // "SS" shows the rows on the audit tab (index 3); any other option renders the
            // RptUserLogInf01 report.
            if (option1 == "SS")
            {
                dgvLogInfo.ItemsSource = UserLogInfo1;
                tabKhatAudit.Visibility = Visibility.Visible;
                tabControl1.SelectedIndex = 3;
            }
            else
            {
                List<ReportGeneralInfo> ReportInfo1 = WpfProcessClass.GetRptGenInfo(default(DateTime), "");
                ReportInfo1[0].RptParVal1 = "জরিপের নাম : " + cmbRSNum.Text.Trim().Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim() + ", খতিয়ান নম্বর - " + khatnum1b;
                ReportInfo1[0].RptParVal2 = txtbTotalLand.Text.Trim();

                Microsoft.Reporting.WinForms.LocalReport report = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport("LandInfo.RptUserLogInf01", UserLogInfo1, null, ReportInfo1);
                var head00 = ReportInfo1[0].RptParVal1;
                // PDF, PDF2, WORD and EXCEL are passed through as export formats, "NP" becomes
                // "Normal", and any other option becomes "PrintLayout".
                var option01 = (option1 == "PDF" || option1 == "PDF2" || option1 == "WORD" || option1 == "EXCEL") ? option1 : (option1 == "NP") ? "Normal" : "PrintLayout";
                WpfProcessClass.ViewReportInWindow(report, head00, "Unknown_Normal_Dialog", option01, "", true, false);
            }
        }
        /// <summary>
        /// Lists entered plots for a survey and mouza, optionally for one sheet, as a grid or as
        /// one of three report variants chosen by rptName1.
        /// </summary>
        private void ViewPrintEntPlotList01(string rsnum1, string unitcod1, string rptName1)
        {
            string shetnum1 = "";
            if (autoSheetSearch.SelectedValue != null) shetnum1 = autoSheetSearch.SelectedValue.ToString();
            // Checked after reading the sheet; an empty sheet number is passed as "" and means all
            // sheets.
            if (unitcod1.Length == 0) return;
            ProcessAccessParams Param1 = uimLinf1.SetParamShowEntPlotList(WpfProcessClass.AppComCode, rsnum1, unitcod1, shetnum1);
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            if (RecSet == null) { return; }
            List<RptEntPlotList1> detailsList1 = LandSurveyCal.AppCustomFunctions.DataTableToList<RptEntPlotList1>(RecSet.Tables[0]).ToList();
            // The B variant keeps rows whose khtnum is "1" or "1/1" or whose pkhtnum is "1".
            if (rptName1 == "ENTPLOTLIST01B")
            {
                detailsList1 = detailsList1.FindAll(x => x.khtnum.Trim() == "1" || x.pkhtnum.Trim() == "1" || x.khtnum.Trim() == "1/1").ToList();
                foreach (var item in detailsList1)
                {
                    // Shows both numbers when they differ, e.g. pkhtnum "1" and khtnum "57" become
                    // "1 (57)"; rows without a pkhtnum keep their khtnum.
                    if (item.pkhtnum.Trim().Length > 0 && item.pkhtnum.Trim() != item.khtnum.Trim()) item.khtnum = item.pkhtnum.Trim() + " (" + item.khtnum.Trim() + ")";
                }
            }

            string option1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            if (option1 == "SS")
            {
                if (rptName1 == "ENTPLOTLIST01")
                {
                    dgvKhatPlotList.ItemsSource = detailsList1.ToList();
                    tabControl1.SelectedIndex = 1;
                    tabKhatPlotList.Visibility = Visibility.Visible;
                }
                else if (rptName1 == "ENTPLOTLIST01A")
                {
                    dgvHalSabek.ItemsSource = detailsList1.ToList();
                    tabControl1.SelectedIndex = 2;
                    tabHalSabek.Visibility = Visibility.Visible;
                }
                else if (rptName1 == "ENTPLOTLIST01B")
                {
                    // The B variant fills dgvekkhat but selects the same tab index 2 and shows
                    // tabHalSabek, as the A variant does.
                    dgvekkhat.ItemsSource = detailsList1.ToList();
                    tabControl1.SelectedIndex = 2;
                    tabHalSabek.Visibility = Visibility.Visible;
                }

            }
            else
            {
                List<ReportGeneralInfo> ReportInfo1 = WpfProcessClass.GetRptGenInfo(default(DateTime), "");
                ReportInfo1[0].RptParVal1 = "জরিপের নাম : " + cmbRSNum.Text.Trim().Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
                ReportInfo1[0].RptParVal2 = txtbTotalLand.Text.Trim();
                Microsoft.Reporting.WinForms.LocalReport report;
                // Appends "a" or "b" to the report name for the A and B variants; the plain
                // variant uses the base name.
                string rptname1 = "LandInfo.RptEntPlotList01" + (rptName1 == "ENTPLOTLIST01A" ? "a" : rptName1 == "ENTPLOTLIST01B" ? "b" : "");
                report = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport(rptname1, detailsList1, null, ReportInfo1);
                var head00 = ReportInfo1[0].RptParVal1;
                if (option1 == "DP")
                {
                    using (RdlcDirectPrint rprt1 = new RdlcDirectPrint())
                    {
                        // Direct print sends the same report twice, once with an empty option and
                        // once with "PRNCASH".
                        rprt1.PrintReport(report, "A4", "");
                        rprt1.PrintReport(report, "A4", "PRNCASH");
                    }
                }
                else
                {
                    var option01 = (option1 == "PDF" || option1 == "PDF2" || option1 == "WORD" || option1 == "EXCEL") ? option1 : (option1 == "NP") ? "Normal" : "PrintLayout";
                    WpfProcessClass.ViewReportInWindow(report, head00, "Unknown_Normal_Dialog", option01, "", true, false);
                }
            }
        }
        /// <summary>
        /// Shows the verification summary per sheet with the plot-area mismatch lists, or renders
        /// RptKhatVerify01 with the khatian and plot numbers from Tables[2] and Tables[3].
        /// </summary>
        private void ViewPrintKhatianVerifyReport01(string rsnum1, string unitcod1, string verify1 = "WITHOUTVERIFY")
        {
            string option1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            ProcessAccessParams Param1 = uimLinf1.SetParamShowKhatianVerify(WpfProcessClass.AppComCode, rsnum1, unitcod1, verify1);
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            if (RecSet == null) { return; }
            List<RptKhtVarify01a> listdata01a = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhtVarify01a>(RecSet.Tables[0]);
            List<RptKhtVarify01b> listdata01b = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhtVarify01b>(RecSet.Tables[1]);
            // Only the "SS" path fills the grids; every other option, including DP, goes to the
            // report branch.
            if (option1 == "SS")
            {
                // The sheet count is the number of summary rows; khatian count, total area and
                // plot count are sums over the same rows.
                int TotShet1 = listdata01a.Count();
                dgvKhatVry.ItemsSource = listdata01a;
                lblTotSht.Content = TotShet1;
                int TotKhat1 = listdata01a.Sum(x => x.khtcount);
                dgvKhatVry.ItemsSource = listdata01a;
                lblTotKhat.Content = TotKhat1;
                decimal TotTPlot1 = listdata01a.Sum(x => x.tkpltarea);
                dgvKhatVry.ItemsSource = listdata01a;
                lblTotPlot.Content = TotTPlot1;
                int TotPlot1 = listdata01a.Sum(x => x.pltcount);
                dgvKhatVry.ItemsSource = listdata01a;
                lblTotDag.Content = TotPlot1;

                // Tables[1] rows are split by the tag their group1 contains; the B rows go to
                // dgvKhatVry2 and the A rows to dgvKhatVry3.
                var listDataA = listdata01b.FindAll(x => x.group1.Contains("A-TPLT-MISMATCH")).ToList();
                var listDataB = listdata01b.FindAll(x => x.group1.Contains("B-KPLT-MISMATCH")).ToList();
                // rsnum is overwritten with a running serial ("1.", "2.", …) in each list so the
                // grids show row numbers; the report branch does not do this and keeps the
                // original rsnum.
                int m = 1;
                foreach (var item in listdata01a)
                {
                    item.rsnum = m.ToString() + ".";
                    m++;
                }
                int n = 1;
                foreach (var item in listDataA)
                {
                    item.rsnum = n.ToString() + ".";
                    n++;
                }
                int p = 1;
                foreach (var item in listDataB)
                {
                    item.rsnum = p.ToString() + ".";
                    p++;
                }
                dgvKhatVry2.ItemsSource = listDataB;
                dgvKhatVry3.ItemsSource = listDataA;
                tabKhatVry.Visibility = Visibility.Visible;
                tabControl1.SelectedIndex = 5;

            }
            else
            {
                string khtnum1 = "";
                string shetnum1 = "XXX";
                // Tables[2] rows are expected in sheet order: a heading line starts each new
                // sheet, and numbers follow with ", ". Example: (S1,10), (S1,11), (S2,5) gives
                // "<heading> S1:\n10, 11, \n<heading> S2:\n5, ".
                foreach (DataRow row in RecSet.Tables[2].Rows)
                {
                    if (row["shetnum"].ToString() != shetnum1)
                    {
                        shetnum1 = row["shetnum"].ToString();
                        khtnum1 = khtnum1 + (khtnum1.Length > 0 ? "\n" : "") + "সিট নং " + shetnum1 + ":\n";
                    }
                    khtnum1 = khtnum1 + row["khtnum"].ToString() + ", ";
                }

                string pltnum1 = "";
                foreach (DataRow row in RecSet.Tables[3].Rows)
                {
                    pltnum1 = pltnum1 + row["pltnum"].ToString() + ", ";
                }

                khtnum1 = khtnum1.Trim();
                pltnum1 = pltnum1.Trim();
                // Trim removed the trailing space, so dropping the last character removes the
                // final comma; e.g. "…5, " ends as "…5" before conversion to Bengali digits.
                khtnum1 = khtnum1.Length > 0 ? khtnum1.Substring(0, khtnum1.Length - 1) : khtnum1;
                khtnum1 = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(khtnum1);
                pltnum1 = pltnum1.Length > 0 ? pltnum1.Substring(0, pltnum1.Length - 1) : pltnum1;
                pltnum1 = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(pltnum1);
                List<ReportGeneralInfo> ReportInfo1 = WpfProcessClass.GetRptGenInfo(default(DateTime), "");
                ReportInfo1[0].RptParVal1 = "জরিপের নাম : " + cmbRSNum.Text.Trim().Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
                ReportInfo1[0].RptParVal2 = txtbTotalLand.Text.Trim();
                ReportInfo1[0].RptParVal3 = khtnum1;
                ReportInfo1[0].RptParVal4 = pltnum1;
                Microsoft.Reporting.WinForms.LocalReport report = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatVerify01", listdata01a, listdata01b, ReportInfo1);
                var head00 = ReportInfo1[0].RptParVal1;
                if (option1 == "DP")
                {
                    using (RdlcDirectPrint rprt1 = new RdlcDirectPrint())
                    {
                        rprt1.PrintReport(report, "A4", "");
                        rprt1.PrintReport(report, "A4", "PRNCASH");
                    }
                }
                else
                {
                    var option01 = (option1 == "PDF" || option1 == "PDF2" || option1 == "WORD" || option1 == "EXCEL") ? option1 : (option1 == "NP") ? "Normal" : "PrintLayout";
                    WpfProcessClass.ViewReportInWindow(report, head00, "Unknown_Normal_Dialog", option01, "", true, false);
                }
            }
        }
        /// <summary>
        /// Renders the khatian list report from the list returned by CopyList; only the "EKHTNUM"
        /// key reorders it, and any other key keeps the loaded order.
        /// </summary>
        private void ViewPrintKhatianList01(string orderby1 = "khtnum")
        {
            List<ReportGeneralInfo> ReportInfo1 = WpfProcessClass.GetRptGenInfo(default(DateTime), "");
            ReportInfo1[0].RptParVal1 = "জরিপের নাম : " + cmbRSNum.Text.Trim().Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
            ReportInfo1[0].RptParVal2 = txtbTotalLand.Text.Trim();
            //---------------------------------------------------------------------
            List<RptKhatianList1> PrintList1 = LandSurveyCal.AppCustomFunctions.CopyList<RptKhatianList1>(KhatianTransList1);
            Microsoft.Reporting.WinForms.LocalReport report;
            // mark1 is reused as a numeric sort key: ekhtnum values "12", "3" and "x" give 12, 3
            // and 0, so the order becomes x, 3, 12 with slnum "১.", "২.", "৩.".
            if (orderby1 == "EKHTNUM")
            {
                foreach (var item in PrintList1)
                {
                    int sl1 = 0; bool test = Int32.TryParse(item.ekhtnum, out sl1);
                    item.mark1 = sl1;
                }
                PrintList1 = PrintList1.OrderBy(x => x.mark1).ToList();
                int ord = 1;
                foreach (var item in PrintList1)
                {
                    item.slnum = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(ord.ToString()) + ".";
                    ord++;
                }
                // Adds a suffix to the company line of the report so the printout shows the order
                // it was sorted by.
                ReportInfo1[0].RptCompName = ReportInfo1[0].RptCompName + " (প্রাথমিক নং অনুযায়ী)";
            }
            report = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatList01", PrintList1, null, ReportInfo1);

            var head00 = ReportInfo1[0].RptParVal1;
            string option1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            if (option1 == "DP")
            {
                using (RdlcDirectPrint rprt1 = new RdlcDirectPrint())
                {
                    rprt1.PrintReport(report, "A4", "");
                    rprt1.PrintReport(report, "A4", "PRNCASH");
                }
            }
            else
            {
                var option01 = (option1 == "PDF" || option1 == "PDF2" || option1 == "WORD" || option1 == "EXCEL") ? option1 : (option1 == "NP") ? "Normal" : "PrintLayout";
                WpfProcessClass.ViewReportInWindow(report, head00, "Unknown_Normal_Dialog", option01, "", true, false);
            }
        }
        /// <summary>
        /// Outputs one khatian. "KHATIAN" either fills the full-khatian tab ("SS") or renders the
        /// standard report; "DRAFTKHATIAN" renders the draft report; any other name produces no
        /// report.
        /// </summary>
        private void ViewPrintKhatian01(string rsnum1 = "XXXXXX", string unitcod1 = "XXXXXXXXX", string khatnum1 = "", string rptName1 = "")
        {
            // An empty report name returns before the log entry is written.
            if (rptName1.Length == 0) return;
            string khtnum1b = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(khatnum1);
            if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর " + (rptName1 == "DRAFTKHATIAN" ? "খসড়া" : "পূর্ণাঙ্গ") + " খতিয়ান নম্বর - " + khtnum1b + " দৃশ্য/মুদ্রণ করা হয়েছে");
            Microsoft.Reporting.WinForms.LocalReport report = null;
            string head00 = "";
            ProcessAccessParams Param1 = null;
            DataSet RecSet = null;

            switch (rptName1)
            {
                case "KHATIAN":
                    var option1 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
                    // The on-screen path queries with "VIEWONLY" in the sheet position, fills the
                    // primary owner and plot grids, shows tab 4 and returns without building a
                    // report.
                    if (option1 == "SS")
                    {
                        Param1 = uimLinf1.SetParamShowKhatianInfo(WpfProcessClass.AppComCode, "CURRENT", rsnum1, unitcod1, khatnum1, "VIEWONLY");
                        RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
                        if (RecSet == null || RecSet.Tables[0].Rows.Count == 0) { return; }
                        DataRow row = RecSet.Tables[0].Rows[0];
                        List<KhatPlotListViewItem> PlotList2 = new List<KhatPlotListViewItem>();
                        List<KhatOwnerListViewItem> OwnrList2 = new List<KhatOwnerListViewItem>();

                        foreach (DataRow row1 in RecSet.Tables[1].Rows)
                        {
                            // The positional constructors set version 0, blank the per-field
                            // values, and pass DarkBlue and Collapsed as the colour and
                            // strike-through defaults.
                            KhatPlotListViewItem lvItem = new KhatPlotListViewItem(row1["rsnum"].ToString(), row1["unitcod"].ToString(), row1["khtnum"].ToString(),
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row1["slnum"].ToString().Trim()), 0,
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row1["pltnum"].ToString().Trim()),
                                row1["kriuse"].ToString().Trim(), row1["nkriuse"].ToString().Trim(), row1["lutype"].ToString().Trim(),
                                row1["lucode"].ToString().Trim(), row1["luname"].ToString().Trim(),
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", row1["tpltarea"])),
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", row1["khtshare"])),
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", row1["kpltarea"])),
                                row1["kpltrmrk"].ToString().Trim(), row1["skhtnum"].ToString().Trim(), row1["spltnum"].ToString().Trim(), row1["cpltnum"].ToString().Trim(),
                                "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "DarkBlue", "Collapsed");
                            PlotList2.Add(lvItem);
                        }
                        foreach (DataRow row1 in RecSet.Tables[2].Rows)
                        {
                            KhatOwnerListViewItem lvItem = new KhatOwnerListViewItem(row1["rsnum"].ToString(), row1["unitcod"].ToString(), row1["khtnum"].ToString(),
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row1["ownrgrp"].ToString()),
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(row1["ownrnum"].ToString()), 0,
                                row1["ownname"].ToString().Trim(), row1["gender"].ToString().Trim(), row1["nidnum"].ToString(), row1["bregnum"].ToString().Trim(),
                                row1["fathernam"].ToString().Trim(), row1["mothernam"].ToString().Trim(), row1["spousenam"].ToString().Trim(),
                                row1["phone01"].ToString().Trim(), row1["address01"].ToString().Trim(),
                                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", row1["ownrarea"])),
                                "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "DarkBlue", "Collapsed");
                            OwnrList2.Add(lvItem);
                        }

                        txtKhatRmrk.Text = row["kremark"].ToString().Trim();
                        // DataTable.Compute returns DBNull when there are no rows, whose text is
                        // empty; the "0" prefix turns that into "0", and a sum such as 12.5
                        // becomes "012.5", which still parses as 12.5.
                        lblTotalPrimaryOwnerArea.Content = Double.Parse("0" + RecSet.Tables[2].Compute("Sum(ownrarea)", "").ToString()).ToString("#,##0.000");
                        lblTotPrimTPlArea.Content = Double.Parse("0" + RecSet.Tables[1].Compute("Sum(kpltarea)", "").ToString()).ToString("#,##0.0000");
                        dgvPrimaryOwner.ItemsSource = OwnrList2;
                        dgvPrimaryPlot.ItemsSource = PlotList2;
                        tabFullKhat.Visibility = Visibility.Visible;
                        tabControl1.SelectedIndex = 4;
                        return;
                    }
                    // The report path reads Tables[0] as detail rows and the first row of
                    // Tables[1] as the header; an empty Tables[1] makes khatlist1b[0] throw.
                    Param1 = uimLinf1.SetParamPrintKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, "STANDARD");
                    RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
                    if (RecSet == null) { return; }
                    List<RptKhatian1a> khatlist1a = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhatian1a>(RecSet.Tables[0]);
                    List<RptKhatian1b> khatlist1b = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhatian1b>(RecSet.Tables[1]);
                    List<ReportGeneralInfo> ReportInfo1 = WpfProcessClass.GetRptGenInfo(default(DateTime), "");
                    // The brackets are used only when a pkhtnum exists. Example: pkhtnum "১২" and
                    // khatnum "45" give a title ending "১২ (৪৫)"; without a pkhtnum the title ends
                    // with "৪৫".
                    string Pkhk = khatlist1b[0].pkhtnum.Trim().Length > 0 ? " (" : "";
                    string Pka = khatlist1b[0].pkhtnum.Trim().Length > 0 ? ")" : "";
                    ReportInfo1[0].RptParVal1 = "খতিয়ান নং - " + khatlist1b[0].pkhtnum.Trim() + Pkhk + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + Pka;
                    // The status line is chosen by the first stage phrase found in khtstatus, in
                    // the order tested; a status containing none of them leaves RptParVal2 as
                    // GetRptGenInfo returned it.
                    if (khatlist1b[0].khtstatus.Contains("বুঝারত স্তর") || khatlist1b[0].khtstatus.Contains("তসদিক স্তর")) ReportInfo1[0].RptParVal2 = khatlist1b[0].khtstatus + " -এর " + (khatlist1b[0].khtstatus.Contains("বুঝারত স্তর") ? "এন্ট্রি" : "যাচাই") + " চলমান";
                    else if (khatlist1b[0].khtstatus.Contains("খসড়া প্রকাশনা স্তর")) ReportInfo1[0].RptParVal2 = "খসড়া প্রকাশনা স্তর -এর কার্য্যক্রম চলমান";
                    else if (khatlist1b[0].khtstatus.Contains("খসড়া প্রকাশনা সম্পাদিত")) ReportInfo1[0].RptParVal2 = "খসড়া প্রকাশনা সম্পাদিত";
                    else if (khatlist1b[0].khtstatus.Contains("আপত্তি স্তর")) ReportInfo1[0].RptParVal2 = "আপত্তি স্তর -এর কার্য্যক্রম চলমান";
                    else if (khatlist1b[0].khtstatus.Contains("আপীল স্তর")) ReportInfo1[0].RptParVal2 = "আপীল স্তর -এর কার্য্যক্রম চলমান";
                    else if (khatlist1b[0].khtstatus.Contains("চূড়ান্ত প্রকাশনা স্তর")) ReportInfo1[0].RptParVal2 = "চূড়ান্ত প্রকাশনা স্তর -এর কার্য্যক্রম চলমান";
                    else if (khatlist1b[0].khtstatus.Contains("চূড়ান্ত প্রকাশনা সম্পাদিত")) ReportInfo1[0].RptParVal2 = "চূড়ান্ত প্রকাশনা সম্পাদিত";

                    // For the completed final stage, the company line shows both the final and the
                    // preliminary (ekhtnum) numbers, and the report variant with the "f" suffix is
                    // chosen below.
                    if (ReportInfo1[0].RptParVal2 == "চূড়ান্ত প্রকাশনা সম্পাদিত")
                    {
                        ReportInfo1[0].RptCompName = "বি:দ্র: চূড়ান্ত নং - " + khatlist1b[0].pkhtnum.Trim() + Pkhk + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + Pka;
                        ReportInfo1[0].RptCompName += ", প্রাথমিক নং - " + khatlist1b[0].ekhtnum;
                        // Cuts the title at the first "(", so only the pkhtnum part and the text
                        // before it remain.
                        if (ReportInfo1[0].RptParVal1.Contains("(")) ReportInfo1[0].RptParVal1 = ReportInfo1[0].RptParVal1.Substring(0, ReportInfo1[0].RptParVal1.IndexOf("("));
                    }
                    // Each signature value is a user name followed by a Bengali-digit timestamp;
                    // names shorter than 40 characters get a line break before the date, longer
                    // ones ", ".
                    if (RecSet.Tables[2].Rows.Count > 0) { ReportInfo1[0].RptParVal3 = RecSet.Tables[2].Rows[0]["usrname"].ToString().Trim(); ReportInfo1[0].RptParVal3 = ReportInfo1[0].RptParVal3 + (ReportInfo1[0].RptParVal3.Length < 40 ? "\n" : ", ") + "তাং- " + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(RecSet.Tables[2].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm")); }
                    if (RecSet.Tables[3].Rows.Count > 0) { ReportInfo1[0].RptParVal4 = RecSet.Tables[3].Rows[0]["usrname"].ToString().Trim(); ReportInfo1[0].RptParVal4 = ReportInfo1[0].RptParVal4 + (ReportInfo1[0].RptParVal4.Length < 40 ? "\n" : ", ") + "তাং- " + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(RecSet.Tables[3].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm")); }
                    // Tables[4] is the fallback signer: it fills a later signature slot only when
                    // the earlier signature tables are empty and the status is at the stage
                    // matching that slot.
                    if (RecSet.Tables[4].Rows.Count > 0 && RecSet.Tables[2].Rows.Count == 0 && RecSet.Tables[3].Rows.Count == 0 && khatlist1b[0].khtstatus.Contains("তসদিক স্তর")) { ReportInfo1[0].RptParVal4 = RecSet.Tables[4].Rows[0]["usrname"].ToString().Trim(); ReportInfo1[0].RptParVal4 = ReportInfo1[0].RptParVal4 + (ReportInfo1[0].RptParVal4.Length < 40 ? "\n" : ", ") + "তাং- " + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(RecSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm")); }
                    // When khtnum and ekhtnum differ, the entry-stage number is shown on its own
                    // line of the report.
                    if (khatlist1b[0].khtnum.Trim() != khatlist1b[0].ekhtnum.Trim())
                    {
                        ReportInfo1[0].RptParVal5 = "(বুঝারত খতিয়ান নং - " + khatlist1b[0].ekhtnum.Trim() + ")";
                    }
                    if (RecSet.Tables[5].Rows.Count > 0) { ReportInfo1[0].RptParVal6 = RecSet.Tables[5].Rows[0]["usrname"].ToString().Trim(); ReportInfo1[0].RptParVal6 = ReportInfo1[0].RptParVal6 + (ReportInfo1[0].RptParVal6.Length < 40 ? "\n" : ", ") + "তাং- " + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(RecSet.Tables[5].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm")); }
                    if (RecSet.Tables[4].Rows.Count > 0 && RecSet.Tables[2].Rows.Count == 0 && RecSet.Tables[3].Rows.Count == 0 && RecSet.Tables[5].Rows.Count == 0 && khatlist1b[0].khtstatus.Contains("আপত্তি স্তর")) { ReportInfo1[0].RptParVal6 = RecSet.Tables[4].Rows[0]["usrname"].ToString().Trim(); ReportInfo1[0].RptParVal6 = ReportInfo1[0].RptParVal6 + (ReportInfo1[0].RptParVal6.Length < 40 ? "\n" : ", ") + "তাং- " + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(RecSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm")); }
                    if (RecSet.Tables[6].Rows.Count > 0) { ReportInfo1[0].RptParVal7 = RecSet.Tables[6].Rows[0]["usrname"].ToString().Trim(); ReportInfo1[0].RptParVal7 = ReportInfo1[0].RptParVal7 + (ReportInfo1[0].RptParVal7.Length < 40 ? "\n" : ", ") + "তাং-" + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(RecSet.Tables[6].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm")); }
                    if (RecSet.Tables[4].Rows.Count > 0 && RecSet.Tables[2].Rows.Count == 0 && RecSet.Tables[3].Rows.Count == 0 && RecSet.Tables[5].Rows.Count == 0 && RecSet.Tables[6].Rows.Count == 0 && khatlist1b[0].khtstatus.Contains("আপীল স্তর")) { ReportInfo1[0].RptParVal7 = RecSet.Tables[4].Rows[0]["usrname"].ToString().Trim(); ReportInfo1[0].RptParVal7 = ReportInfo1[0].RptParVal7 + (ReportInfo1[0].RptParVal7.Length < 40 ? "\n" : ", ") + "তাং- " + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(RecSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm")); }

                    string rptname2 = "LandInfo.RptKhatian01" + (ReportInfo1[0].RptParVal2 == "চূড়ান্ত প্রকাশনা সম্পাদিত" ? "f" : "");
                    report = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport(rptname2, khatlist1a, khatlist1b, ReportInfo1);

                    head00 = ReportInfo1[0].RptParVal1;
                    break;

                case "DRAFTKHATIAN":
                    // The draft report reads owners, plots and the header from Tables[0] to
                    // Tables[2]; the header values come from the first row of Tables[2].
                    Param1 = uimLinf1.SetParamPrintKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, "DRAFT");
                    RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
                    if (RecSet == null) { return; }
                    List<RptKhatDraftOwner1> listdata1 = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhatDraftOwner1>(RecSet.Tables[0]);
                    List<RptKhatDraftPlot1> listdata2 = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhatDraftPlot1>(RecSet.Tables[1]);
                    List<RptKhatDraftMain1b> listdata3 = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhatDraftMain1b>(RecSet.Tables[2]);
                    // The three lists are passed together as one object list for the draft
                    // report's data sources.
                    List<object> rptdatalists = new List<object>
                    {
                        listdata1,
                        listdata2,
                        listdata3
                    };
                    List<ReportGeneralInfo> rpt1 = WpfProcessClass.GetRptGenInfo(default(DateTime), "");
                    string Pkhk1 = listdata3[0].pkhtnum.Trim().Length > 0 ? " (" : "";
                    string Pka1 = listdata3[0].pkhtnum.Trim().Length > 0 ? ")" : "";
                    rpt1[0].RptParVal1 = "খতিয়ান নং - " + listdata3[0].pkhtnum.Trim() + Pkhk1 + LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + Pka1;
                    if (listdata3[0].khtstatus.Contains("বুঝারত স্তর") || listdata3[0].khtstatus.Contains("তসদিক স্তর")) rpt1[0].RptParVal2 = listdata3[0].khtstatus + " -এর " + (listdata3[0].khtstatus.Contains("বুঝারত স্তর") ? "এন্ট্রি" : "যাচাই") + " চলমান";
                    else if (listdata3[0].khtstatus.Contains("খসড়া প্রকাশনা স্তর")) rpt1[0].RptParVal2 = "খসড়া প্রকাশনা";
                    report = LandSurveyRpt.LandInfo.LandInfoReportSetup.GetLocalReport("LandInfo.RptKhatDraft01", rptdatalists, null, rpt1);
                    head00 = rpt1[0].RptParVal1;
                    break;
            }
            // Null when the report name matched no case, so nothing is printed or shown.
            if (report == null) return;
            var option02 = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // Unlike the list and verification reports, direct print here sends the report only
            // once, with an empty option.
            if (option02 == "DP")
            {
                using (RdlcDirectPrint rprt1 = new RdlcDirectPrint())
                    rprt1.PrintReport(report, "A4", "");
            }
            else
            {
                var option01 = (option02 == "PDF" || option02 == "PDF2" || option02 == "WORD" || option02 == "EXCEL") ? option02 : (option02 == "NP") ? "Normal" : "PrintLayout";
                WpfProcessClass.ViewReportInWindow(report, head00, "Unknown_Normal_Dialog", option01, "", true, false);
            }
        }
        #endregion

        #region ------ SUPPORT FUNCTIONS ------
        /// <summary>
        /// Maps the three gender values to their spouse label prefix; any other value, including an
        /// empty one, gives an empty string.
        /// </summary>
        private string FindSpouseType(string Gender1)
        {
            string SpouseType = "";
            switch (Gender1)
            {
                case "পুরুষ": SpouseType = "স্ত্রী: "; break;
                case "মহিলা": SpouseType = "স্বামী: "; break;
                case "হিজড়া": SpouseType = "স্বামী/স্ত্রী: "; break;
            }
            return SpouseType;
        }
        /// <summary>
        /// Reloads the map sheets of the selected survey and mouza; the list is cleared first so a
        /// failed query leaves it empty rather than stale.
        /// </summary>
        private void RetriveMapInfoList()
        {
            try
            {
                MapSheetInfoList1.Clear();
                string rsnum1 = cmbRSNum.SelectedValue.ToString();
                string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
                ProcessAccessParams Param1 = uimLinf1.SetParamForMapInfoList(WpfProcessClass.AppComCode, rsnum1, unitcod1);
                DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
                if (RecSet == null) { return; }
                // The sheet rows come from the second table of the result.
                MapSheetInfoList1 = LandSurveyCal.AppCustomFunctions.DataTableToList<MapSheetInfoList>(RecSet.Tables[1]);
            }
            catch (Exception ex)
            {
                // Missing survey or mouza selections surface here as exceptions and are shown with
                // the "Khatian.Inf-5" code.
                Xceed.Wpf.Toolkit.MessageBox.Show("Khatian.Inf-5: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
            }
        }
        private void AutoSheetSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (autoMouzaSearch.SelectedValue == null) { return; }
            string tag1 = autoMouzaSearch.SelectedValue.ToString().Trim();
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetMapSheetInfoList(args.Pattern, tag1);
            ((AutoComplete)sender).ToolTip = null;
        }
        /// <summary>
        /// Returns at most 100 sheets of the mouza whose shetdesc contains the pattern after
        /// conversion to Bengali digits, kept in list order.
        /// </summary>
        private ObservableCollection<MapSheetInfoList> GetMapSheetInfoList(string Pattern, string tag1)
        {
            Pattern = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            ObservableCollection<MapSheetInfoList> data = new ObservableCollection<MapSheetInfoList>(MapSheetInfoList1
                        .Where((x, match) => x.unitcod == tag1 && x.shetdesc.Trim().Contains(Pattern.Trim())).Take(100).ToList());
            return data;
        }
        /// <summary>
        /// Rebuilds the sheet menu for the selected survey and mouza, sorted by shetnum as text.
        /// </summary>
        private void AutoSheetSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoSheetSearch.ContextMenu.Items.Clear();
            if (autoMouzaSearch.SelectedValue == null) { return; }
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            List<MapSheetInfoList> sheet1 = MapSheetInfoList1.FindAll(x => x.unitcod == unitcod1 && x.rsnum == rsnum1).OrderBy(y => y.shetnum).ToList();
            foreach (MapSheetInfoList sheet2 in sheet1)
            {
                // The menu item carries the mouza code in Uid and the survey in CommandParameter,
                // so the click handler can rebuild the sheet list without reading the other
                // pickers.
                MenuItem item1 = new MenuItem()
                {
                    Header = sheet2.shetdesc.Trim(),
                    Tag = sheet2.shetnum,
                    Uid = unitcod1,
                    CommandParameter = rsnum1
                };
                item1.Click += autoSheetSearch_ContextMenu_MouseClick;
                autoSheetSearch.ContextMenu.Items.Add(item1);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }
        /// <summary>
        /// A new survey invalidates every area choice: all pickers, the khatian number and the
        /// division label are reset before the survey's thanas are loaded.
        /// </summary>
        private void CmbRSNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            autoDistSearch.SelectedValue = null; autoThanaSearch.SelectedValue = null; autoMouzaSearch.SelectedValue = null;
            autoSheetSearch.SelectedValue = null;
            txtKhtNum.Text = "";
            lblDiviName.Content = ""; lblDiviName.Tag = "";
            // Requires cmbRSNum.SelectedValue to be non-null when this event fires.
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            ProcessAccessParams Param1 = uimLinf1.SetParamForSurveyThanaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1);
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            // On a failed query SurveyThanaAreaList keeps the thanas of the previous survey.
            if (RecSet == null) { return; }
            SurveyThanaAreaList = LandSurveyCal.AppCustomFunctions.DataTableToList<AreaListViewItem>(RecSet.Tables[0]);
        }
        /// <summary>
        /// Handles a sheet menu click: rebuilds the sheet list for the survey and mouza stored on
        /// the item, then selects the sheet from its Tag.
        /// </summary>
        private void autoSheetSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            string rsnum1 = ((MenuItem)sender).CommandParameter.ToString();
            string unitcod1 = ((MenuItem)sender).Uid.ToString();
            List<MapSheetInfoList> sheet1 = MapSheetInfoList1.FindAll(x => x.unitcod == unitcod1 && x.rsnum == rsnum1).ToList();
            autoSheetSearch.ItemsSource = sheet1;
            autoSheetSearch.SelectedValue = ((MenuItem)sender).Tag.ToString();
            autoSheetSearch.ToolTip = ((MenuItem)sender).Header.ToString().Trim();
        }
        /// <summary>
        /// Sheets and user rows load when the mouza picker loses focus, so the sheet picker stays
        /// empty until focus leaves the mouza.
        /// </summary>
        private void AutoMouzaSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            if (autoMouzaSearch.SelectedValue == null) { return; }
            RetriveMapInfoList();
            RetriveUserKhatianPermissionInfo();
        }
        /// <summary>
        /// Totals the owner areas of rows at the current status index, then re-sorts the owner
        /// list.
        /// </summary>
        private void LblTotalOwnerAreaTitle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            decimal TotAreaO = 0.00m;
            int StatusStep1 = cmbKhatStatus.SelectedIndex;
            List<KhatOwnerListViewItem> Owner1 = KhatOwnerList1.FindAll(x => x.ownver == StatusStep1).ToList();
            foreach (var row in Owner1)
            {
                // Areas are stored with Bengali digits and thousands separators, e.g. "১,২৩৪.৫০০"
                // → "1,234.500" → 1234.5; text that does not parse adds 0.
                bool TestC = decimal.TryParse(LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(row.ownrarea), out decimal OwnrArea);
                TotAreaO = TotAreaO + OwnrArea;
            }
            // Sorts by group, then by number, as integers, then by version descending, so a
            // current row comes before the baseline row with the same key; a non-numeric group or
            // number throws in int.Parse.
            KhatOwnerList1 = KhatOwnerList1.OrderBy(x => int.Parse(LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(x.ownrgrp))).ThenBy(y => int.Parse(LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(y.ownrnum))).ThenByDescending(z => z.ownver).ToList();
        }
        private void LblTotalPlotAreaTitle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            decimal TotAreaP1 = 0.00m;
            decimal TotAreaP2 = 0.00m;
            int StatusStep1 = cmbKhatStatus.SelectedIndex;

            List<KhatPlotListViewItem> plots = KhatPlotList1.FindAll(x => x.pltver == StatusStep1).ToList();
            foreach (var row in plots)
            {
                bool TestC1 = decimal.TryParse(LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(row.tpltarea), out decimal PltArea);
                bool TestC2 = decimal.TryParse(LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(row.kpltarea), out decimal PltArea2);
                TotAreaP1 = TotAreaP1 + PltArea;
                TotAreaP2 = TotAreaP2 + PltArea2;
            }
            // Sorts plots by serial number as an integer, then by version descending, so a plot's
            // current row precedes its baseline row.
            KhatPlotList1 = KhatPlotList1.OrderBy(x => int.Parse(LandSurveyCal.AppCustomFunctions.UnicodeNumBan2Eng(x.slnum))).ThenByDescending(z => z.pltver).ToList();
        }
        /// <summary>
        /// Reloads the khatian list with the current filters and rebinds the grid when rows are
        /// found.
        /// </summary>
        private void BtnFilterList_Click(object sender, RoutedEventArgs e)
        {
            dgvKhatList.ItemsSource = null;
            GetKhatianTransactionList();
            if (KhatianTransList1.Count > 0) dgvKhatList.ItemsSource = KhatianTransList1;
        }
        /// <summary>
        /// Loads the khatian list for the selected survey, mouza, optional sheet, land type and
        /// status, and sets the total land text and the serial range pickers.
        /// </summary>
        private void GetKhatianTransactionList()
        {
            // The range pickers are reset to 0..0 first, so they stay at zero whenever the method
            // returns early.
            iuSlFrom.Minimum = 0; iuSlFrom.Maximum = 0;
            iuSlTo.Minimum = 0; iuSlTo.Maximum = 0;
            iuSlFrom.Value = 0; iuSlTo.Value = 0;
            dgvKhatList.ItemsSource = null;
            KhatianTransList1.Clear();
            string rsnum1 = (cmbRSNum.SelectedValue ?? "").ToString();
            string unitcod1 = "";
            if (autoMouzaSearch.SelectedValue != null) unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string shetnum1 = "";
            if (autoSheetSearch.SelectedValue != null) shetnum1 = autoSheetSearch.SelectedValue.ToString();
            // Without a mouza nothing is queried and the list stays empty.
            if (unitcod1.Length == 0) { return; }
            string lantype1 = cmbLanType.SelectedItem == null ? "00" : ((ComboBoxItem)cmbLanType.SelectedItem).Tag.ToString();
            lantype1 = lantype1 == "00" ? "%" : lantype1;
            string khtstats1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();
            // A blank status entry becomes "%" so all statuses match.
            khtstats1 = khtstats1.Length == 0 ? "%" : khtstats1;
            ProcessAccessParams Param1 = uimLinf1.SetParamShowKhatianTransList(WpfProcessClass.AppComCode, rsnum1, unitcod1, shetnum1, lantype1, khtstats1);
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            if (RecSet == null) { return; }
            // An empty result returns with txtbTotalLand still showing the previous text.
            if (RecSet.Tables[0].Rows.Count == 0) { return; }
            KhatianTransList1 = LandSurveyCal.AppCustomFunctions.DataTableToList<RptKhatianList1>(RecSet.Tables[0]);
            decimal TotArea1 = KhatianTransList1.Sum(x => x.tkpltarea);
            // The split expects the sum's text to hold a decimal point followed by at least four
            // digits; decimal sums keep the scale of their operands, so with four-decimal areas
            // 12.3456 gives "12" for the first unit and "3456" for the second.
            string[] TotArea2 = TotArea1.ToString().Split('.');
            txtbTotalLand.Text = "এই মৌজায় এ পর্যন্ত এন্ট্রিকৃত সর্বমোট জমির পরিমাণ = " +
                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(TotArea2[0]) + " একর " +
                LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(TotArea2[1].Substring(0, 4)) + " শতাংশ";
            // The range pickers span 1 to the row count and start with the whole list selected.
            iuSlFrom.Minimum = 1; iuSlFrom.Maximum = KhatianTransList1.Count;
            iuSlTo.Minimum = 1; iuSlTo.Maximum = KhatianTransList1.Count;
            iuSlFrom.Value = 1; iuSlTo.Value = KhatianTransList1.Count;
        }
        private void DgvKhatList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Enter commits the edited cell and then its row, and is marked handled so the
                    // grid does not move to the next row; KeyUp then opens the selected khatian.
                    dgvKhatList.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvKhatList.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }
        /// <summary>
        /// Enter or Space opens the selected khatian as if it were double-clicked.
        /// </summary>
        private void DgvKhatList_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Space) DgvKhatList_MouseDoubleClick(sender, null);
        }
        /// <summary>
        /// Opens the selected list row as a "KHATIAN" through ViewPrintKhatian01, so the current
        /// output option decides between the on-screen tab and a report.
        /// </summary>
        private void DgvKhatList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvKhatList.ItemsSource == null) return;
            if (dgvKhatList.SelectedItem == null) return;
            RptKhatianList1 excRow = (RptKhatianList1)dgvKhatList.SelectedItem;
            string rsnum1 = excRow.rsnum.Trim();
            string unitcod1 = excRow.unitcod.Trim();
            string khatnum1 = excRow.khtnum.Trim();
            ViewPrintKhatian01(rsnum1, unitcod1, khatnum1, "KHATIAN");
        }
        private void FilterLandUseCode(string ludesc1)
        {
            ludesc1 = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(ludesc1);
        }
        /// <summary>
        /// Compares owners at the current status index against the version-0 baseline. It marks
        /// changed fields red, adds a strike-through row with the old values, and appends baseline
        /// owners that no longer exist.
        /// </summary>
        private void CompareOwnersStep1WithStep0()
        {
            List<KhatOwnerListViewItem> itemkx = new List<KhatOwnerListViewItem>();
            int StatusStep1 = cmbKhatStatus.SelectedIndex;
            // Rows at other versions are dropped, so the list holds only the current rows before
            // diff rows are added.
            KhatOwnerList1 = KhatOwnerList1.FindAll(x => x.ownver == StatusStep1);
            foreach (KhatOwnerListViewItem items in KhatOwnerList1)
            {
                string rsnum1 = items.rsnum.Trim();
                string unitCode1 = items.unitcod.Trim();
                string khatNum1 = items.khtnum.Trim();
                string ownerGrp1 = items.ownrgrp.Trim();
                string ownerNum1 = items.ownrnum.Trim();
                string ownname1f = items.ownname.Trim();
                string gender1f = items.gender.Trim();
                string nidnum1f = items.nidnum.Trim();
                string bregnum1f = items.bregnum.Trim();
                string fathernam1f = items.fathernam.Trim();
                string mothernam1f = items.mothernam.Trim();
                string spousenam1f = items.spousenam.Trim();
                string phone01_1f = items.phone01.Trim();
                string address01_1f = items.address01.Trim();
                string ownrarea1f = items.ownrarea.Trim();
                // ---------------------
                List<KhatOwnerListViewItem> ownitem1 = BkpKhatOwnerList1.FindAll(x => x.rsnum == rsnum1 && x.unitcod == unitCode1 && x.khtnum.Trim() == khatNum1.Trim() && x.ownrgrp.Trim() == ownerGrp1 && x.ownrnum.Trim() == ownerNum1 && x.ownver == 0);
                // The baseline row is matched on survey, mouza, khatian, owner group and owner
                // number. Each field of the diff row holds the old value only where it differs,
                // and empty where equal. Example: current ownname "A", baseline "B", other fields
                // equal → diff ownname "B" with ownname_sthru Visible, all other fields "".
                if (ownitem1.Count > 0)
                {
                    KhatOwnerListViewItem itemk = new KhatOwnerListViewItem()
                    {
                        rsnum = ownitem1[0].rsnum,
                        unitcod = ownitem1[0].unitcod,
                        khtnum = ownitem1[0].khtnum,
                        ownrgrp = ownitem1[0].ownrgrp,
                        ownrnum = ownitem1[0].ownrnum,
                        ownver = ownitem1[0].ownver,
                        ownname = ownname1f == ownitem1[0].ownname.Trim() ? "" : ownitem1[0].ownname.Trim(),
                        gender = gender1f == ownitem1[0].gender.Trim() ? "" : ownitem1[0].gender.Trim(),
                        nidnum = nidnum1f == ownitem1[0].nidnum.Trim() ? "" : ownitem1[0].nidnum.Trim(),
                        bregnum = bregnum1f == ownitem1[0].bregnum.Trim() ? "" : ownitem1[0].bregnum.Trim(),
                        fathernam = fathernam1f == ownitem1[0].fathernam.Trim() ? "" : ownitem1[0].fathernam.Trim(),
                        mothernam = mothernam1f == ownitem1[0].mothernam.Trim() ? "" : ownitem1[0].mothernam.Trim(),
                        spousenam = spousenam1f == ownitem1[0].spousenam.Trim() ? "" : ownitem1[0].spousenam.Trim(),
                        phone01 = phone01_1f == ownitem1[0].phone01.Trim() ? "" : ownitem1[0].phone01.Trim(),
                        address01 = address01_1f == ownitem1[0].address01.Trim() ? "" : ownitem1[0].address01.Trim(),
                        ownrarea = ownrarea1f == ownitem1[0].ownrarea.Trim() ? "" : ownitem1[0].ownrarea.Trim(),
                        ownname_color = "DarkBlue", gender_color = "DarkBlue", nidnum_color = "DarkBlue", bregnum_color = "DarkBlue", fathernam_color = "DarkBlue", mothernam_color = "DarkBlue",
                        ownrarea_color = "DarkBlue", spousenam_color = "DarkBlue", phone01_color = "DarkBlue", address01_color = "DarkBlue",
                        ownname_sthru = ownname1f != ownitem1[0].ownname.Trim() && ownitem1[0].ownname.Trim().Length > 0 ? "Visible" : "Collapsed",
                        gender_sthru = gender1f != ownitem1[0].gender.Trim() && ownitem1[0].gender.Trim().Length > 0 ? "Visible" : "Collapsed",
                        nidnum_sthru = nidnum1f != ownitem1[0].nidnum.Trim() && ownitem1[0].nidnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        bregnum_sthru = bregnum1f != ownitem1[0].bregnum.Trim() && ownitem1[0].bregnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        fathernam_sthru = fathernam1f != ownitem1[0].fathernam.Trim() && ownitem1[0].fathernam.Trim().Length > 0 ? "Visible" : "Collapsed",
                        mothernam_sthru = mothernam1f != ownitem1[0].mothernam.Trim() && ownitem1[0].mothernam.Trim().Length > 0 ? "Visible" : "Collapsed",
                        spousenam_sthru = spousenam1f != ownitem1[0].spousenam.Trim() && ownitem1[0].spousenam.Trim().Length > 0 ? "Visible" : "Collapsed",
                        phone01_sthru = phone01_1f != ownitem1[0].phone01.Trim() && ownitem1[0].phone01.Trim().Length > 0 ? "Visible" : "Collapsed",
                        address01_sthru = address01_1f != ownitem1[0].address01.Trim() && ownitem1[0].address01.Trim().Length > 0 ? "Visible" : "Collapsed",
                        ownrarea_sthru = ownrarea1f != ownitem1[0].ownrarea.Trim() && ownitem1[0].ownrarea.Trim().Length > 0 ? "Visible" : "Collapsed",
                    };
                    // A diff row is kept only when at least one field differs; its differing
                    // fields are also coloured red on the current row.
                    if ((itemk.ownname + itemk.gender + itemk.nidnum + itemk.bregnum + itemk.fathernam + itemk.mothernam +
                        itemk.spousenam + itemk.phone01 + itemk.address01 + itemk.ownrarea).Length > 0)
                    {
                        itemkx.Add(itemk);
                        items.ownname_color = ownname1f == ownitem1[0].ownname.Trim() ? items.ownname_color : "Red";
                        items.gender_color = gender1f == ownitem1[0].gender.Trim() ? items.gender_color : "Red";
                        items.nidnum_color = nidnum1f == ownitem1[0].nidnum.Trim() ? items.nidnum_color : "Red";
                        items.bregnum_color = bregnum1f == ownitem1[0].bregnum.Trim() ? items.bregnum_color : "Red";
                        items.fathernam_color = fathernam1f == ownitem1[0].fathernam.Trim() ? items.fathernam_color : "Red";
                        items.mothernam_color = mothernam1f == ownitem1[0].mothernam.Trim() ? items.mothernam_color : "Red";
                        items.spousenam_color = spousenam1f == ownitem1[0].spousenam.Trim() ? items.spousenam_color : "Red";
                        items.phone01_color = phone01_1f == ownitem1[0].phone01.Trim() ? items.phone01_color : "Red";
                        items.address01_color = address01_1f == ownitem1[0].address01.Trim() ? items.address01_color : "Red";
                        items.ownrarea_color = ownrarea1f == ownitem1[0].ownrarea.Trim() ? items.ownrarea_color : "Red";
                    }
                }
                else
                {
                    // A current owner with no baseline counterpart is new, so every field is
                    // marked red.
                    items.ownname_color = "Red";
                    items.gender_color = "Red";
                    items.nidnum_color = "Red";
                    items.bregnum_color = "Red";
                    items.fathernam_color = "Red";
                    items.mothernam_color = "Red";
                    items.spousenam_color = "Red";
                    items.phone01_color = "Red";
                    items.address01_color = "Red";
                    items.ownrarea_color = "Red";
                }
            }
            // Diff rows are appended after the loop, because adding to KhatOwnerList1 while the
            // foreach enumerates it would throw.
            foreach (KhatOwnerListViewItem item in itemkx)
            {
                KhatOwnerList1.Add(item);
            }
            // Baseline owners whose key matches no row in the list, current or diff, were removed;
            // they are added with every field struck through.
            foreach (KhatOwnerListViewItem itemk in BkpKhatOwnerList1)
            {
                List<KhatOwnerListViewItem> xitem = KhatOwnerList1.FindAll(x => x.rsnum == itemk.rsnum &&
                                                                                x.unitcod == itemk.unitcod && x.khtnum.Trim() == itemk.khtnum.Trim() &&
                                                                                x.ownrgrp.Trim() == itemk.ownrgrp.Trim() && x.ownrnum.Trim() == itemk.ownrnum.Trim());
                if (xitem.Count == 0)
                {
                    KhatOwnerListViewItem itemx = new KhatOwnerListViewItem()
                    {
                        rsnum = itemk.rsnum,
                        unitcod = itemk.unitcod,
                        khtnum = itemk.khtnum,
                        ownrgrp = itemk.ownrgrp,
                        ownrnum = itemk.ownrnum,
                        ownver = itemk.ownver,
                        ownname = itemk.ownname.Trim(),
                        gender = itemk.gender.Trim(),
                        nidnum = itemk.nidnum.Trim(),
                        bregnum = itemk.bregnum.Trim(),
                        fathernam = itemk.fathernam.Trim(),
                        mothernam = itemk.mothernam.Trim(),
                        spousenam = itemk.spousenam.Trim(),
                        phone01 = itemk.phone01,
                        address01 = itemk.address01.Trim(),
                        ownrarea = itemk.ownrarea.Trim(),
                        ownname_color = "DarkBlue", gender_color = "DarkBlue", nidnum_color = "DarkBlue", bregnum_color = "DarkBlue", fathernam_color = "DarkBlue", mothernam_color = "DarkBlue", ownrarea_color = "DarkBlue", spousenam_color = "DarkBlue", phone01_color = "DarkBlue", address01_color = "DarkBlue",
                        ownname_sthru = "Visible",
                        gender_sthru = "Visible",
                        nidnum_sthru = "Visible",
                        bregnum_sthru = "Visible",
                        fathernam_sthru = "Visible",
                        mothernam_sthru = "Visible",
                        spousenam_sthru = "Visible",
                        phone01_sthru = "Visible",
                        address01_sthru = "Visible",
                        ownrarea_sthru = "Visible",
                    };
                    KhatOwnerList1.Add(itemx);
                }
            }
        }
        /// <summary>
        /// Same comparison for plots, keyed by survey, mouza, khatian and serial number, over the
        /// plot fields shown in the grid.
        /// </summary>
        private void ComparePlotsStep1WithStep0()
        {
            List<KhatPlotListViewItem> itemkx = new List<KhatPlotListViewItem>();
            int StatusStep1 = cmbKhatStatus.SelectedIndex;
            // Keeps only plot rows at the current status index before any diff rows are added.
            KhatPlotList1 = KhatPlotList1.FindAll(x => x.pltver == StatusStep1);
            foreach (KhatPlotListViewItem items in KhatPlotList1)
            {
                string rsnum1 = items.rsnum.Trim();
                string unitCode1 = items.unitcod.Trim();
                string khatNum1 = items.khtnum.Trim();
                string slnum1 = items.slnum.Trim();
                string pltnum1 = items.pltnum.Trim();
                string lutype1 = items.lutype.Trim();
                string kriuse1 = items.kriuse.Trim();
                string nkriuse1 = items.nkriuse.Trim();
                string lucode1 = items.lucode.Trim();
                string luname1 = items.luname.Trim();
                string tpltarea1 = items.tpltarea.Trim();
                string khtshare1 = items.khtshare.Trim();
                string kpltarea1 = items.kpltarea.Trim();
                string skhtnum1 = items.skhtnum.Trim();
                string spltnum1 = items.spltnum.Trim();
                string cpltnum1 = items.cpltnum.Trim();
                string kpltrmrk1 = items.kpltrmrk.Trim();
                // ---------------------
                List<KhatPlotListViewItem> pltitem1 = BkpKhatPlotList1.FindAll(x => x.rsnum == rsnum1 && x.unitcod == unitCode1 && x.khtnum.Trim() == khatNum1.Trim() && x.slnum.Trim() == slnum1 && x.pltver == 0);
                // When a baseline plot exists, the diff row holds the old value of each changed
                // field and strike-through is set where that old value is non-empty.
                if (pltitem1.Count > 0)
                {
                    KhatPlotListViewItem itemk = new KhatPlotListViewItem()
                    {
                        rsnum = pltitem1[0].rsnum,
                        unitcod = pltitem1[0].unitcod,
                        khtnum = pltitem1[0].khtnum,
                        slnum = pltitem1[0].slnum,
                        pltver = pltitem1[0].pltver,
                        pltnum = pltnum1 == pltitem1[0].pltnum.Trim() ? "" : pltitem1[0].pltnum.Trim(),
                        kriuse = kriuse1 == pltitem1[0].kriuse.Trim() ? "" : pltitem1[0].kriuse.Trim(),
                        nkriuse = nkriuse1 == pltitem1[0].nkriuse.Trim() ? "" : pltitem1[0].nkriuse.Trim(),
                        lutype = lutype1 == pltitem1[0].lutype.Trim() ? "" : pltitem1[0].lutype.Trim(),
                        luname = luname1 == pltitem1[0].luname.Trim() ? "" : pltitem1[0].luname.Trim(),
                        tpltarea = tpltarea1 == pltitem1[0].tpltarea.Trim() ? "" : pltitem1[0].tpltarea.Trim(),
                        khtshare = khtshare1 == pltitem1[0].khtshare.Trim() ? "" : pltitem1[0].khtshare.Trim(),
                        kpltarea = kpltarea1 == pltitem1[0].kpltarea.Trim() ? "" : pltitem1[0].kpltarea.Trim(),
                        kpltrmrk = kpltrmrk1 == pltitem1[0].kpltrmrk.Trim() ? "" : pltitem1[0].kpltrmrk.Trim(),
                        skhtnum = skhtnum1 == pltitem1[0].skhtnum.Trim() ? "" : pltitem1[0].skhtnum.Trim(),
                        spltnum = spltnum1 == pltitem1[0].spltnum.Trim() ? "" : pltitem1[0].spltnum.Trim(),
                        cpltnum = cpltnum1 == pltitem1[0].cpltnum.Trim() ? "" : pltitem1[0].cpltnum.Trim(),
                        pltnum_color = "DarkBlue", kriuse_color = "DarkBlue", nkriuse_color = "DarkBlue", lutype_color = "DarkBlue", luname_color = "DarkBlue", tpltarea_color = "DarkBlue",
                        khtshare_color = "DarkBlue", kpltarea_color = "DarkBlue", kpltrmrk_color = "DarkBlue", skhtnum_color = "DarkBlue", spltnum_color = "DarkBlue", cpltnum_color = "DarkBlue",
                        pltnum_sthru = pltnum1 != pltitem1[0].pltnum.Trim() && pltitem1[0].pltnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        kriuse_sthru = kriuse1 != pltitem1[0].kriuse.Trim() && pltitem1[0].kriuse.Trim().Length > 0 ? "Visible" : "Collapsed",
                        nkriuse_sthru = nkriuse1 != pltitem1[0].nkriuse.Trim() && pltitem1[0].nkriuse.Trim().Length > 0 ? "Visible" : "Collapsed",
                        lutype_sthru = lutype1 != pltitem1[0].lutype.Trim() && pltitem1[0].lutype.Trim().Length > 0 ? "Visible" : "Collapsed",
                        luname_sthru = luname1 != pltitem1[0].luname.Trim() && pltitem1[0].luname.Trim().Length > 0 ? "Visible" : "Collapsed",
                        tpltarea_sthru = tpltarea1 != pltitem1[0].tpltarea.Trim() && pltitem1[0].tpltarea.Trim().Length > 0 ? "Visible" : "Collapsed",
                        khtshare_sthru = khtshare1 != pltitem1[0].khtshare.Trim() && pltitem1[0].khtshare.Trim().Length > 0 ? "Visible" : "Collapsed",
                        kpltarea_sthru = kpltarea1 != pltitem1[0].kpltarea.Trim() && pltitem1[0].kpltarea.Trim().Length > 0 ? "Visible" : "Collapsed",
                        kpltrmrk_sthru = kpltrmrk1 != pltitem1[0].kpltrmrk.Trim() && pltitem1[0].kpltrmrk.Trim().Length > 0 ? "Visible" : "Collapsed",
                        skhtnum_sthru = skhtnum1 != pltitem1[0].skhtnum.Trim() && pltitem1[0].skhtnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        spltnum_sthru = spltnum1 != pltitem1[0].spltnum.Trim() && pltitem1[0].spltnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        cpltnum_sthru = cpltnum1 != pltitem1[0].cpltnum.Trim() && pltitem1[0].cpltnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                    };
                    // The diff row is kept only when some field changed, and the changed fields of
                    // the current row turn red.
                    if ((itemk.pltnum + itemk.kriuse + itemk.nkriuse + itemk.lutype + itemk.luname + itemk.tpltarea + itemk.khtshare + itemk.kpltarea + itemk.kpltrmrk + itemk.skhtnum + itemk.spltnum + itemk.cpltnum).Length > 0)
                    {
                        itemkx.Add(itemk);
                        items.pltnum_color = pltnum1 == pltitem1[0].pltnum.Trim() ? items.pltnum_color : "Red";
                        items.kriuse_color = kriuse1 == pltitem1[0].kriuse.Trim() ? items.kriuse_color : "Red";
                        items.nkriuse_color = nkriuse1 == pltitem1[0].nkriuse.Trim() ? items.nkriuse_color : "Red";
                        items.lutype_color = lutype1 == pltitem1[0].lutype.Trim() ? items.lutype_color : "Red";
                        items.luname_color = luname1 == pltitem1[0].luname.Trim() ? items.luname_color : "Red";
                        items.tpltarea_color = tpltarea1 == pltitem1[0].tpltarea.Trim() ? items.tpltarea_color : "Red";
                        items.khtshare_color = khtshare1 == pltitem1[0].khtshare.Trim() ? items.khtshare_color : "Red";
                        items.kpltarea_color = kpltarea1 == pltitem1[0].kpltarea.Trim() ? items.kpltarea_color : "Red";
                        items.kpltrmrk_color = kpltrmrk1 == pltitem1[0].kpltrmrk.Trim() ? items.kpltrmrk_color : "Red";
                        items.skhtnum_color = skhtnum1 == pltitem1[0].skhtnum.Trim() ? items.skhtnum_color : "Red";
                        items.spltnum_color = spltnum1 == pltitem1[0].spltnum.Trim() ? items.spltnum_color : "Red";
                        items.cpltnum_color = cpltnum1 == pltitem1[0].cpltnum.Trim() ? items.cpltnum_color : "Red";
                    }
                }
                else
                {
                    // A plot with no baseline counterpart is new and is marked red in full.
                    items.pltnum_color = "Red";
                    items.kriuse_color = "Red";
                    items.nkriuse_color = "Red";
                    items.lutype_color = "Red";
                    items.luname_color = "Red";
                    items.tpltarea_color = "Red";
                    items.khtshare_color = "Red";
                    items.kpltarea_color = "Red";
                    items.kpltrmrk_color = "Red";
                    items.skhtnum_color = "Red";
                    items.spltnum_color = "Red";
                    items.cpltnum_color = "Red";
                }
            }
            foreach (KhatPlotListViewItem item in itemkx)
            {
                KhatPlotList1.Add(item);
            }
            // Baseline plots whose serial number no longer appears are appended with every field
            // struck through.
            foreach (KhatPlotListViewItem itemk in BkpKhatPlotList1)
            {
                List<KhatPlotListViewItem> xitem = KhatPlotList1.FindAll(x => x.rsnum == itemk.rsnum &&
                                                                                x.unitcod == itemk.unitcod && x.khtnum.Trim() == itemk.khtnum.Trim() &&
                                                                                x.slnum.Trim() == itemk.slnum.Trim());
                if (xitem.Count == 0)
                {
                    KhatPlotListViewItem itemx = new KhatPlotListViewItem()
                    {
                        rsnum = itemk.rsnum,
                        unitcod = itemk.unitcod,
                        khtnum = itemk.khtnum,
                        slnum = itemk.slnum,
                        pltver = itemk.pltver,
                        pltnum = itemk.pltnum.Trim(),
                        kriuse = itemk.kriuse.Trim(),
                        nkriuse = itemk.nkriuse.Trim(),
                        lutype = itemk.lutype.Trim(),
                        luname = itemk.luname.Trim(),
                        tpltarea = itemk.tpltarea.Trim(),
                        khtshare = itemk.khtshare.Trim(),
                        kpltarea = itemk.kpltarea.Trim(),
                        kpltrmrk = itemk.kpltrmrk.Trim(),
                        skhtnum = itemk.skhtnum.Trim(),
                        spltnum = itemk.spltnum.Trim(),
                        cpltnum = itemk.cpltnum.Trim(),
                        pltnum_color = "DarkBlue", kriuse_color = "DarkBlue", nkriuse_color = "DarkBlue", lutype_color = "DarkBlue", luname_color = "DarkBlue", tpltarea_color = "DarkBlue",
                        khtshare_color = "DarkBlue", kpltarea_color = "DarkBlue", kpltrmrk_color = "DarkBlue", skhtnum_color = "DarkBlue", spltnum_color = "DarkBlue", cpltnum_color = "DarkBlue",
                        pltnum_sthru = "Visible",
                        kriuse_sthru = "Visible",
                        nkriuse_sthru = "Visible",
                        lutype_sthru = "Visible",
                        luname_sthru = "Visible",
                        tpltarea_sthru = "Visible",
                        khtshare_sthru = "Visible",
                        kpltarea_sthru = "Visible",
                        kpltrmrk_sthru = "Visible",
                        skhtnum_sthru = "Visible",
                        spltnum_sthru = "Visible",
                        cpltnum_sthru = "Visible",
                    };
                    KhatPlotList1.Add(itemx);
                }
            }
        }
        /// <summary>
        /// Replaces UserKhatList1 with the rows for the selected survey, mouza, status text and
        /// signed-in user; on a failed query the list stays empty because it was cleared first.
        /// </summary>
        private void RetriveUserKhatianPermissionInfo()
        {
            // Gather User Khatian Priviledges from System
            UserKhatList1.Clear();
            // Requires a survey and a mouza to be selected; AutoMouzaSearch_LostFocus calls this
            // only after checking the mouza.
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string khtstatus1 = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Content.ToString().Trim();
            List<AreaListViewItem> mouz1 = MouzaAreaList.FindAll(x => x.unitcod == unitcod1).ToList();
            ProcessAccessParams Param1 = uimLinf1.SetParamShowUserKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khtstatus1, usrid1);
            DataSet RecSet = WpfProcessClass.GetLmsDataSet(Param1, "CLASS");
            if (RecSet == null) { return; }
            UserKhatList1 = LandSurveyCal.AppCustomFunctions.DataTableToList<UserKhatListViewItem>(RecSet.Tables[0]);
        }
        #endregion

        #region ------ OTHER CONTROL EVENTS HANDLING ------
        private void TxtKhtNum_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Moves the grid selection to the first, previous, next or last row and scrolls it into
        /// view.
        /// </summary>
        private void btnKhatListNav_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgvKhatList.Items.Count == 0) return;
                // With no selection the first row is selected, so Prev and Next then count from
                // it.
                if (dgvKhatList.SelectedIndex < 0) dgvKhatList.SelectedIndex = 0;
                string name1 = ((Button)sender).Name.ToString().Trim();
                int ind = dgvKhatList.SelectedIndex;
                RptKhatianList1 row = (RptKhatianList1)dgvKhatList.SelectedItem;
                switch (name1)
                {
                    case "btnKhatListTop": ind = 0; break;
                    // Prev and Next are clamped to the first and last row; a button name not
                    // listed keeps the current index.
                    case "btnKhatListPrev": ind = dgvKhatList.SelectedIndex - 1; if (ind < 0) ind = 0; break;
                    case "btnKhatListNext": ind = dgvKhatList.SelectedIndex + 1; if (ind >= dgvKhatList.Items.Count) ind = dgvKhatList.Items.Count - 1; break;
                    case "btnKhatListBottom": ind = dgvKhatList.Items.Count - 1; break;
                }
                dgvKhatList.SelectedIndex = ind;
                RptKhatianList1 row2 = (RptKhatianList1)dgvKhatList.Items[ind];
                dgvKhatList.ScrollIntoView(row2);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Khatian.Inf-18: " + ex.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Sets mark1 on every khatian row to the check box state; ItemsSource is detached while
        /// the rows change and reattached afterwards so the grid shows the new marks.
        /// </summary>
        private void ChkAlldgvKhatList_Click(object sender, RoutedEventArgs e)
        {
            dgvKhatList.ItemsSource = null;
            // Both an unchecked and an indeterminate (null) state give 0.
            int mark1 = ((CheckBox)sender).IsChecked == true ? 1 : 0;
            int slnum1 = 1;
            foreach (RptKhatianList1 row in KhatianTransList1)
            {
                row.mark1 = mark1;
                slnum1++;
            }
            dgvKhatList.ItemsSource = KhatianTransList1;
            dgvKhatList.Items.Refresh();
        }
        /// <summary>
        /// Clears the list and the grid, then reloads them through BtnFilterList_Click.
        /// </summary>
        private void BtnKhatLink_Click(object sender, RoutedEventArgs e)
        {
            List<RptKhatianList1> rpt01list1 = KhatianTransList1.FindAll(x => x.mark1 > 0).ToList();
            dgvKhatList.ItemsSource = null;
            KhatianTransList1.Clear();
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = "";
            if (autoMouzaSearch.SelectedValue != null) unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            // With no mouza it returns after the clear, leaving the grid empty.
            if (unitcod1.Length == 0) { return; }
            string type1 = ((Button)sender).Name == "btnRemoveKhatLink" ? "REMOVELINK" : "ADDLINK";
            BtnFilterList_Click(null, null);
        }
        private void cmbRptName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbRptName.Foreground = ((ComboBoxItem)cmbRptName.SelectedItem).Foreground;
            // SelectionChanged can fire while InitializeComponent is still running, before
            // cmbRptOption exists, so it returns once the colour is set.
            if (cmbRptOption == null) return;
            string rptname1 = ((ComboBoxItem)cmbRptName.SelectedItem).Tag.ToString();
            // The report option combo appears only for the audit report; Hidden keeps its layout
            // space so the controls around it do not move.
            cmbRptOption.Visibility = rptname1 == "KHATAUDIT01" ? Visibility.Visible : Visibility.Hidden;
        }
        #endregion
    }
}
