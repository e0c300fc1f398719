/*
 * A WPF user control for entering and editing a khatian record. On first load it clears its
 * contents, hides controls the signed-in user has no rights to, fills combo boxes from shared
 * lists, loads the survey list, and fixes the khatian status to the step passed to the
 * constructor. District, thana and mouza autocompletes cascade into labels and further checks. A
 * single button switches the form between picking a khatian and entering its details, with the
 * button's caption holding which mode is active. Two input filters limit text boxes to Latin or
 * Bengali digits and dots.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;

using LandSurveyCal;
using static LandSurveyCal.AppReportClasses;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppCustomClasses.UserInterfaceAuth;


using LandSurveyUil;
using static LandSurveyUil.uimLisGeneral;
using static LandSurveyUil.uimLisLandInfo;

using LandSurveyWpf.UserControls;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101 : UserControl
    {
        /// <summary>
        /// WaitOne(0) returns at once without blocking, so this reads true only while _pauseEvent
        /// is reset; it starts signalled, so nothing is paused at first.
        /// </summary>
        private bool BwIsPaused { get { return !_pauseEvent.WaitOne(0); } }
        private bool FrmInitialized = false;
        private String ZilaThanaMouzaName1 = "";

        private String SelectedRsNum1 = "XXXX", SelectedUnitCode1 = "XXXXXXXXX", SelectedKhtStatus1 = "XXXXXXXXXXX";
        private List<RptKhatianList1> KhatianTransList1 = new List<RptKhatianList1> { };

        private List<RptSurveyInfo01> SurveyList1 = new List<RptSurveyInfo01> { };
        private List<AreaListViewItem> SurveyThanaAreaList = new List<AreaListViewItem> { }, MouzaAreaList = new List<AreaListViewItem> { };
        private List<KhatOwnerListViewItem> KhatOwnerList1 = new List<KhatOwnerListViewItem> { };
        private List<KhatPlotListViewItem> KhatPlotList1 = new List<KhatPlotListViewItem> { };
        private List<MapSheetInfoList> MapSheetInfoList1 = new List<MapSheetInfoList> { };
        private BackupsOfKahtInfo BackupsOfKahtInfo1 = new BackupsOfKahtInfo { };

        private List<KhatOwnerListViewItem> BkpKhatOwnerList1 = new List<KhatOwnerListViewItem> { }, BkpKhatOwnerList2 = new List<KhatOwnerListViewItem> { }, BkpKhatOwnerList3 = new List<KhatOwnerListViewItem> { };
        private List<KhatPlotListViewItem> BkpKhatPlotList1 = new List<KhatPlotListViewItem> { }, BkpKhatPlotList2 = new List<KhatPlotListViewItem> { }, BkpKhatPlotList3 = new List<KhatPlotListViewItem> { };
        private List<UserKhatListViewItem> UserKhatList1 = new List<UserKhatListViewItem> { };

        private BackgroundWorker bgWorker1 = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private ManualResetEvent _shutdownEvent = new ManualResetEvent(false);
        private ManualResetEvent _pauseEvent = new ManualResetEvent(true);
        private Boolean BwIsStarted = false;
        private uimLisGeneral uimGen1 = new uimLisGeneral();
        private uimLisLandInfo uimLinf1 = new uimLisLandInfo();
        /// <summary>
        /// Reading element 0 assumes at least one signed-in user exists when the control is
        /// constructed; these three values are copied once at that point.
        /// </summary>
        private String usrid1 = WpfProcessClass.SignedInUserList[0].rescode;
        private String usrses1 = WpfProcessClass.SignedInUserList[0].sessionID;
        private String termid1 = WpfProcessClass.SignedInUserList[0].terminalID;
        private DateTime rowtime1 = DateTime.Now;
        /// <summary>
        /// EntryEditStep1 comes from the constructor and decides the fixed status index, column
        /// visibility, the reassign button and the special-edit panel.
        /// </summary>
        private int EntryEditStep1 = 0, ActualKhatStep1 = 0;//Initialization to Primary Entry Step
        private string[] ForColor = new string[] { "DarkBlue", "Red", "Maroon", "DarkViolet", "Black", "Black" };
        private bool IsEntryEditBlockd = false;
        private String MouzaEntryStatus = "চলমান";

        public frmEntryKhatian101()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Step1 must be set before Loaded runs, because ActivateAuthObjects and Objects_On_Init
        /// both read EntryEditStep1.
        /// </summary>
        public frmEntryKhatian101(int Step1)
        {
            InitializeComponent();
            EntryEditStep1 = Step1;
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;
        }

        /// <summary>
        /// WPF can raise Loaded again each time the control is re-added to the visual tree, so the
        /// FrmInitialized guard keeps the worker event handlers from being subscribed twice and the
        /// lists from being rebuilt.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;

            //This portion of code will executed only once for first initialization,
            //This portion of code will not executed every time when UserControl will be reloaded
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
            // Find returns null when the user's permission list has no entry for this UI code, and
            // then the control is collapsed.
            if (WpfProcessClass.SignedInUserAuthList.Find(x => x.uicode == "WPF_frmEntryKhatian101_btnKhatListDelete") == null) { this.btnKhatListDelete.Visibility = Visibility.Collapsed; };
            if (WpfProcessClass.SignedInUserAuthList.Find(x => x.uicode == "WPF_frmEntryKhatian101_chkSpecialEdit") == null) { this.stkpSpecialEdit.Visibility = Visibility.Collapsed; };
            // Even with permission, the special-edit panel stays only for steps 2 and 5, so this
            // check must run after the permission check above.
            if (this.stkpSpecialEdit.Visibility == Visibility.Visible && (EntryEditStep1 != 2 && EntryEditStep1 != 5)) this.stkpSpecialEdit.Visibility = Visibility.Collapsed;//This control will visible in 'Final OK' & 'Publish OK' mode
        }

        /// <summary>
        /// Collapsed frees the panel's layout space, and disabling it as well blocks keyboard
        /// access to its controls.
        /// </summary>
        private void PanelVisible(StackPanel _stkp1, Boolean _isVisible)
        { _stkp1.Visibility = (_isVisible == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed); _stkp1.IsEnabled = _isVisible; }

        private void Objects_On_Init()
        {
            bgWorker1.ProgressChanged += new ProgressChangedEventHandler(this.bgWorker1_ProgressChanged);
            bgWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgWorker1_RunWorkerCompleted);

            GetSurveyInformation();
            chkPrevKhatList.IsChecked = false;
            PanelVisible(stkpKhatEntry, false);
            PanelVisible(stkpKhatList, false);

            txtSlNum1n.Visibility = Visibility.Hidden;
            txtSlNum1p.Visibility = Visibility.Hidden;
            chkSpecialEdit.IsChecked = false;

            this.btnEditOwner.IsEnabled = false;
            this.btnEditPlot.IsEnabled = false;

            this.cmbLanType.Items.Clear();
            foreach (LandTypeListViewItem csi1 in WpfProcessClass.LandTypeCategoryList)
            {
                // The display text is the land type description and the Tag holds its code, so
                // code that reads the selection should use Tag.
                this.cmbLanType.Items.Add(new ComboBoxItem() { Content = csi1.ltdesc, Tag = csi1.ltcode });
            };

            //Land Type Filtering Start-----
            this.cmbLanTypeFilter.Items.Clear();
            // Unlike cmbLanType, the filter gets a leading blank item tagged "00" so the user can
            // choose no land-type filter.
            this.cmbLanTypeFilter.Items.Add(new ComboBoxItem() { Content = "", Tag = "00" });
            foreach (LandTypeListViewItem csi1 in WpfProcessClass.LandTypeCategoryList)
            {
                this.cmbLanTypeFilter.Items.Add(new ComboBoxItem() { Content = csi1.ltdesc, Tag = csi1.ltcode });
            };
            //Land Type Filtering End-----

            //Khatian Status Filtering Start-----
            this.cmbKhatStatus.IsEnabled = false;
            // The combo is disabled and its index is tied to the step, so it needs at least
            // EntryEditStep1 + 1 items. Setting the index also triggers the foreground copy in
            // CmbKhatStatus_SelectionChanged.
            this.cmbKhatStatus.SelectedIndex = EntryEditStep1;
            this.stkpThana.Visibility = Visibility.Visible;
            this.btnReasignKhat.Visibility = EntryEditStep1 == 2 ? Visibility.Visible : Visibility.Collapsed;
            // Column 1 shows only from step 2 upward. Column 8 is hidden in steps 2 and 5, the
            // same steps that allow special edit.
            this.dgvKhatList.Columns[1].Visibility = EntryEditStep1 >= 2 ? Visibility.Visible : Visibility.Collapsed;
            this.dgvKhatList.Columns[8].Visibility = (EntryEditStep1 == 2 || EntryEditStep1 == 5) ? Visibility.Collapsed : Visibility.Visible;
            //Khatian Status Filtering End-----

            this.GridProgressBar.Visibility = Visibility.Collapsed;
        }

        private void GetSurveyInformation()
        {
            ProcessAccessParams pap1 = uimLinf1.SetParamForSurveyPrimaryInfo(WpfProcessClass.AppComCode, "%");
            // If the query yields no DataSet, the method returns and the previous survey list and
            // combo source stay as they were.
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(pap1, "CLASS"); if (ds1 == null) return;
            this.SurveyList1.Clear();
            int slnum1 = 1;
            foreach (DataRow r1 in ds1.Tables[0].Rows)
            {
                this.SurveyList1.Add(new RptSurveyInfo01
                {
                    slnum = AppCustomFunctions.UnicodeNumEng2Ban(slnum1.ToString()) + ".",
                    rsnum = r1["rsnum"].ToString(),
                    rsnumb = AppCustomFunctions.UnicodeNumEng2Ban(r1["rsnum"].ToString()),
                    rsname = r1["rsname"].ToString(),
                    rsdesc = r1["rsdesc"].ToString(),
                    rsstatus = r1["rsstatus"].ToString(),
                });
                slnum1++;
            }

            // The descending sort compares rsnum as strings, not numbers, and the sorted list
            // replaces the field before it is bound to cmbRSNum.
            this.SurveyList1 = this.SurveyList1.OrderByDescending(x => x.rsnum).ToList();
            cmbRSNum.ItemsSource = SurveyList1;
        }

        private void autoSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            String _uid1 = ((MenuItem)sender).Uid.ToString();
            // The menu item's Uid picks the target: "District", "Thana", or any other value for
            // the mouza box.
            AutoComplete autoSearch1 = _uid1 == "District" ? autoDistSearch : _uid1 == "Thana" ? autoThanaSearch : autoMouzaSearch;
            // The source list is set before SelectedValue so the value (the area code in the
            // item's Tag) can be matched within that list.
            autoSearch1.ItemsSource = _uid1 == "District" ? WpfProcessClass.DistrictAreaList : _uid1 == "Thana" ? WpfProcessClass.ThanaAreaList : MouzaAreaList;
            autoSearch1.SelectedValue = ((MenuItem)sender).Tag.ToString().Trim();
            autoSearch1.ToolTip = ((MenuItem)sender).Header.ToString().Trim();
        }

        private void AutoAreaSearch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            String _name1 = ((AutoComplete)sender).Name.ToString();
            // The THANA or MOUZA token is only used in the else branch. Any control besides the
            // district and mouza boxes falls through to that branch.
            String _uid1 = _name1 == "autoDistSearch" ? "DISTRICT" : _name1 == "autoThanaSearch" ? "THANA" : "MOUZA";

            if (_name1 == "autoDistSearch")
            {
                if (autoDistSearch.SelectedValue == null) return;
                // A new district empties the thana, mouza and sheet choices so they cannot hold
                // entries from the old district.
                autoThanaSearch.SelectedValue = null; autoMouzaSearch.SelectedValue = null; autoSheetSearch.SelectedValue = null;

                // The division code is the district code's first two characters plus seven zeros,
                // for example "12…" gives "120000000". The code needs at least two characters or
                // Substring throws.
                String _tag1v = autoDistSearch.SelectedValue.ToString().Substring(0, 2) + "0000000";
                List<AreaListViewItem> _lis1 = WpfProcessClass.DivisionAreaList.FindAll(x => x.unitcod == _tag1v);
                if (_lis1.Count > 0)
                {
                    lblDiviName.Content = _lis1[0].unitdesc1; lblDiviName.Tag = _lis1[0].unitcod;
                }
            }
            else if (_name1 == "autoMouzaSearch")
            {
                if (autoMouzaSearch.SelectedValue == null) return;
                String _tag1 = autoMouzaSearch.SelectedValue.ToString();
                List<AreaListViewItem> _lis1 = MouzaAreaList.FindAll(x => x.unitcod == _tag1);
                if (_lis1.Count > 0)
                {
                    // Characters 7 to 9 of the mouza code are shown as the thana code in Bengali
                    // digits, so the mouza code needs at least nine characters.
                    lblThanaCode.Content = AppCustomFunctions.UnicodeNumEng2Ban(_lis1[0].unitcod.Substring(6, 3));
                    lblReSaNum.Content = AppCustomFunctions.UnicodeNumEng2Ban(_lis1[0].resanum.Trim());
                };
            }
            else
            {
                ValidateAreaSelection(_uid1);
            };
        }

        private void BtnNewNext_Click(object sender, RoutedEventArgs e)
        {
            // The caption text is the only record of the mode, so any change to either caption
            // string must be made in both places in this method.
            if (this.btnNewNext.Content.ToString() == "অন্য খতিয়ান নির্বাচন করা হোক")
            {
                CleanAllContentsInfo();
                stkpKhatSelect.IsEnabled = true;
                PanelVisible(stkpKhatEntry, false);
                chkPrevKhatList.IsEnabled = true;
                // The list panel's visibility and the print panel follow the previous-list
                // checkbox when returning to selection mode.
                stkpKhatList.Visibility = chkPrevKhatList.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
                PanelVisible(stkpPrint, chkPrevKhatList.IsChecked == true);

                this.btnNewNext.Content = "এই খতিয়ান নির্বাচন করা হোক";
            }
            else
            {
                if (!ValidateAreaSelection("ALL")) return;
                // Both the area check and the khatian lookup must succeed before the form locks
                // the selection panel and opens entry.
                if (ShowIndividualKhatianInfo() == false) return;

                stkpKhatSelect.IsEnabled = false;
                PanelVisible(stkpKhatEntry, true);
                PanelVisible(stkpPrint, true);
                this.btnNewNext.Content = "অন্য খতিয়ান নির্বাচন করা হোক";

                ZilaThanaMouzaName1 = cmbRSNum.Text.Trim() + ", বিভাগ : " + lblDiviName.Content.ToString().Trim() + ", জেলা : " + autoDistSearch.Text.Trim() + ", থানা : " + autoThanaSearch.Text.Trim() + ", মৌজা : " + autoMouzaSearch.Text.Trim();
                String _pr1 = (chkSpecialEdit.IsChecked == true ? "প্রকাশনা স্তরে বিশেষ সংশোধন - " : "");
                // Converting to Latin digits and back to Bengali makes the number consistent, so
                // mixed input such as "১2" becomes "১২" in the log text.
                String txtKhtnum1e = AppCustomFunctions.UnicodeNumBan2Eng(this.txtKhtNum.Text.Trim());
                String txtKhtnum1b = AppCustomFunctions.UnicodeNumEng2Ban(txtKhtnum1e);
                // A log entry is written only when the user log level is above zero.
                if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", _pr1 + ZilaThanaMouzaName1 + " -এর " + cmbKhatStatus.Text.Trim() + " খতিয়ান নম্বর - " + txtKhtnum1b + " -এর তথ্য সংযোজন/সাবিমট প্রক্রিয়া শুরু করা হয়েছে।", null);
            };
        }

        private void CmbKhatStatus_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The combo's text takes the colour of the chosen item, so each status shows in its
            // own colour.
            cmbKhatStatus.Foreground = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Foreground;
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.]+"); //regex that matches disallowed text
            // Setting Handled rejects the typed text if it holds any character other than the
            // ASCII digits 0–9 or a dot.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void BanNumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The Bengali version allows only the digits ০ to ৯ and a dot, so Latin digits typed
            // here are rejected.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^০-৯.]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
