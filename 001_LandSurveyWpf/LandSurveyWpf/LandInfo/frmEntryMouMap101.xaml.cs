/*
 * Provides the WPF screen for browsing and maintaining mouza map sheets. The user picks a survey,
 * then a district, thana and mouza through chained auto-complete boxes; the control then loads the
 * sheet index and, for a chosen sheet, its plot table, map point data and attached files, all
 * through WpfProcessClass.GetLmsDataSet. Plot and point data can be imported from Excel or
 * comma-separated text, edited, saved and exported to Excel, and map images or PDFs are copied to
 * a local folder or uploaded over SFTP and listed in a file table that is sent back as a whole.
 * The area selections, the selected sheet and the in-memory lists are shared state that most
 * handlers read. So a survey must be chosen before area lookups, a mouza before the sheet index,
 * and a sheet before plot, map or file work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Renci.SshNet;

namespace LandSurveyWpf.LandInfo
{
    using AppCustomClasses = LandSurveyCal.AppCustomClasses;
    using AppReportClasses = LandSurveyCal.AppReportClasses;

    using uimLisGeneral = LandSurveyUil.uimLisGeneral;
    using uimLisLandInfo = LandSurveyUil.uimLisLandInfo;
    using AppCustomFunctions = LandSurveyCal.AppCustomFunctions;

    /// <summary>
    /// Interaction logic for frmEntryMouMap101.xaml
    /// </summary>
    public partial class frmEntryMouMap101 : UserControl
    {
        /// <summary>
        /// FrmInitialized makes the setup in UserControl_Loaded run once, because WPF raises Loaded
        /// again whenever the control is re-attached to a visual tree. ZilaThanaMouzaName1 holds
        /// the survey, division, district, thana and mouza text built in BtnNewNext_Click and
        /// starts every later user-log message.
        /// </summary>
        bool FrmInitialized = false; string ZilaThanaMouzaName1 = "";

        /// <summary>
        /// Surveys shown in cmbRSNum, filled by GetSurveyInformation and sorted by rsnum
        /// descending.
        /// </summary>
        private List<AppReportClasses.RptSurveyInfo01> SurveyList1 = new List<AppReportClasses.RptSurveyInfo01>();
        /// <summary>
        /// Thanas of the selected survey, reloaded by CmbRSNum_SelectionChanged. A district is
        /// offered only when some entry's unitcod1 equals its code, and a thana only when an entry
        /// has the same unitcod.
        /// </summary>
        private List<uimLisGeneral.AreaListViewItem> SurveyThanaAreaList = new List<uimLisGeneral.AreaListViewItem>();
        /// <summary>
        /// Mouzas of the selected survey and thana, fetched again each time the mouza box gets
        /// focus. GetAreaNameList and the mouza context menu search only this list.
        /// </summary>
        private List<uimLisGeneral.AreaListViewItem> MouzaAreaList = new List<uimLisGeneral.AreaListViewItem>();
        /// <summary>
        /// Plot rows of the current sheet, sorted by the zero-padded pltnum2 when loaded from the
        /// server or Excel. Plots added by hand are appended at the end. The plot grid is bound to
        /// this list, and DgvPlotData_MouseDoubleClick indexes it by the grid's SelectedIndex.
        /// </summary>
        private List<uimLisLandInfo.PlotDataListViewItem> PlotDataList = new List<uimLisLandInfo.PlotDataListViewItem>();
        /// <summary>
        /// Attached files of the current sheet, one entry per mapfilenum.
        /// SaveMapFilesInfoIntoDatabase sends this whole list, so what it holds at save time is
        /// what the request carries.
        /// </summary>
        private List<uimLisLandInfo.MapFileListViewItem> MapFileList = new List<uimLisLandInfo.MapFileListViewItem>();
        /// <summary>
        /// Point rows (id, X, Y, Z, code) of the current sheet, from the server or a text file. The
        /// map export and SaveMapDataIntoDatabase refuse to run while it is empty.
        /// </summary>
        private List<uimLisLandInfo.MapDataListViewItem> MapDataList = new List<uimLisLandInfo.MapDataListViewItem>();
        /// <summary>
        /// Sheet index of the open survey and mouza, filled by RetriveMapInfoList from the second
        /// result table. It feeds the index list, the sheet auto-complete and the duplicate check
        /// for new sheets.
        /// </summary>
        List<uimLisLandInfo.MapSheetInfoList> MapSheetInfoList1 = new List<uimLisLandInfo.MapSheetInfoList>();
        /// <summary>
        /// uimLinf1 builds the parameter sets for every data request made by this control.
        /// </summary>
        uimLisGeneral uimGen1 = new uimLisGeneral(); uimLisLandInfo uimLinf1 = new uimLisLandInfo();

        /// <summary>
        /// Identity of the first signed-in user, read once when the control is constructed and
        /// passed with every update request. The sign-in list must already hold an entry at that
        /// point, otherwise indexing [0] fails and the control cannot be created.
        /// </summary>
        readonly string usrid1 = WpfProcessClass.SignedInUserList[0].rescode;
        readonly string usrses1 = WpfProcessClass.SignedInUserList[0].sessionID;
        readonly string termid1 = WpfProcessClass.SignedInUserList[0].terminalID;
        readonly DateTime rowtime1 = DateTime.Now;

        /// <summary>
        /// Local folders for map files and Excel exports. Each path ends in a file-name prefix
        /// ("Map_" or "Doc_"), so a name appended to it becomes a file named with that prefix.
        /// </summary>
        readonly string mappath1 = WpfProcessClass.AppLocalDocsPath + @"RalnelinMaps\Map_";
        readonly string docpath1 = WpfProcessClass.AppLocalDocsPath + @"RalnelinDocs\Doc_";
        /// <summary>
        /// mappath2 is overwritten with the SFTP working directory plus FolderDir on every SFTP
        /// connect in this control. After the first connect it is a remote path ending in the Map_
        /// prefix.
        /// </summary>
        string mappath2 = WpfProcessClass.AppDocsUrlList[0].localip_ftp + "LMSMAPS/Map_";
        readonly string docpath2 = WpfProcessClass.AppDocsUrlList[0].localip_ftp + "LMSDOCS/Doc_";

        readonly string ftpuser = WpfProcessClass.AppDocsUrlList[0].usernam;
        readonly string ftppass = WpfProcessClass.AppDocsUrlList[0].passwrd;

        #region sFTP Connection Parameter - 
        string sftpStr1 = "";
        /// <summary>
        /// SFTP settings come from the first AppDocsUrlList entry. The non-empty port "22" selects
        /// the SftpClient constructor that takes a port. FolderDir, ending in the Map_ prefix, is
        /// joined to the remote working directory to form file paths, and FolderDir1 is the bare
        /// folder used as the upload directory.
        /// </summary>
        string host = WpfProcessClass.AppDocsUrlList[0].realip;
        string username = WpfProcessClass.AppDocsUrlList[0].usernam;
        string password = WpfProcessClass.AppDocsUrlList[0].passwrd;
        string port = "22";
        readonly string FolderDir = @"/" + WpfProcessClass.AppDocsUrlList[0].ftpdir + @"/LMSMAPS/Map_";
        readonly string FolderDir1 = @"/" + WpfProcessClass.AppDocsUrlList[0].ftpdir + @"/LMSMAPS";
        readonly string rootdirectory = "";
        readonly string SftpMapDir = "";
        #endregion

        /// <summary>
        /// Path of the last file fetched by DownloadFileFTP in the system temp folder, or a marker
        /// name when the download failed. DgvMapFileInfo_MouseDoubleClick tests it with File.Exists
        /// right after the call.
        /// </summary>
        string tempFilePath = string.Empty;

        public frmEntryMouMap101()
        {
            InitializeComponent();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            // Only the design-mode check happens here; all real setup waits for
            // UserControl_Loaded.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            // The three detail panels start hidden and disabled. BtnNewNext_Click and
            // BtnMapInfo_Click show them once a mouza is opened.
            if (FrmInitialized == false)
            {
                FrmInitialized = true;
                PanelVisible(stkpIndex, false);
                PanelVisible(stkpMapData, false);
                PanelVisible(stkpMapInfo, false);
                Objects_On_Init();
            }
        }

        /// <summary>
        /// Loads the surveys, shows the area search panel and ticks the SFTP option. File reads and
        /// writes therefore go to the server unless the user unticks it.
        /// </summary>
        private void Objects_On_Init()
        {
            GetSurveyInformation();
            stkpFindMuza.Visibility = Visibility.Visible;
            chkFtpPathselect.IsChecked = true;
        }

        /// <summary>
        /// Visibility and IsEnabled are set together, so a hidden panel stops taking input as well.
        /// Collapsed, not Hidden, is used so the panel frees its layout space.
        /// </summary>
        private void PanelVisible(StackPanel _stkp1, bool _isVisible)
        {
            if (_isVisible) _stkp1.Visibility = Visibility.Visible; else _stkp1.Visibility = Visibility.Collapsed;
            if (_isVisible == true) _stkp1.IsEnabled = true; else _stkp1.IsEnabled = false;
        }

        /// <summary>
        /// Requests every survey record, with "%" passed as the survey filter, and binds them to
        /// cmbRSNum. A null DataSet leaves the earlier list untouched.
        /// </summary>
        private void GetSurveyInformation()
        {
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForSurveyPrimaryInfo(WpfProcessClass.AppComCode, "%");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            SurveyList1.Clear();
            // Serials are assigned in Bengali digits with a trailing dot, in the order rows arrive
            // and before the list is re-sorted. After the sort the shown serials therefore follow
            // server order, not display order.
            int i = 1;
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                SurveyList1.Add(new AppReportClasses.RptSurveyInfo01()
                {
                    slnum = AppCustomFunctions.UnicodeNumEng2Ban(i.ToString()) + ".",
                    rsnum = dr1["rsnum"].ToString(),
                    rsnumb = AppCustomFunctions.UnicodeNumEng2Ban(dr1["rsnum"].ToString()),
                    rsname = dr1["rsname"].ToString(),
                    rsdesc = dr1["rsdesc"].ToString(),
                    rsstatus = dr1["rsstatus"].ToString()
                });
                i++;
            }
            // The sort is on the rsnum string, so it is lexical: in descending order "9" comes
            // before "10".
            SurveyList1 = SurveyList1.OrderByDescending(x => x.rsnum).ToList();
            cmbRSNum.ItemsSource = SurveyList1;
        }

        /// <summary>
        /// Handles a click on a district, thana or mouza menu item. The item's Uid names the box,
        /// its Tag holds the area code and its Header the display text. The box gets the full list
        /// for that level as ItemsSource before its SelectedValue is set.
        /// </summary>
        private void autoSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            MenuItem mnu1 = (MenuItem)sender;
            string areaType1 = mnu1.Uid.ToString();
            UserControls.AutoComplete auto1 = (areaType1 == "District" ? autoDistSearch : (areaType1 == "Thana" ? autoThanaSearch : autoMouzaSearch));
            auto1.ItemsSource = (areaType1 == "District" ? WpfProcessClass.DistrictAreaList
                : (areaType1 == "Thana" ? WpfProcessClass.ThanaAreaList : MouzaAreaList));
            auto1.SelectedValue = mnu1.Tag.ToString().Trim();
            auto1.ToolTip = mnu1.Header.ToString().Trim();
        }

        /// <summary>
        /// Tag "00" has length 2, which sends GetAreaNameList to its district branch. An empty
        /// pattern cancels binding instead of listing anything.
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

        private void AutoThanaSearch_PatternChanged(object sender, UserControls.AutoComplete.AutoCompleteArgs args)
        {
            // Needs a chosen district. Its first four code characters become the thana filter, so
            // a district code beginning 3026 gives tag "3026" and length 4.
            if (autoDistSearch.SelectedValue == null) return;
            string tag1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, tag1);
            autoThanaSearch.ToolTip = null;
        }

        private void AutoMouzaSearch_PatternChanged(object sender, UserControls.AutoComplete.AutoCompleteArgs args)
        {
            // Needs a chosen thana. Its first six code characters form the mouza filter, which has
            // length 6.
            if (autoThanaSearch.SelectedValue == null) return;
            string tag1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, tag1);
            autoMouzaSearch.ToolTip = null;
        }

        /// <summary>
        /// Chooses the area level by tag length: 2 gives districts, 4 gives thanas whose code
        /// starts with the tag, 6 gives mouzas from MouzaAreaList whose code starts with the tag.
        /// Any other length returns an empty collection. The pattern is first turned into Bengali
        /// digits, so a typed "12" can match the Bengali digits in unitdesc1.
        /// </summary>
        private ObservableCollection<uimLisGeneral.AreaListViewItem> GetAreaNameList(string Pattern, string tag1)
        {
            Pattern = AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            ObservableCollection<uimLisGeneral.AreaListViewItem> areaList1 = new ObservableCollection<uimLisGeneral.AreaListViewItem>();
            switch (tag1.Length)
            {
                case 2:
                    // Take(100) runs before OrderBy, so at most 100 matches are taken in source
                    // order and only those are sorted by unitnam. Districts are then kept only
                    // when a survey thana's unitcod1 equals the district code.
                    areaList1 = new ObservableCollection<uimLisGeneral.AreaListViewItem>(WpfProcessClass.DistrictAreaList
                        .Where(x => x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100).OrderBy(y => y.unitnam));
                    areaList1 = new ObservableCollection<uimLisGeneral.AreaListViewItem>(areaList1.Where(x => SurveyThanaAreaList.Any(y => y.unitcod1 == x.unitcod)));
                    break;
                case 4:
                    areaList1 = new ObservableCollection<uimLisGeneral.AreaListViewItem>(WpfProcessClass.ThanaAreaList
                        .Where(x => x.unitcod.Substring(0, 4) == tag1.Substring(0, 4) && x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100).OrderBy(y => y.unitnam));
                    // Thanas are kept only when SurveyThanaAreaList holds the same unitcod, which
                    // limits the choices to the selected survey.
                    areaList1 = new ObservableCollection<uimLisGeneral.AreaListViewItem>(areaList1.Where(x => SurveyThanaAreaList.Any(y => y.unitcod == x.unitcod)));
                    break;
                case 6:
                    // Mouzas get no survey filter here, because MouzaAreaList is already loaded
                    // for the survey and thana.
                    areaList1 = new ObservableCollection<uimLisGeneral.AreaListViewItem>(MouzaAreaList
                        .Where(x => x.unitcod.Substring(0, 6) == tag1.Substring(0, 6) && x.unitdesc1.Trim().Contains(Pattern.Trim())).Take(100).OrderBy(y => y.unitnam));
                    break;
            }
            return areaList1;
        }

        /// <summary>
        /// Opens the box's context menu above it when it has items. The GotFocus handlers call this
        /// with a null event after rebuilding the menu, so the list pops up on focus.
        /// </summary>
        private void AutoAreaSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            UserControls.AutoComplete auto1 = (UserControls.AutoComplete)sender;
            if (auto1.ContextMenu.Items.Count > 0)
            {
                auto1.ContextMenu.PlacementTarget = auto1;
                auto1.ContextMenu.Placement = PlacementMode.Top;
                auto1.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Picking a district clears the thana, mouza and sheet and looks up its division. Picking
        /// a thana runs ValidateAreaSelection("THANA"). Picking a mouza does nothing here.
        /// </summary>
        private void AutoAreaSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string autoName1 = ((UserControls.AutoComplete)sender).Name.ToString();
            string areaType1 = (autoName1 == "autoDistSearch" ? "DISTRICT" : (autoName1 == "autoThanaSearch" ? "THANA" : "MOUZA"));
            if (autoName1 == "autoDistSearch")
            {
                if (autoDistSearch.SelectedValue == null) return;
                autoThanaSearch.SelectedValue = null;
                autoMouzaSearch.SelectedValue = null;
                autoSheetSearch.SelectedValue = null;
                // The division code is the district's first two characters padded with seven
                // zeros, so a district starting "30" gives "300000000". When no division matches,
                // the label keeps its earlier text and tag.
                string tag1v = autoDistSearch.SelectedValue.ToString().Substring(0, 2) + "0000000";
                List<uimLisGeneral.AreaListViewItem> divList1 = WpfProcessClass.DivisionAreaList.FindAll(x => x.unitcod == tag1v);
                if (divList1.Count > 0)
                {
                    lblDiviName.Content = divList1[0].unitdesc1;
                    lblDiviName.Tag = divList1[0].unitcod;
                }
            }
            else if (autoName1 != "autoMouzaSearch")
            {
                ValidateAreaSelection(areaType1);
            }
        }

        /// <summary>
        /// Keeps the chain consistent: a thana must start with the district's four-character code,
        /// and a mouza with the thana's six-character code. Empty boxes become the filler codes
        /// "BBBB", "CCCCCC" and "XXXXXXXXXX", which differ from each other's prefixes and are long
        /// enough for the Substring calls. "ALL" only reports whether all three boxes have values;
        /// the other modes always return true.
        /// </summary>
        private bool ValidateAreaSelection(string area1 = "ALL")
        {
            string distCode1 = (autoDistSearch.SelectedValue == null ? "BBBB" : autoDistSearch.SelectedValue.ToString().Substring(0, 4));
            string thanaCode1 = (autoThanaSearch.SelectedValue == null ? "CCCCCC" : autoThanaSearch.SelectedValue.ToString().Substring(0, 6));
            string mouzaCode1 = (autoMouzaSearch.SelectedValue == null ? "XXXXXXXXXX" : autoMouzaSearch.SelectedValue.ToString());
            switch (area1)
            {
                case "DISTRICT":
                    // A district "3026" with thana "302645" keeps both. With no thana, the filler
                    // prefix "CCCC" differs, so thana and mouza are cleared (they are already
                    // empty).
                    if (distCode1 != thanaCode1.Substring(0, 4))
                    {
                        autoThanaSearch.SelectedValue = null;
                        autoMouzaSearch.SelectedValue = null;
                    }
                    break;
                case "THANA":
                    if (distCode1 != thanaCode1.Substring(0, 4))
                        autoThanaSearch.SelectedValue = null;
                    if (thanaCode1 != mouzaCode1.Substring(0, 6))
                        autoMouzaSearch.SelectedValue = null;
                    break;
                case "ALL":
                    if (autoDistSearch.SelectedValue == null || autoThanaSearch.SelectedValue == null || autoMouzaSearch.SelectedValue == null)
                        return false;
                    break;
            }
            return true;
        }

        /// <summary>
        /// The button toggles on its caption. When it shows the first caption in the comparison,
        /// the screen is reset for a new search and the caption changes back. Otherwise the
        /// selection is validated and the mouza is opened.
        /// </summary>
        private void BtnNewNext_Click(object sender, RoutedEventArgs e)
        {
            if (btnNewNext.Content.ToString() == "অন্য মৌজা")
            {
                stkpFindMuza.Visibility = Visibility.Visible;
                stkpFindMuza.IsEnabled = true;
                PanelVisible(stkpIndex, false);
                PanelVisible(stkpMapData, false);
                PanelVisible(stkpMapInfo, false);
                ClearControls();
                ucPdf1.axAcroPDF1.src = "";
                // MapImg1NS.Source is the fallback image this control shows whenever no map file
                // is loaded.
                ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
                ucMap1.Visibility = Visibility.Visible;
                wfhPDFViewer1.Visibility = Visibility.Collapsed;
                ucMap1.slider1.Value = 1;
                btnNewNext.Content = "তথ্য দেখাও";
            }
            else
            {
                // Nothing changes unless district, thana and mouza are all chosen.
                if (!ValidateAreaSelection("ALL")) return;
                stkpFindMuza.IsEnabled = false;
                stkpFindMuza.Visibility = Visibility.Collapsed;
                PanelVisible(stkpIndex, true);
                btnNewNext.Content = "অন্য মৌজা";
                // The sheet index must be loaded before BtnMapInfo_Click runs. That method clears
                // the detail lists and, only when a sheet is already selected, fetches its data.
                // The location text is built afterwards from the same selections.
                RetriveMapInfoList();
                BtnMapInfo_Click(null, null);
                ZilaThanaMouzaName1 = cmbRSNum.Text.Trim() + ",  বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim()
                    + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
                // Logging happens only when AppUserLogLevel is above zero; every log call in this
                // control uses the same guard.
                if (WpfProcessClass.AppUserLogLevel > 0)
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর মৌজা ম্যাপ ও দাগের তথ্য গ্রহণ ও উপস্থাপন প্রক্রিয়া শুরু করা হয়েছে।", null);
            }
        }

        /// <summary>
        /// Resets every input, viewer and grid and empties the three detail lists when leaving a
        /// mouza. Unlike BtnMapInfo_Click, it also clears the sheet selection and the land-use
        /// fields.
        /// </summary>
        private void ClearControls()
        {
            txtLandUse.Text = "";
            txtLandUse.Tag = "00000";
            lblLUType1.Content = "";
            lblLUType2.Content = "";
            lblZilaThanaMouza.Content = "";
            autoSheetSearch.SelectedValue = null;
            xctkIudFileNum.Value = 0;
            txtFileRmrk.Text = "";
            txtSheetNum.Text = "";
            txtFilePath.Text = "";
            txtFilePath.Tag = "";
            txtFilePath.Uid = "";
            txtFilePath.ToolTip = null;
            ucPdf1.axAcroPDF1.src = "";
            ucMap1.Visibility = Visibility.Visible;
            wfhPDFViewer1.Visibility = Visibility.Collapsed;
            dgvMapFileInfo.ItemsSource = null;
            dgvMapData.ItemsSource = null;
            dgvPlotData.ItemsSource = null;
            MapFileList.Clear();
            MapDataList.Clear();
            PlotDataList.Clear();
        }

        /// <summary>
        /// Reloads the current sheet. It clears the entry fields, viewers and lists, then fetches
        /// plots and map data only if a sheet is selected, so with no sheet the panels open empty.
        /// </summary>
        private void BtnMapInfo_Click(object sender, RoutedEventArgs e)
        {
            txtFileRmrk.Text = "";
            xctkIudFileNum.Value = 0;
            txtSheetNum.Text = "";
            txtFilePath.Text = "";
            txtFilePath.Tag = "";
            txtFilePath.Uid = "";
            txtFilePath.ToolTip = null;
            txtPlotNum.Text = "";
            txtTPlotArea.Text = "";
            ucPdf1.axAcroPDF1.src = "";
            ucMap1.Visibility = Visibility.Visible;
            wfhPDFViewer1.Visibility = Visibility.Collapsed;
            dgvMapFileInfo.ItemsSource = null;
            dgvMapData.ItemsSource = null;
            dgvPlotData.ItemsSource = null;
            MapFileList.Clear();
            MapDataList.Clear();
            PlotDataList.Clear();
            if (autoSheetSearch.SelectedValue != null)
            {
                RetrivePlotInfo();
                RetriveMapInfo();
            }
            // stkpMapInfo is collapsed and then shown again, so it ends visible and enabled next
            // to stkpMapData. The zoom slider returns to 1.
            PanelVisible(stkpMapInfo, false);
            PanelVisible(stkpMapData, true);
            PanelVisible(stkpMapInfo, true);
            ucMap1.slider1.Value = 1;
        }

        /// <summary>
        /// Loads the sheet index for the chosen survey and mouza from the second result table and
        /// builds the map title and breadcrumb. Any exception, for example from a null selection,
        /// is caught and shown with the "Map.Inf-5" prefix.
        /// </summary>
        private void RetriveMapInfoList()
        {
            try
            {
                lvPagesIndex.ItemsSource = null;
                MapSheetInfoList1.Clear();
                string rsnum1 = cmbRSNum.SelectedValue.ToString();
                string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
                AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForMapInfoList(WpfProcessClass.AppComCode, rsnum1, unitcod1);
                DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
                if (ds1 == null) return;
                MapSheetInfoList1 = AppCustomFunctions.DataTableToList<uimLisLandInfo.MapSheetInfoList>(ds1.Tables[1]).ToList();
                lvPagesIndex.ItemsSource = MapSheetInfoList1;
                // The display texts carry a code ahead of the name. The first five characters are
                // cut from the division, district and thana texts and six from the mouza text,
                // while the first three mouza characters fill the last title field.
                ucMap1.txtMaptitle.Text = "জরিপ: " + cmbRSNum.Text.Trim() + ", বিভাগ: " + lblDiviName.Content.ToString().Trim().Substring(5)
                    + ", জেলা: " + autoDistSearch.SelectedText.Trim().Substring(5) + ", থানা: " + autoThanaSearch.SelectedText.Trim().Substring(5)
                    + ", মৌজা: " + autoMouzaSearch.SelectedText.Trim().Substring(6) + ", জে.এল.নং: " + autoMouzaSearch.SelectedText.Trim().Substring(0, 3);
                lblZilaThanaMouza.Content = lblDiviName.Content.ToString().Trim().Substring(5) + " > " + autoDistSearch.SelectedText.Trim().Substring(5)
                    + " > " + autoThanaSearch.SelectedText.Trim().Substring(5) + " > " + autoMouzaSearch.SelectedText.Trim().Substring(6);
            }
            catch (Exception exp)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Map.Inf-5: " + exp.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Loads the plot rows of the selected sheet. Land-use type and name are looked up in
        /// LandUseCategoryList by code, and an unknown code leaves both empty. Callers check that a
        /// sheet is selected first, because SelectedValue.ToString() needs a value.
        /// </summary>
        private void RetrivePlotInfo()
        {
            dgvPlotData.ItemsSource = null;
            PlotDataList.Clear();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string shetnum1 = autoSheetSearch.SelectedValue.ToString();
            // Only when both the survey and the sheet number are empty strings does it show the
            // fallback image and stop.
            if (rsnum1.Length == 0 && shetnum1.Length == 0)
            {
                ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
                return;
            }
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForPlotDataSheet(WpfProcessClass.AppComCode, rsnum1, unitcod1, shetnum1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            // A null DataSet or an empty first table leaves the grid cleared and the list empty.
            if (ds1 == null) return;
            if (ds1.Tables[0].Rows.Count == 0) return;

            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                string lucode1 = dr1["lucode"].ToString().Trim();
                string lutype1 = "";
                string luname1 = "";
                List<AppReportClasses.RptLandUseList1> luList1 = WpfProcessClass.LandUseCategoryList.FindAll(x => x.lucode == lucode1).ToList();
                if (luList1.Count > 0)
                {
                    lutype1 = luList1[0].lutype.Trim();
                    luname1 = lucode1 + " - " + luList1[0].luname.Trim();
                }
                // pltnum2 pads the plot number to twelve digits so that string order matches
                // numeric order: 9 becomes "000000000009" and sorts before 10, "000000000010". The
                // area is formatted with four decimals, so 12.3 becomes "12.3000".
                uimLisLandInfo.PlotDataListViewItem item1 = new uimLisLandInfo.PlotDataListViewItem()
                {
                    slnum = "",
                    pltnum = dr1["pltnum"].ToString().Trim(),
                    pltnum2 = long.Parse(dr1["pltnum"].ToString().Trim()).ToString("000000000000"),
                    pltarea = Convert.ToDouble(dr1["tpltarea"]).ToString("###0.0000"),
                    lutype = lutype1,
                    lucode = dr1["lucode"].ToString().Trim(),
                    luname = luname1
                };
                PlotDataList.Add(item1);
            }
            // After sorting by pltnum2, serials are renumbered 1., 2., ... so they follow
            // plot-number order.
            PlotDataList = PlotDataList.OrderBy(x => x.pltnum2).ToList();
            int slnum1 = 1;
            foreach (uimLisLandInfo.PlotDataListViewItem item2 in PlotDataList)
            {
                item2.slnum = slnum1.ToString() + ".";
                slnum1++;
            }
            dgvPlotData.ItemsSource = PlotDataList;
        }

        /// <summary>
        /// Blocks any typed text that contains a character other than a digit or '.'. "7" passes
        /// and "a" or "-" is rejected; several dots are still accepted.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9.]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Loads the map point rows from the second table and the attached files from the third. An
        /// empty first table ends the load early, with both grids cleared and the fallback image
        /// shown.
        /// </summary>
        private void RetriveMapInfo()
        {
            dgvMapData.ItemsSource = null;
            dgvMapFileInfo.ItemsSource = null;
            ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
            ucPdf1.axAcroPDF1.src = "";
            MapDataList.Clear();
            MapFileList.Clear();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string shetnum1 = autoSheetSearch.SelectedValue.ToString();
            if (rsnum1.Length == 0 && shetnum1.Length == 0)
            {
                ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
                return;
            }
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForMapDataSheet(WpfProcessClass.AppComCode, rsnum1, unitcod1, shetnum1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            if (ds1.Tables[0].Rows.Count == 0) return;

            int slnum1 = 1;
            foreach (DataRow dr1 in ds1.Tables[1].Rows)
            {
                MapDataList.Add(new uimLisLandInfo.MapDataListViewItem()
                {
                    slnum = slnum1.ToString() + ".",
                    idnum = dr1["idnum"].ToString().Trim(),
                    xindex = dr1["xindex"].ToString().Trim(),
                    yindex = dr1["yindex"].ToString().Trim(),
                    zindex = dr1["zindex"].ToString().Trim(),
                    ecode = dr1["ecode"].ToString().Trim()
                });
                slnum1++;
            }
            dgvMapData.ItemsSource = MapDataList;

            slnum1 = 1;
            // Each file row gets the next serial in row order.
            foreach (DataRow dr1 in ds1.Tables[2].Rows)
            {
                uimLisLandInfo.MapFileListViewItem item1 = new uimLisLandInfo.MapFileListViewItem()
                {
                    slnum = slnum1.ToString() + ".",
                    mapfilenum = dr1["mapfilenum"].ToString().Trim(),
                    mapfilename = dr1["mapfilename"].ToString().Trim(),
                    mapfiletype = dr1["mapfiletype"].ToString().Trim(),
                    maptypecode = dr1["maptypecode"].ToString().Trim(),
                    maptypedesc = dr1["maptypecode"].ToString().Trim() + " - aaaaaaa",
                    mapfiledesc = dr1["mapfiledesc"].ToString().Trim(),
                    mapfiletime = dr1["mapfiletime"].ToString().Trim()
                };
                // Files are keyed by mapfilenum, and a repeated number is skipped. slnum1 still
                // advances for a skipped row, so the serials can have gaps.
                if (MapFileList.FindAll(x => x.mapfilenum.Trim() == dr1["mapfilenum"].ToString().Trim()).Count == 0)
                {
                    // maptypedesc starts as the type code plus a fixed suffix. It is replaced by
                    // the content of the cmbFileType item whose Uid equals the type code, in
                    // parentheses; with no matching item the first form stays.
                    foreach (ComboBoxItem cbItem1 in cmbFileType.Items)
                    {
                        if (cbItem1.Uid == item1.maptypecode)
                        {
                            item1.maptypedesc = "(" + cbItem1.Content.ToString().Trim() + ")";
                            break;
                        }
                    }
                    MapFileList.Add(item1);
                }
                slnum1++;
            }
            dgvMapFileInfo.ItemsSource = MapFileList;
        }

        /// <summary>
        /// Picks the viewer from the upper-case extension: .JPG, .JPEG, .PNG and .GIF go to the
        /// image control, .PDF goes to the PDF host, and any other extension changes nothing.
        /// Callers pass ToUpper'd extensions or "." plus a stored type such as "JPG".
        /// </summary>
        private void SetmapImageSource(string txtSender, string fileExt = ".JPG")
        {
            try
            {
                if (fileExt == ".JPG" || fileExt == ".JPEG" || fileExt == ".PNG" || fileExt == ".GIF")
                {
                    ucMap1.Visibility = Visibility.Visible;
                    // The Bitmap is disposed when its block ends, which releases the source file.
                    // Its bytes come from the TypeConverter, and the Base64 round trip returns the
                    // same bytes, which are placed in a MemoryStream that the BitmapImage reads.
                    wfhPDFViewer1.Visibility = Visibility.Collapsed;
                    using System.Drawing.Bitmap bitmap1 = new System.Drawing.Bitmap(txtSender);
                    TypeConverter converter1 = TypeDescriptor.GetConverter(typeof(System.Drawing.Bitmap));
                    string base64Str1 = Convert.ToBase64String((byte[])converter1.ConvertTo(bitmap1, typeof(byte[])));
                    byte[] imageBytes1 = Convert.FromBase64String(base64Str1);
                    MemoryStream ms1 = new MemoryStream(imageBytes1);
                    BitmapImage bitmapImage1 = new BitmapImage();
                    bitmapImage1.BeginInit();
                    bitmapImage1.StreamSource = ms1;
                    bitmapImage1.EndInit();
                    ucMap1.MapImg1.Source = bitmapImage1;
                }
                else if (fileExt == ".PDF")
                {
                    ucMap1.Visibility = Visibility.Collapsed;
                    wfhPDFViewer1.Visibility = Visibility.Visible;
                    // A PDF is shown straight from its path, so that file must stay on disk while
                    // it is viewed.
                    ucPdf1.axAcroPDF1.src = txtSender;
                }
            }
            catch (Exception exp)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Map.Inf-2: " + exp.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Writes MapDataList to a new .xls file in the local docs folder and opens it in Excel. It
        /// needs point rows, a mouza, a survey and a selected sheet.
        /// </summary>
        private void BtnExportToExcel_Click(object sender, RoutedEventArgs e)
        {
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string shetnum1 = (autoSheetSearch.SelectedValue == null ? "" : autoSheetSearch.SelectedValue.ToString());
            if (MapDataList.Count == 0 || unitcod1.Length == 0 || rsnum1.Length == 0 || shetnum1.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপের সম্পর্কিত পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            // A random five-digit suffix (10000 to 99998) keeps repeated exports of one sheet
            // apart, giving names such as Doc_<mouza>_<survey>_<sheet>_48213.xls.
            int rnd1 = new Random().Next(10000, 99999);
            string xlsFile1 = docpath1 + unitcod1 + "_" + rsnum1 + "_" + shetnum1 + "_" + rnd1.ToString() + ".xls";
            Excel.Application xlApp1 = new Excel.Application() { Visible = false, DisplayAlerts = false };
            Excel.Workbook xlWorkbook1 = xlApp1.Workbooks.Add(Type.Missing);
            Excel.Worksheet xlSheet1 = (Excel.Worksheet)xlWorkbook1.ActiveSheet;
            xlSheet1.Name = "Sheet" + shetnum1;
            // Row 1 holds the headers, and the data starts at row 2 with one row per point.
            xlSheet1.Cells[1, 1] = "ID";
            xlSheet1.Cells[1, 2] = "X";
            xlSheet1.Cells[1, 3] = "Y";
            xlSheet1.Cells[1, 4] = "Z";
            xlSheet1.Cells[1, 5] = "CODE";
            int row1 = 2;
            foreach (uimLisLandInfo.MapDataListViewItem item1 in MapDataList)
            {
                xlSheet1.Cells[row1, 1] = item1.idnum;
                xlSheet1.Cells[row1, 2] = item1.xindex;
                xlSheet1.Cells[row1, 3] = item1.yindex;
                xlSheet1.Cells[row1, 4] = item1.zindex;
                xlSheet1.Cells[row1, 5] = item1.ecode;
                row1++;
            }
            ((Excel._Workbook)xlWorkbook1).SaveAs(xlsFile1, Excel.XlFileFormat.xlExcel8, AccessMode: Excel.XlSaveAsAccessMode.xlNoChange);
            // Excel runs out of process, so the sheet, workbook and application COM references are
            // released explicitly after Close and Quit. The GC calls first finalize runtime
            // wrappers left from the cell writes.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Marshal.IsComObject(xlSheet1)) Marshal.ReleaseComObject(xlSheet1);
            ((Excel._Workbook)xlWorkbook1).Close();
            if (Marshal.IsComObject(xlWorkbook1)) Marshal.ReleaseComObject(xlWorkbook1);
            xlApp1.Quit();
            if (Marshal.IsComObject(xlApp1)) Marshal.ReleaseComObject(xlApp1);

            // The saved file is opened through the "excel" command so the user sees the result.
            Process proc1 = new Process();
            proc1.StartInfo.FileName = "excel";
            proc1.StartInfo.Arguments = "\"" + xlsFile1 + "\"";
            proc1.Start();

            string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " -এর ম্যাপের তথ্য (ডাটা) Excel File -এ সংরক্ষণ করা হয়েছে।", null);
        }

        /// <summary>
        /// Opens the division box's existing menu on focus without rebuilding it.
        /// </summary>
        private void AutoDivSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Rebuilds the district menu from DistrictAreaList sorted by name. It keeps only districts
        /// with at least one survey thana, matched on unitcod1, and then opens the menu.
        /// </summary>
        private void AutoDistSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoDistSearch.ContextMenu.Items.Clear();
            List<uimLisGeneral.AreaListViewItem> distList1 = WpfProcessClass.DistrictAreaList.OrderBy(y => y.unitnam).ToList();
            foreach (uimLisGeneral.AreaListViewItem dist1 in distList1)
            {
                if (SurveyThanaAreaList.FindAll(x => x.unitcod1 == dist1.unitcod).Count > 0)
                {
                    MenuItem mnu1 = new MenuItem() { Header = dist1.unitdesc1.Trim(), Tag = dist1.unitcod, Uid = "District" };
                    mnu1.Click += autoSearch_ContextMenu_MouseClick;
                    autoDistSearch.ContextMenu.Items.Add(mnu1);
                }
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        private void AutoThanaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoThanaSearch.ContextMenu.Items.Clear();
            // ValidateAreaSelection("DISTRICT") runs first, so a thana from another district is
            // cleared. With no district chosen, the menu stays empty.
            ValidateAreaSelection("DISTRICT");
            if (autoDistSearch.SelectedValue == null) return;
            string dist1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            // Thanas whose first four code characters equal the district's, further limited to
            // those in SurveyThanaAreaList.
            List<uimLisGeneral.AreaListViewItem> thanaList1 = WpfProcessClass.ThanaAreaList.FindAll(x => x.unitcod.Substring(0, 4) == dist1).OrderBy(y => y.unitnam).ToList();
            foreach (uimLisGeneral.AreaListViewItem thana1 in thanaList1)
            {
                if (SurveyThanaAreaList.FindAll(x => x.unitcod == thana1.unitcod).Count > 0)
                {
                    MenuItem mnu1 = new MenuItem() { Header = thana1.unitdesc1.Trim(), Tag = thana1.unitcod, Uid = "Thana" };
                    mnu1.Click += autoSearch_ContextMenu_MouseClick;
                    autoThanaSearch.ContextMenu.Items.Add(mnu1);
                }
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        private void AutoMouzaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Mouzas are fetched again on every focus for the survey and the thana's six-character
            // code, replacing MouzaAreaList. ValidateAreaSelection("THANA") clears a mouza that no
            // longer fits, and the sheet is cleared as well.
            MouzaAreaList.Clear();
            autoMouzaSearch.ContextMenu.Items.Clear();
            ValidateAreaSelection("THANA");
            if (autoThanaSearch.SelectedValue == null) return;
            autoSheetSearch.SelectedValue = null;
            string thanacod1 = autoThanaSearch.SelectedValue.ToString();
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForRsMouzaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1, thanacod1.Substring(0, 6), "GENERAL");
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            MouzaAreaList = AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(ds1.Tables[0]);
            string dist1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            List<uimLisGeneral.AreaListViewItem> mouzaList1 = MouzaAreaList.FindAll(x => x.unitcod.Substring(0, 6) == dist1).OrderBy(y => y.unitnam).ToList();
            foreach (uimLisGeneral.AreaListViewItem mouza1 in mouzaList1)
            {
                MenuItem mnu1 = new MenuItem() { Header = mouza1.unitdesc1.Trim(), Tag = mouza1.unitcod, Uid = "Mouza" };
                mnu1.Click += autoSearch_ContextMenu_MouseClick;
                autoMouzaSearch.ContextMenu.Items.Add(mnu1);
            }
            AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Downloads one file from the remote map folder into the system temp folder as "R" plus
        /// five random digits, "_" and the file name, storing the path in tempFilePath. Any
        /// failure, including a failed connect, replaces the path with a marker name, which the
        /// caller's File.Exists check treats as missing.
        /// </summary>
        private void DownloadFileFTP(string filename)
        {
            try
            {
                using SftpClient sftp1 = (port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password));
                int rnd1 = new Random().Next(10000, 99999);
                sftp1.Connect();
                tempFilePath = Environment.GetEnvironmentVariable("TEMP") + "\\R" + rnd1.ToString() + "_" + filename;
                // The remote path is the working directory after login plus FolderDir, which ends
                // in the Map_ prefix. mappath2 keeps it for later use.
                mappath2 = sftp1.WorkingDirectory + FolderDir;
                string remoteFile1 = mappath2 + filename;
                using (Stream fileStream1 = File.OpenWrite(tempFilePath))
                {
                    sftp1.DownloadFile(remoteFile1, fileStream1);
                }
                sftp1.Disconnect();
            }
            catch (Exception)
            {
                tempFilePath = "NOTHING_FILE_SELECTED";
            }
        }

        /// <summary>
        /// Saves MapDataList for the typed sheet number, which must equal the selected sheet; with
        /// no selection the filler "XXXXXXXX" makes that test fail. The description sent is the
        /// full source path in txtFilePath.Tag, or fixed text when it is empty. The image path is
        /// mappath1 plus mouza_survey_sheet.jpg.
        /// </summary>
        private void SaveMapDataIntoDatabase(string shetnum1)
        {
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string shetnum2 = "XXXXXXXX";
            if (autoSheetSearch.SelectedValue != null) shetnum2 = autoSheetSearch.SelectedValue.ToString();
            if (MapDataList.Count == 0 || unitcod1.Length == 0 || rsnum1.Length == 0 || shetnum1.Length == 0 || shetnum1 != shetnum2)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপ সম্পর্কিত পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            string mapdesc1 = txtFilePath.Tag.ToString();
            mapdesc1 = (mapdesc1.Length == 0 ? "This is a test map information" : mapdesc1);
            string mapimage1 = mappath1 + unitcod1 + "_" + rsnum1 + "_" + shetnum1 + ".jpg";
            string EditMode = "NEW";
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForUpdateMapData(WpfProcessClass.AppComCode, MapDataList, unitcod1, rsnum1, shetnum1, mapdesc1, mapimage1,
                usrid1, usrses1, termid1, EditMode);
            // A null result stops before the log entry and the success message.
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " -এর ম্যাপের তথ্য (ডাটা) সংযোজন করা হয়েছে।", null);
            Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপ সম্পর্কিত তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Opens the picker for the file type chosen in cmbFileType, read from the item's Tag. A
        /// type with no case here, such as NEWSHEET, does nothing.
        /// </summary>
        private void BtnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            string fileType1 = ((ComboBoxItem)cmbFileType.SelectedItem).Tag.ToString().Trim();
            switch (fileType1)
            {
                case "PLOTDATA":
                    SelectPlotDataFile();
                    break;
                case "MAPDATA":
                    SelectMapDataFile();
                    break;
                case "MAPIMAGE":
                    SelectMapImageFile();
                    break;
            }
        }

        /// <summary>
        /// Dispatches the save for the chosen type. The file-number spinner becomes three digits (7
        /// becomes "007"), and the typed sheet number is converted from Bengali to English digits.
        /// Exceptions from the save paths, including a null spinner value, are shown with the
        /// "Mouza.Map.Inf-1" prefix.
        /// </summary>
        private void BtnSaveFileInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string fileType1 = ((ComboBoxItem)cmbFileType.SelectedItem).Tag.ToString().Trim();
                string fileNum1 = int.Parse(xctkIudFileNum.Value.ToString()).ToString("000");
                string shetnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtSheetNum.Text.Trim());
                switch (fileType1)
                {
                    case "NEWSHEET":
                        SaveNewSheetInfoIntoDatabase();
                        break;
                    case "PLOTDATA":
                        SavePlotDataIntoDatabase(shetnum1);
                        break;
                    case "MAPDATA":
                        SaveMapDataIntoDatabase(shetnum1);
                        break;
                    case "MAPIMAGE":
                        SaveMapImageIntoFolder(fileNum1);
                        break;
                }
            }
            catch (Exception exp)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Mouza.Map.Inf-1: " + exp.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Adds a new sheet number to the open mouza. It is rejected when MapSheetInfoList1 already
        /// has that number or when a key field is empty. The detail lists are cleared first, so the
        /// request carries an empty point list, no image path and only the remark as description;
        /// afterwards the sheet index is reloaded.
        /// </summary>
        private void SaveNewSheetInfoIntoDatabase()
        {
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string shetnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtSheetNum.Text.Trim());
            if (MapSheetInfoList1.FindAll(x => x.shetnum == shetnum1).Count > 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("প্রদত্ত ম্যাপের সিট নং ইতোমধ্যে সংযুক্ত করা হয়েছে।\nনতুন সিট নং দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            if (unitcod1.Length == 0 || rsnum1.Length == 0 || shetnum1.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপের সিট নং সম্পর্কিত পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            ucMap1.Visibility = Visibility.Visible;
            wfhPDFViewer1.Visibility = Visibility.Collapsed;
            ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
            dgvMapData.ItemsSource = null;
            dgvPlotData.ItemsSource = null;
            dgvMapFileInfo.ItemsSource = null;
            MapDataList.Clear();
            PlotDataList.Clear();
            MapFileList.Clear();
            string mapdesc1 = txtFileRmrk.Text.Trim();
            string mapimage1 = "";
            string EditMode = "NEW";
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForUpdateMapData(WpfProcessClass.AppComCode, MapDataList, unitcod1, rsnum1, shetnum1, mapdesc1, mapimage1,
                usrid1, usrses1, termid1, EditMode);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " সংযোজন করা হয়েছে।", null);
            RetriveMapInfoList();
            Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপ সিট নং সঠিকভাবে সংযোজন করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Sends PlotDataList for the sheet. As in the map save, the list must not be empty and the
        /// sheet passed in must equal the selected sheet. BtnSavePlotInfo_Click passes the selected
        /// sheet itself, so there the test only guards the other fields.
        /// </summary>
        private void SavePlotDataIntoDatabase(string shetnum1)
        {
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string shetnum2 = "XXXXXXXX";
            if (autoSheetSearch.SelectedValue != null) shetnum2 = autoSheetSearch.SelectedValue.ToString();
            if (PlotDataList.Count == 0 || unitcod1.Length == 0 || rsnum1.Length == 0 || shetnum1.Length == 0 || shetnum1 != shetnum2)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("দাগ সম্পর্কিত পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            string EditMode = "NEW";
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForUpdatePlotData(WpfProcessClass.AppComCode, PlotDataList, rsnum1, unitcod1, shetnum1, usrid1, usrses1, termid1, EditMode);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " -এর দাগের তথ্য সংযোজন করা হয়েছে।", null);
            Xceed.Wpf.Toolkit.MessageBox.Show("দাগ সম্পর্কিত তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Imports plot rows from the first worksheet of an .xls or .xlsx file through Excel. Files
        /// over 500,000 bytes stop once the path fields are filled, and the current plot list stays
        /// as it was.
        /// </summary>
        private void SelectPlotDataFile()
        {
            try
            {
                long maxFileSize1 = 500000;
                OpenFileDialog dlg1 = new OpenFileDialog() { Title = "Select an Excel File", Filter = "All supported Excel|*.xls;*.xlsx" };
                txtFilePath.Text = "";
                txtFilePath.Tag = "";
                txtFilePath.Uid = "";
                txtFilePath.ToolTip = null;
                if (dlg1.ShowDialog() == false) return;

                txtFilePath.Text = Path.GetFileName(dlg1.FileName);
                txtFilePath.Tag = dlg1.FileName;
                txtFilePath.Uid = Path.GetExtension(dlg1.FileName);
                txtFilePath.ToolTip = dlg1.FileName;
                long fileSize1 = new FileInfo(dlg1.FileName).Length;
                if (fileSize1 > maxFileSize1) return;

                string fileName1 = dlg1.FileName;
                PlotDataList.Clear();
                dgvPlotData.ItemsSource = null;

                Excel.Application xlApp1 = new Excel.Application() { Visible = false, DisplayAlerts = false };
                Excel.Workbook xlWorkbook1 = xlApp1.Workbooks.Open(fileName1);
                Excel._Worksheet xlSheet1 = xlWorkbook1.Sheets[1];
                Excel.Range xlRange1 = xlSheet1.UsedRange;
                int rowCount1 = xlRange1.Rows.Count;
                // Row 1 is taken as a header, and rows run up to UsedRange's row count. Columns 2,
                // 3 and 4 give plot number, area and land-use code; column 1 is not read. The row
                // number is kept as a temporary serial.
                for (int row1 = 2; row1 <= rowCount1; row1++)
                {
                    uimLisLandInfo.PlotDataListViewItem item1 = new uimLisLandInfo.PlotDataListViewItem();
                    item1.slnum = row1.ToString();
                    item1.pltnum = xlRange1.Cells[row1, 2].Value2.ToString().Trim();
                    item1.pltnum2 = long.Parse(xlRange1.Cells[row1, 2].Value2.ToString().Trim()).ToString("000000000000");
                    item1.pltarea = Convert.ToDouble(xlRange1.Cells[row1, 3].Value2).ToString("###0.0000").Trim();
                    item1.lucode = Convert.ToString(xlRange1.Cells[row1, 4].Value2).Trim();
                    PlotDataList.Add(item1);
                }

                // Same release order as the export: garbage collection first, then the range and
                // sheet, the workbook after Close, and the application after Quit.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (Marshal.IsComObject(xlRange1)) Marshal.ReleaseComObject(xlRange1);
                if (Marshal.IsComObject(xlSheet1)) Marshal.ReleaseComObject(xlSheet1);
                ((Excel._Workbook)xlWorkbook1).Close();
                if (Marshal.IsComObject(xlWorkbook1)) Marshal.ReleaseComObject(xlWorkbook1);
                xlApp1.Quit();
                if (Marshal.IsComObject(xlApp1)) Marshal.ReleaseComObject(xlApp1);

                // The rows are sorted by padded plot number and renumbered, which replaces the
                // temporary row-number serials.
                PlotDataList = PlotDataList.OrderBy(x => x.pltnum2).ToList();
                int slnum1 = 1;
                foreach (uimLisLandInfo.PlotDataListViewItem item2 in PlotDataList)
                {
                    item2.slnum = slnum1.ToString() + ".";
                    slnum1++;
                }
                dgvPlotData.ItemsSource = PlotDataList;
            }
            catch (Exception exp)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Map.Inf-5xls: " + exp.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Imports map points from a .txt file, splitting each line on commas into id, X, Y, Z and
        /// code. Files over 500,000 bytes stop once the path fields are filled.
        /// </summary>
        private void SelectMapDataFile()
        {
            try
            {
                long maxFileSize1 = 500000;
                OpenFileDialog dlg1 = new OpenFileDialog() { Title = "Select a Text File", Filter = "All supported Text|*.txt" };
                txtFilePath.Text = "";
                txtFilePath.Tag = "";
                txtFilePath.Uid = "";
                txtFilePath.ToolTip = null;
                if (dlg1.ShowDialog() == false) return;

                txtFilePath.Text = Path.GetFileName(dlg1.FileName);
                txtFilePath.Tag = dlg1.FileName;
                txtFilePath.Uid = Path.GetExtension(dlg1.FileName);
                txtFilePath.ToolTip = dlg1.FileName;
                long fileSize1 = new FileInfo(dlg1.FileName).Length;
                if (fileSize1 > maxFileSize1) return;

                string fileName1 = dlg1.FileName;
                dgvMapData.ItemsSource = null;
                MapDataList.Clear();
                string[] lines1 = File.ReadAllLines(fileName1);
                int slnum1 = 1;
                // Every line, the first included, is treated as data. A line with fewer than five
                // fields raises an exception that is shown as "Map.Inf-3"; MapDataList then keeps
                // the rows read so far, while the grid stays unbound.
                foreach (string line1 in lines1)
                {
                    string[] cols1 = line1.Split(',');
                    MapDataList.Add(new uimLisLandInfo.MapDataListViewItem()
                    {
                        slnum = slnum1.ToString() + ".",
                        idnum = cols1[0].Trim(),
                        xindex = cols1[1].Trim(),
                        yindex = cols1[2].Trim(),
                        zindex = cols1[3].Trim(),
                        ecode = cols1[4].Trim()
                    });
                    slnum1++;
                }
                dgvMapData.ItemsSource = MapDataList;
            }
            catch (Exception exp)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Map.Inf-3: " + exp.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Stores the picked image or PDF for the selected sheet and records it in MapFileList.
        /// uid1 is the three-digit file number, and the typed sheet must equal the selected one.
        /// </summary>
        private void SaveMapImageIntoFolder(string uid1)
        {
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string shetnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtSheetNum.Text.Trim());
            string shetnum2 = "XXXXXXXX";
            if (autoSheetSearch.SelectedValue != null) shetnum2 = autoSheetSearch.SelectedValue.ToString();
            if (unitcod1.Length == 0 || rsnum1.Length == 0 || shetnum1.Length == 0 || shetnum1 != shetnum2)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপের ছবি সম্পর্কিত পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            // The extension comes from which viewer is showing, not from the source file. A
            // visible PDF viewer gives ".PDF"; otherwise ".JPG" is used, also for a PNG or GIF
            // shown in the image control.
            string fileExt1 = (wfhPDFViewer1.Visibility == Visibility.Visible ? ".PDF" : ".JPG");
            using SftpClient sftp1 = (port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password));
            string maptypecode1 = ((ComboBoxItem)cmbFileType.SelectedItem).Uid.ToString();
            // The name joins company code, mouza, survey, sheet, type code and file number with
            // "_", for example C_M_R_S_T_007.JPG. The folder path then adds the Map_ prefix in
            // front.
            string mapFileName1 = WpfProcessClass.AppComCode + "_" + unitcod1 + "_" + rsnum1 + "_" + shetnum1 + "_" + maptypecode1 + "_" + uid1 + fileExt1;
            bool useFtp1 = (chkFtpPathselect.IsChecked == true);
            // With the SFTP option on, the client connects and mappath2 is refreshed. With it off,
            // the client is never connected, and the file is copied into the local map folder,
            // overwriting any file of the same name.
            if (useFtp1)
            {
                sftp1.Connect();
                mappath2 = sftp1.WorkingDirectory + FolderDir;
            }
            string targetFile1 = (useFtp1 ? mappath2 : mappath1) + mapFileName1;
            string sourceName1 = txtFilePath.Text.Trim();
            string sourceFile1 = txtFilePath.Tag.ToString().Trim();
            if (useFtp1 && sftp1.IsConnected)
            {
                using FileStream fileStream1 = new FileStream(sourceFile1, FileMode.Open);
                // The upload goes into FolderDir1 under the name taken from targetFile1, which
                // already starts with Map_. The remote file therefore sits at the path that
                // DownloadFileFTP and DeleteFTPfile build.
                sftp1.ChangeDirectory(sftp1.WorkingDirectory + FolderDir1);
                sftp1.UploadFile(fileStream1, Path.GetFileName(targetFile1));
                sftp1.Disconnect();
            }
            else if (!useFtp1)
            {
                File.Copy(sourceFile1, targetFile1, true);
            }
            string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " -এর ম্যাপের ফাইল \"" + mapFileName1 + "\" (" + sourceName1 + ") সংযোজন করা হয়েছে।", null);

            dgvMapFileInfo.ItemsSource = null;
            // The list key is "P" or "J" plus the file number, for example "J007". An existing key
            // only gets a new remark and time; a new key is appended with the next serial after
            // the current count.
            string filenum1 = (fileExt1.Contains("PDF") ? "P" : "J") + uid1;
            List<uimLisLandInfo.MapFileListViewItem> fileList1 = MapFileList.FindAll(x => x.mapfilenum.Trim() == filenum1);
            int slnum1 = MapFileList.Count + 1;
            if (fileList1.Count == 0)
            {
                uimLisLandInfo.MapFileListViewItem item1 = new uimLisLandInfo.MapFileListViewItem()
                {
                    slnum = slnum1.ToString() + ".",
                    mapfilenum = filenum1,
                    mapfilename = Path.GetFileName(targetFile1),
                    mapfiletype = fileExt1.Replace(".", ""),
                    maptypecode = maptypecode1,
                    maptypedesc = maptypecode1 + " - aaaaaaa",
                    mapfiledesc = txtFileRmrk.Text.Trim(),
                    mapfiletime = DateTime.Now.ToString("dd-MMM-yyyy hh:mm tt")
                };
                foreach (ComboBoxItem cbItem1 in cmbFileType.Items)
                {
                    if (cbItem1.Uid == item1.maptypecode)
                    {
                        item1.maptypedesc = "(" + cbItem1.Content.ToString().Trim() + ")";
                        break;
                    }
                }
                MapFileList.Add(item1);
            }
            else
            {
                fileList1[0].mapfiledesc = txtFileRmrk.Text.Trim();
                fileList1[0].mapfiletime = DateTime.Now.ToString("dd-MMM-yyyy hh:mm tt");
            }
            dgvMapFileInfo.ItemsSource = MapFileList;
            // After the list is rebound, the whole file list is sent through
            // SaveMapFilesInfoIntoDatabase before the success message appears.
            SaveMapFilesInfoIntoDatabase(rsnum1, unitcod1, shetnum1);
            Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপের ছবি সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Lets the user pick an image or PDF of up to 5,000,000 bytes and previews it. A larger
        /// file only fills the path fields. The upper-case extension is kept in txtFilePath.Uid and
        /// passed to SetmapImageSource.
        /// </summary>
        private void SelectMapImageFile()
        {
            try
            {
                long maxFileSize1 = 5000000;
                OpenFileDialog dlg1 = new OpenFileDialog()
                {
                    Title = "Select an image file",
                    Filter = "All supported images|*.jpg;*.jpeg;*.png;*.gif;*.pdf|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphic (*.png)|*.png|Portable Document File (*.pdf)|*.pdf"
                };
                if (dlg1.ShowDialog() == false) return;

                txtFilePath.Text = Path.GetFileName(dlg1.FileName);
                txtFilePath.Tag = dlg1.FileName;
                txtFilePath.Uid = Path.GetExtension(dlg1.FileName).ToUpper();
                txtFilePath.ToolTip = dlg1.FileName;
                string fileExt1 = Path.GetExtension(dlg1.FileName).ToUpper();
                long fileSize1 = new FileInfo(dlg1.FileName).Length;
                if (fileSize1 > maxFileSize1) return;
                SetmapImageSource(dlg1.FileName, fileExt1);
            }
            catch (Exception exp)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Map.Inf.Gen-2: " + exp.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Sends the whole MapFileList for the sheet as one update. The description is the path in
        /// txtFilePath.Tag, or fixed text when it is empty. This method shows no message; its
        /// callers do.
        /// </summary>
        private void SaveMapFilesInfoIntoDatabase(string rsnum1, string unitcod1, string shetnum1)
        {
            string mapdesc1 = txtFilePath.Tag.ToString();
            mapdesc1 = (mapdesc1.Length == 0 ? "This is map information" : mapdesc1);
            string mapimage1 = "";
            string EditMode = "NEW";
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForUpdateMapFilesInfo(WpfProcessClass.AppComCode, MapFileList, unitcod1, rsnum1, shetnum1, mapdesc1, mapimage1,
                usrid1, usrses1, termid1, EditMode);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " -এর ম্যাপের ফাইলের তথ্য বিবরণী সংরক্ষণ করা হয়েছে।", null);
        }

        /// <summary>
        /// Handlers for upload events. Progress dims the image panel and shows a status line, and
        /// completion restores full opacity and hides the line.
        /// </summary>
        private void UploadCompletedCallback(object sender, UploadFileCompletedEventArgs e)
        {
            stkpMapImage.Opacity = 1;
            stkpFileInfo.Visibility = Visibility.Collapsed;
        }

        private void UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            stkpMapImage.Opacity = 0.5;
            stkpFileInfo.Visibility = Visibility.Visible;
            // Bytes are divided by 1,048,576 to give MB, so 2,621,440 sent shows "2.50". The total
            // uses "##.##", so 5,242,880 shows "5".
            txtbUploadpro.Text = string.Format("{0} uploaded {1} MB of {2} MB. {3} % complete...", e.UserState, (e.BytesSent / 1048576.0).ToString("0.00"),
                (e.TotalBytesToSend / 1048576.0).ToString("##.##"), e.ProgressPercentage);
        }

        /// <summary>
        /// Offers sheets of the selected survey that match the typed pattern. An empty pattern
        /// cancels binding.
        /// </summary>
        private void AutoSheetSearch_PatternChanged(object sender, UserControls.AutoComplete.AutoCompleteArgs args)
        {
            string rsnum1 = cmbRSNum.SelectedValue.ToString().Trim();
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetMapSheetInfoList(args.Pattern, rsnum1);
            ((UserControls.AutoComplete)sender).ToolTip = null;
        }

        /// <summary>
        /// Returns sheets of survey tag1 whose shetdesc contains the pattern after its digits
        /// become Bengali, at most 100, in list order.
        /// </summary>
        private ObservableCollection<uimLisLandInfo.MapSheetInfoList> GetMapSheetInfoList(string Pattern, string tag1)
        {
            Pattern = AppCustomFunctions.UnicodeNumEng2Ban(Pattern);
            return new ObservableCollection<uimLisLandInfo.MapSheetInfoList>(MapSheetInfoList1
                .Where(x => x.rsnum == tag1 && x.shetdesc.Trim().Contains(Pattern.Trim())).Take(100));
        }

        /// <summary>
        /// Builds the sheet menu from MapSheetInfoList1 for the current mouza and survey, sorted by
        /// shetnum as text. Each item carries the mouza in Uid and the survey in CommandParameter
        /// for the click handler. Unlike the area boxes, this handler does not open the menu.
        /// </summary>
        private void AutoSheetSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoSheetSearch.ContextMenu.Items.Clear();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            List<uimLisLandInfo.MapSheetInfoList> sheetList1 = MapSheetInfoList1.FindAll(x => x.unitcod == unitcod1 && x.rsnum == rsnum1).OrderBy(y => y.shetnum).ToList();
            foreach (uimLisLandInfo.MapSheetInfoList sheet1 in sheetList1)
            {
                MenuItem mnu1 = new MenuItem() { Header = sheet1.shetdesc.Trim(), Tag = sheet1.shetnum, Uid = unitcod1, CommandParameter = rsnum1 };
                mnu1.Click += autoSheetSearch_ContextMenu_MouseClick;
                autoSheetSearch.ContextMenu.Items.Add(mnu1);
            }
        }

        private void autoSheetSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            MenuItem mnu1 = (MenuItem)sender;
            string unitcod1 = mnu1.Uid.ToString();
            string rsnum1 = mnu1.CommandParameter.ToString();
            // The box's items are narrowed to the same mouza and survey before the chosen value is
            // set.
            autoSheetSearch.ItemsSource = MapSheetInfoList1.FindAll(x => x.unitcod == unitcod1 && x.rsnum == rsnum1).ToList();
            autoSheetSearch.SelectedValue = mnu1.Tag.ToString().Trim();
            autoSheetSearch.ToolTip = mnu1.Header.ToString().Trim();
        }

        /// <summary>
        /// Opens a sheet from the index. The label's Tag is the sheet number; the sheet box gets
        /// the full index list and that value, and BtnMapInfo_Click then loads the sheet.
        /// </summary>
        private void lvPagesIndexLabel_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Label lbl1 = (Label)sender;
            if (lbl1.Tag == null) return;
            autoSheetSearch.ItemsSource = MapSheetInfoList1;
            autoSheetSearch.SelectedValue = lbl1.Tag.ToString();
            BtnMapInfo_Click(null, null);
        }

        /// <summary>
        /// A new survey clears all area and sheet choices and the division label, then loads that
        /// survey's thanas, which drive the district and thana filters.
        /// </summary>
        private void CmbRSNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            autoDistSearch.SelectedValue = null;
            autoThanaSearch.SelectedValue = null;
            autoMouzaSearch.SelectedValue = null;
            autoSheetSearch.SelectedValue = null;
            lblDiviName.Content = "";
            lblDiviName.Tag = "";
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            AppCustomClasses.ProcessAccessParams pap1 = uimLinf1.SetParamForSurveyThanaInfoList(WpfProcessClass.CompInfList[0].comcod, rsnum1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS");
            if (ds1 == null) return;
            SurveyThanaAreaList = AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(ds1.Tables[0]);
        }

        private void lvPagesIndex_KeyUp(object sender, KeyEventArgs e)
        {
            // Space or Enter opens the selected index row. It re-selects the row by sheet number,
            // then builds a Label with the sheet number in Tag and passes it to the double-click
            // handler.
            if (e.Key == Key.Space || e.Key == Key.Return)
            {
                uimLisLandInfo.MapSheetInfoList itm1 = (uimLisLandInfo.MapSheetInfoList)lvPagesIndex.SelectedItem;
                if (itm1 == null) return;
                int index1 = MapSheetInfoList1.FindIndex(x => x.shetnum == itm1.shetnum);
                lvPagesIndex.SelectedIndex = index1;
                Label lbl1 = new Label() { Content = itm1.shetnumb, Tag = itm1.shetnum };
                lvPagesIndexLabel_MouseDoubleClick(lbl1, null);
            }
        }

        private void BtnSavePlotInfo_Click(object sender, RoutedEventArgs e)
        {
            // Saves the plot list under the selected sheet; with no sheet nothing happens.
            if (autoSheetSearch.SelectedValue == null) return;
            string shetnum1 = autoSheetSearch.SelectedValue.ToString();
            SavePlotDataIntoDatabase(shetnum1);
        }

        /// <summary>
        /// Adds or updates one plot from the entry fields. A "0" is put in front so an empty box
        /// parses as zero: "" gives 0 and "12" becomes "012", which gives 12. An area of 3.5
        /// becomes "3.5000". An empty land-use name resets the code to "00000" and clears the type
        /// labels.
        /// </summary>
        private void BtnAddEditPlot_Click(object sender, RoutedEventArgs e)
        {
            if (autoSheetSearch.SelectedValue == null) return;
            dgvPlotData.ItemsSource = null;
            string pltnum1 = int.Parse("0" + txtPlotNum.Text.Trim()).ToString().Trim();
            string pltarea1 = decimal.Parse("0" + txtTPlotArea.Text.Trim()).ToString("###0.0000");
            string luname1 = txtLandUse.Text.Trim();
            if (luname1.Length == 0)
            {
                txtLandUse.Tag = "00000";
                lblLUType1.Content = "";
                lblLUType2.Content = "";
            }
            string lucode1 = txtLandUse.Tag.ToString();
            string lutype1 = lblLUType2.Content.ToString();
            // Matching is on the plot number string. An existing row keeps its number and serial
            // and gets the new area and land use. A new row gets Count+1 as serial and is appended
            // without re-sorting.
            int index1 = PlotDataList.FindIndex(x => x.pltnum.Trim() == pltnum1);
            uimLisLandInfo.PlotDataListViewItem item1 = new uimLisLandInfo.PlotDataListViewItem();
            if (index1 < 0)
            {
                index1 = PlotDataList.Count + 1;
                string pltnum2 = long.Parse(pltnum1).ToString("000000000000");
                item1 = new uimLisLandInfo.PlotDataListViewItem()
                {
                    slnum = index1.ToString() + ".",
                    pltnum = pltnum1,
                    pltnum2 = pltnum2,
                    pltarea = pltarea1,
                    lucode = lucode1,
                    luname = luname1,
                    lutype = lutype1
                };
                PlotDataList.Add(item1);
            }
            else
            {
                item1 = PlotDataList[index1];
                item1.pltarea = pltarea1;
                item1.lutype = lutype1;
                item1.lucode = lucode1;
                item1.luname = luname1;
            }
            // The grid is rebound to show the change and scrolled to the row. The entry fields are
            // then cleared for the next plot.
            dgvPlotData.ItemsSource = PlotDataList;
            dgvPlotData.ScrollIntoView(item1);
            txtPlotNum.Text = "";
            txtTPlotArea.Text = "";
            txtLandUse.Tag = "00000";
            txtLandUse.Text = "";
            lblLUType1.Content = "";
            lblLUType2.Content = "";
        }

        private void DgvPlotData_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the current cell and then the row, and is marked handled so the grid
            // does not move the selection down.
            if (e.Key == Key.Return)
            {
                dgvPlotData.CommitEdit(DataGridEditingUnit.Cell, false);
                dgvPlotData.CommitEdit(DataGridEditingUnit.Row, false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Loads the selected plot, or the first row when none is selected, into the entry fields.
        /// The grid's SelectedIndex is used directly as an index into PlotDataList. The land-use
        /// fields are filled only when the code is found in LandUseCategoryList.
        /// </summary>
        private void DgvPlotData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvPlotData.Items.Count == 0) return;
            if (dgvPlotData.SelectedIndex < 0) dgvPlotData.SelectedIndex = 0;
            int index1 = dgvPlotData.SelectedIndex;
            uimLisLandInfo.PlotDataListViewItem item1 = PlotDataList[index1];
            txtPlotNum.Text = item1.pltnum;
            txtTPlotArea.Text = item1.pltarea;
            txtLandUse.Tag = "00000";
            txtLandUse.Text = "";
            lblLUType1.Content = "";
            lblLUType2.Content = "";
            List<AppReportClasses.RptLandUseList1> luList1 = WpfProcessClass.LandUseCategoryList.FindAll(x => x.lucode == item1.lucode).ToList();
            if (luList1.Count > 0)
            {
                txtLandUse.Text = luList1[0].ludesc.Trim();
                txtLandUse.Tag = luList1[0].lucode;
                lblLUType1.Content = luList1[0].mluname;
                lblLUType2.Content = luList1[0].lutype;
            }
        }

        private void DgvPlotData_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter or Space acts like a double-click on the selected plot.
            if (e.Key == Key.Return || e.Key == Key.Space)
                DgvPlotData_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Exports PlotDataList the same way as the map export. It writes six columns, including
        /// the serial and the land-use name and type.
        /// </summary>
        private void BtnExportToExcel2_Click(object sender, RoutedEventArgs e)
        {
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string shetnum1 = (autoSheetSearch.SelectedValue == null ? "" : autoSheetSearch.SelectedValue.ToString());
            if (PlotDataList.Count == 0 || unitcod1.Length == 0 || rsnum1.Length == 0 || shetnum1.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপের সম্পর্কিত পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            int rnd1 = new Random().Next(10000, 99999);
            string xlsFile1 = docpath1 + unitcod1 + "_" + rsnum1 + "_" + shetnum1 + "_" + rnd1.ToString() + ".xls";
            Excel.Application xlApp1 = new Excel.Application() { Visible = false, DisplayAlerts = false };
            Excel.Workbook xlWorkbook1 = xlApp1.Workbooks.Add(Type.Missing);
            Excel.Worksheet xlSheet1 = (Excel.Worksheet)xlWorkbook1.ActiveSheet;
            xlSheet1.Name = "Sheet" + shetnum1;
            xlSheet1.Cells[1, 1] = "Sl No";
            xlSheet1.Cells[1, 2] = "Plot No";
            xlSheet1.Cells[1, 3] = "Plot Area";
            xlSheet1.Cells[1, 4] = "L.Use Code";
            xlSheet1.Cells[1, 5] = "Land Use";
            xlSheet1.Cells[1, 6] = "Land Type";
            int row1 = 2;
            foreach (uimLisLandInfo.PlotDataListViewItem item1 in PlotDataList)
            {
                xlSheet1.Cells[row1, 1] = item1.slnum;
                xlSheet1.Cells[row1, 2] = item1.pltnum;
                xlSheet1.Cells[row1, 3] = item1.pltarea;
                xlSheet1.Cells[row1, 4] = item1.lucode;
                xlSheet1.Cells[row1, 5] = item1.luname;
                xlSheet1.Cells[row1, 6] = item1.lutype;
                row1++;
            }
            ((Excel._Workbook)xlWorkbook1).SaveAs(xlsFile1, Excel.XlFileFormat.xlExcel8, AccessMode: Excel.XlSaveAsAccessMode.xlNoChange);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Marshal.IsComObject(xlSheet1)) Marshal.ReleaseComObject(xlSheet1);
            ((Excel._Workbook)xlWorkbook1).Close();
            if (Marshal.IsComObject(xlWorkbook1)) Marshal.ReleaseComObject(xlWorkbook1);
            xlApp1.Quit();
            if (Marshal.IsComObject(xlApp1)) Marshal.ReleaseComObject(xlApp1);

            Process proc1 = new Process();
            proc1.StartInfo.FileName = "excel";
            proc1.StartInfo.Arguments = "\"" + xlsFile1 + "\"";
            proc1.Start();

            string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " -এর দাগের তথ্য (ডাটা) Excel File -এ সংরক্ষণ করা হয়েছে।", null);
        }

        private void DgvMapFileInfo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the edit in the file grid and is marked handled so the selection stays
            // on the row.
            if (e.Key == Key.Return)
            {
                dgvMapFileInfo.CommitEdit(DataGridEditingUnit.Cell, false);
                dgvMapFileInfo.CommitEdit(DataGridEditingUnit.Row, false);
                e.Handled = true;
            }
        }

        private void DgvMapFileInfo_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter shows the selected file, as a double-click does.
            if (e.Key == Key.Return)
                DgvMapFileInfo_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Shows a listed file. The stored name minus its first four characters (the Map_ prefix)
        /// is the name under either map folder. With SFTP on, the file is first downloaded to the
        /// temp folder; an image is then deleted from there, while a PDF is kept because the viewer
        /// reads it from the path. A missing file shows the fallback image.
        /// </summary>
        private void DgvMapFileInfo_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvMapFileInfo.Items.Count == 0) return;
            if (dgvMapFileInfo.SelectedIndex < 0) dgvMapFileInfo.SelectedIndex = 0;
            int index1 = dgvMapFileInfo.SelectedIndex;
            uimLisLandInfo.MapFileListViewItem item1 = MapFileList[index1];
            string fileName1 = item1.mapfilename.Substring(4);
            string localFile1 = mappath1 + fileName1;
            string fileExt1 = "." + item1.mapfiletype.Trim();
            ucMap1.Visibility = Visibility.Visible;
            wfhPDFViewer1.Visibility = Visibility.Collapsed;
            if (chkFtpPathselect.IsChecked == true)
            {
                DownloadFileFTP(fileName1);
                if (!File.Exists(tempFilePath))
                    ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
                else
                {
                    SetmapImageSource(tempFilePath, fileExt1);
                    if (fileExt1 != ".PDF") File.Delete(tempFilePath);
                }
            }
            else
            {
                if (!File.Exists(localFile1))
                    ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
                else
                    SetmapImageSource(localFile1, fileExt1);
            }
        }

        /// <summary>
        /// Removes a listed file after a Yes answer. Remote deletion reports false when the path is
        /// not found, while a local File.Delete does not raise for a missing file, so local removal
        /// counts as done. When the file was not found, the user decides whether to drop only the
        /// list entry; the reduced list is then sent, the viewers reset and the removal logged.
        /// </summary>
        private void BtnRemoveMapFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgvMapFileInfo.SelectedIndex < 0) return;
                uimLisLandInfo.MapFileListViewItem item1 = (uimLisLandInfo.MapFileListViewItem)dgvMapFileInfo.SelectedItem;
                string fileName1 = item1.mapfilename.Trim();
                string filenum1 = item1.mapfilenum;
                MessageBoxResult msgResult1 = Xceed.Wpf.Toolkit.MessageBox.Show("আপনি কি [" + item1.slnum + " (" + filenum1 + ") " + fileName1 + "] ফাইলটি স্থায়ীভাবে মুছে ফেলতে চান?",
                    WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (msgResult1 != MessageBoxResult.Yes) return;

                string rsnum1 = cmbRSNum.SelectedValue.ToString();
                string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
                string shetnum1 = autoSheetSearch.SelectedValue.ToString();
                bool useFtp1 = (chkFtpPathselect.IsChecked == true);
                string filePath1 = (useFtp1 ? mappath2 : mappath1) + fileName1.Substring(4);
                bool deleted1 = false;
                if (useFtp1)
                {
                    deleted1 = DeleteFTPfile(fileName1.Substring(4));
                }
                else
                {
                    File.Delete(filePath1);
                    deleted1 = true;
                }
                if (!deleted1)
                {
                    MessageBoxResult msgResult2 = Xceed.Wpf.Toolkit.MessageBox.Show(item1.slnum + " (" + filenum1 + ") " + fileName1 + "\nফাইলটি পাওয়া যায় নাই। কেবলমাত্র টেবিলে রেকর্ডটি কি মুছে ফেলতে চান?",
                        WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                    if (msgResult2 != MessageBoxResult.Yes) return;
                }
                dgvMapFileInfo.ItemsSource = null;
                MapFileList = MapFileList.FindAll(x => x.mapfilenum.Trim() != filenum1).ToList();
                dgvMapFileInfo.ItemsSource = MapFileList;
                SaveMapFilesInfoIntoDatabase(rsnum1, unitcod1, shetnum1);
                ucPdf1.axAcroPDF1.src = "";
                ucMap1.MapImg1.Source = ucMap1.MapImg1NS.Source;
                ucMap1.Visibility = Visibility.Visible;
                wfhPDFViewer1.Visibility = Visibility.Collapsed;
                ucMap1.slider1.Value = 1;
                string shetnumb1 = AppCustomFunctions.UnicodeNumEng2Ban(shetnum1);
                if (WpfProcessClass.AppUserLogLevel > 0)
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", ZilaThanaMouzaName1 + " -এর ম্যাপ সিট নং-" + shetnumb1 + " -এর ম্যাপের ফাইল \"" + fileName1 + "\" স্থায়ীভাবে মুছে ফেলা হয়েছে।", null);
                Xceed.Wpf.Toolkit.MessageBox.Show("ফাইলটি স্থায়ীভাবে মুছে ফেলা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
            catch (Exception exp)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Mouza.Map.Inf-1: " + exp.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Connects, refreshes mappath2 and deletes the named file in the remote map folder. Only a
        /// missing path becomes false; any other error reaches the caller's catch block.
        /// </summary>
        private bool DeleteFTPfile(string filename)
        {
            try
            {
                using SftpClient sftp1 = (port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password));
                sftp1.Connect();
                mappath2 = sftp1.WorkingDirectory + FolderDir;
                sftp1.DeleteFile(mappath2 + filename);
                sftp1.Disconnect();
                return true;
            }
            catch (Renci.SshNet.Common.SftpPathNotFoundException)
            {
                return false;
            }
        }

        private void BtnUpdateMapFileList_Click(object sender, RoutedEventArgs e)
        {
            // Sends the current file list for the selected sheet, including any remarks edited in
            // the grid; with no sheet nothing happens.
            if (autoSheetSearch.SelectedValue == null) return;
            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string shetnum1 = autoSheetSearch.SelectedValue.ToString();
            SaveMapFilesInfoIntoDatabase(rsnum1, unitcod1, shetnum1);
            Xceed.Wpf.Toolkit.MessageBox.Show("ম্যাপের ছবির বিবরণী সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Opens the current map in a separate window 1200 wide. An image gets a new image viewer
        /// with the same ImageSource; a PDF gets a new viewer on the same path, hosted in a
        /// WindowsFormsHost. If neither visibility state matches, nothing opens.
        /// </summary>
        private void btnShowWin_Click(object sender, RoutedEventArgs e)
        {
            if (ucMap1.Visibility == Visibility.Visible && wfhPDFViewer1.Visibility == Visibility.Collapsed)
            {
                UserControls.XctkMapImageViewer mapViewer1 = new UserControls.XctkMapImageViewer();
                mapViewer1.Width = 1200;
                mapViewer1.MapImg1.Source = ucMap1.MapImg1.Source;
                LandSurveyWpf.General.AppChildWindow childWin1 = new LandSurveyWpf.General.AppChildWindow(mapViewer1, "", "");
                childWin1.Show();
            }
            else if (ucMap1.Visibility == Visibility.Collapsed && wfhPDFViewer1.Visibility == Visibility.Visible)
            {
                UserControls.PDFViewerControl1 pdfViewer1 = new UserControls.PDFViewerControl1();
                pdfViewer1.Width = 1200;
                pdfViewer1.axAcroPDF1.src = ucPdf1.axAcroPDF1.src;
                System.Windows.Forms.Integration.WindowsFormsHost wfHost1 = new System.Windows.Forms.Integration.WindowsFormsHost();
                wfHost1.Child = pdfViewer1;
                LandSurveyWpf.General.AppChildWindow childWin2 = new LandSurveyWpf.General.AppChildWindow();
                childWin2.UcGrid1.Children.Add(wfHost1);
                childWin2.Show();
            }
        }

        private void TxtLandUse_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing the land-use box shows the pick list filtered by the box's text; typing
            // filters it again.
            GridList.Visibility = Visibility.Visible;
            FilterLandUseCode(txtLandUse.Text.Trim());
        }

        private void TxtLandUse_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterLandUseCode(txtLandUse.Text.Trim());
        }

        /// <summary>
        /// Copies the chosen land-use entry into the box (description), its Tag (code) and the two
        /// labels. When called with a sender, it also closes the list and moves focus to the area
        /// box.
        /// </summary>
        private void lstItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lstItem.ItemsSource == null) return;
            AppReportClasses.RptLandUseList1 luItem1 = (AppReportClasses.RptLandUseList1)lstItem.SelectedItem;
            if (luItem1 == null) return;
            txtLandUse.Text = luItem1.ludesc.Trim();
            txtLandUse.Tag = luItem1.lucode;
            lblLUType1.Content = luItem1.mluname;
            lblLUType2.Content = luItem1.lutype;
            if (sender != null)
            {
                GridList.Visibility = Visibility.Collapsed;
                txtTPlotArea.Focus();
            }
        }

        /// <summary>
        /// Filters LandUseCategoryList to entries whose description contains the text after its
        /// digits become Bengali, sorted by luname. An empty text matches every entry.
        /// </summary>
        private void FilterLandUseCode(string ludesc1)
        {
            lstItem.ItemsSource = null;
            ludesc1 = AppCustomFunctions.UnicodeNumEng2Ban(ludesc1);
            lstItem.ItemsSource = WpfProcessClass.LandUseCategoryList.FindAll(x => x.ludesc.Contains(ludesc1)).OrderBy(x => x.luname).ToList();
        }

        private void lstItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
                lstItem_MouseDoubleClick(sender, null);
        }

        private void stkpPlotNumEntry2_GotFocus(object sender, RoutedEventArgs e)
        {
            // Moving focus into the plot entry panel hides the land-use pick list.
            GridList.Visibility = Visibility.Collapsed;
        }
    }
}
