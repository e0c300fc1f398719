/*
 * Lets the user pick a survey, narrow the area down through district, thana and mouza pickers,
 * filter khatians by number, status, owner, plot and land type, and then view or print one khatian
 * as a report. GetSurveyInformation fills the survey combo once, on the first Loaded. Choosing a
 * survey loads SurveyThanaAreaList, which limits the district and thana choices. Giving the mouza
 * box focus fetches MouzaAreaList for the chosen thana. BtnFindResult_Click fills three grids from
 * one query, and ShowOwnerPlotView01 keeps their selections on the same khatian. btnGenerate_Click
 * passes the selected khatian row to ViewPrintKhatian01, which builds the report and either prints
 * it or shows it.
 */
#pragma warning disable CS0618
#pragma warning disable CS0619

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using Microsoft.Reporting.WinForms;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;
using LandSurveyUil;
using static LandSurveyUil.uimLisGeneral;
using LandSurveyRpt.LandInfo;
using Xceed.Wpf.Toolkit;
using LandSurveyWpf.UserControls;


namespace LandSurveyWpf.LandInfo
{
    /// <summary>
    /// frmreportkhatian102.xaml -এর জন্য ইন্টার্যাকশন লজিক
    /// </summary>
    public partial class frmReportKhatian102 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Guards the one-time setup in UserControl_Loaded, because WPF raises Loaded again each
        /// time the control re-enters the visual tree; without it, the survey and land-type lists
        /// would be reloaded.
        /// </summary>
        private bool FrmInitialized = false;
        /// <summary>
        /// Survey rows bound to cmbRSNum; GetSurveyInformation rebuilds the list and then replaces
        /// it with a sorted copy.
        /// </summary>
        private List<RptSurveyInfo01> SurveyList1 = new List<RptSurveyInfo01>();
        /// <summary>
        /// Area rows for the currently selected survey, replaced on every survey change; districts
        /// are offered only if some row's unitcod1 equals their code, and thanas only if some row's
        /// unitcod equals theirs.
        /// </summary>
        private List<AreaListViewItem> SurveyThanaAreaList = new List<AreaListViewItem>();
        /// <summary>
        /// Mouzas for the selected survey and thana; AutoMouzaSearch_GotFocus clears and refetches
        /// it, and both the mouza context menu and the mouza pattern search read from it.
        /// </summary>
        private List<AreaListViewItem> MouzaAreaList = new List<AreaListViewItem>();

        /// <summary>
        /// The three tables of the last search, bound to dgvKhatList, dgvOwner and dgvPlot;
        /// ShowOwnerPlotView01 looks up row indexes in these same instances, so they must stay the
        /// grids' ItemsSource.
        /// </summary>
        private List<RptKhtSearch01a> KhatSearchList1a = new List<RptKhtSearch01a>();
        private List<RptKhtSearch01b> KhatSearchList1b = new List<RptKhtSearch01b>();
        private List<RptKhtSearch01c> KhatSearchList1c = new List<RptKhtSearch01c>();


        /// <summary>
        /// Builds the ProcessAccessParams for every query this control sends through
        /// WpfProcessClass.GetLmsDataSet.
        /// </summary>
        uimLisLandInfo uimLinf1 = new uimLisLandInfo();

        public frmReportKhatian102()
        {
            this.InitializeComponent();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Returning in design mode keeps the designer from running the queries that
            // Objects_On_Init starts.
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }

            if (!this.FrmInitialized)
            {
                FrmInitialized = true;

                CleanAllContentsInfo();
                ActivateAuthObjects();
                Objects_On_Init();
            }
        }

        private void Objects_On_Init()
        {
            // Loads surveys first, then fills the land-type combo from the shared category list.
            this.GetSurveyInformation();

            this.cmbLanType.Items.Clear();
            // The blank first item carries Tag "00", which BtnFindResult_Click turns into the "%"
            // filter, so choosing it means any land type.
            this.cmbLanType.Items.Add(new ComboBoxItem { Content = "", Tag = "00" });
            foreach (LandTypeListViewItem lt1 in WpfProcessClass.LandTypeCategoryList)
                this.cmbLanType.Items.Add(new ComboBoxItem { Content = lt1.ltdesc, Tag = lt1.ltcode });
        }

        private void ActivateAuthObjects()
        {
        }

        private void CleanAllContentsInfo()
        {
        }

        private void GetSurveyInformation()
        {
            // "%" goes in the filter position, the same token BtnFindResult_Click puts in place of
            // empty filters.
            ProcessAccessParams processAccessParams = uimLinf1.SetParamForSurveyPrimaryInfo(WpfProcessClass.AppComCode, "%");
            DataSet ResultDataSet = WpfProcessClass.GetLmsDataSet(processAccessParams, "CLASS");
            // A null result leaves the previous SurveyList1 and the combo's items as they were.
            if (ResultDataSet == null) { return; }

            SurveyList1.Clear();

            // Serial numbers 1, 2, 3 are turned into Bangla digits with a trailing dot. They are
            // assigned before the sort below, so slnum follows the query's row order, not the
            // order shown in the combo.
            int iSlCounter = 1;
            foreach (DataRow dr in ResultDataSet.Tables[0].Rows)
            {

                // rsnumb keeps a Bangla-digit copy of rsnum for display, while rsnum stays in
                // Latin digits for comparisons and queries.
                SurveyList1.Add(new RptSurveyInfo01
                {
                    slnum = AppCustomFunctions.UnicodeNumEng2Ban(iSlCounter.ToString()) + ".",

                    rsnum = dr["rsnum"].ToString(),
                    rsnumb = AppCustomFunctions.UnicodeNumEng2Ban(dr["rsnum"].ToString()),
                    rsname = dr["rsname"].ToString(),
                    rsdesc = dr["rsdesc"].ToString(),
                    rsstatus = dr["rsstatus"].ToString()
                });

                iSlCounter++;
            }

            // Sorts rsnum as strings, not numbers; for example, descending order puts "9" before
            // "10".
            SurveyList1 = SurveyList1.OrderByDescending(x => x.rsnum).ToList();

            // The surveys' key is read back later through cmbRSNum.SelectedValue, both when
            // loading areas and when searching.
            this.cmbRSNum.ItemsSource = SurveyList1;
        }

        private void CmbRSNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new survey invalidates every area pick and the khatian number typed for the old
            // one, so they are cleared before its areas load.
            this.autoDistSearch.SelectedValue = null;
            this.autoThanaSearch.SelectedValue = null;
            this.autoMouzaSearch.SelectedValue = null;

            txtKhtNum.Text = "";

            // The division label is refilled only when a district is selected in
            // AutoAreaSearch_SelectionChanged.
            this.lblDiviName.Content = "";
            this.lblDiviName.Tag = "";

            // Assumes a survey is selected; the value is sent as the survey key for the thana list
            // query.
            string Rs1 = cmbRSNum.SelectedValue.ToString();


            ProcessAccessParams processAccessParams = uimLinf1.SetParamForSurveyThanaInfoList(WpfProcessClass.CompInfList[0].comcod, Rs1);
            DataSet ResultDataSet = WpfProcessClass.GetLmsDataSet(processAccessParams, "CLASS");
            if (ResultDataSet == null) { return; }

            // Replaces the survey's area list; if the query returns null, the list from the
            // previous survey stays in use.
            SurveyThanaAreaList = AppCustomFunctions.DataTableToList<AreaListViewItem>(ResultDataSet.Tables[0]);
        }


        private void CmbKhatStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the chosen item's Foreground so the closed combo shows the selected status in
            // that item's colour.
            cmbKhatStatus.Foreground = ((ComboBoxItem)cmbKhatStatus.SelectedItem).Foreground;
        }

        private void AutoDistSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            // Only the length of "00" matters: two characters pick the district branch of
            // GetAreaNameList, which never compares the value.
            string Tag1 = "00";

            // An empty pattern cancels binding rather than listing every district.
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, Tag1);

            // Typing drops the tooltip that a context-menu pick set, since the shown name may no
            // longer match.
            autoDistSearch.ToolTip = null;
        }

        /// <summary>
        /// Picks the area level from the length of tag1: 2 means district, 4 means thanas whose
        /// code starts with that district prefix, and 6 means mouzas whose code starts with that
        /// thana prefix. Any other length returns an empty collection.
        /// </summary>
        private ObservableCollection<AreaListViewItem> GetAreaNameList(string Pattern, string tag1)
        {
            // Latin digits in the pattern become Bangla digits before matching against unitdesc1;
            // for example, a typed "12" is matched as the Bangla-digit form of 12.
            Pattern = AppCustomFunctions.UnicodeNumEng2Ban(Pattern);

            //-------------------------------------

            ObservableCollection<AreaListViewItem> thanaZilaList = new ObservableCollection<AreaListViewItem>();

            switch (tag1.Length)
            {
                //District
                case 2:
                    // Take(100) runs before OrderBy, so with more than 100 matches the result is
                    // the first 100 in source order, sorted by unitnam, not the alphabetically
                    // first 100.
                    thanaZilaList = new ObservableCollection<AreaListViewItem>((from x in WpfProcessClass.DistrictAreaList
                                                                                where x.unitdesc1.Trim().Contains(Pattern.Trim())
                                                                                select x).Take(100).OrderBy(y => y.unitnam));
                    // Keeps only districts that have at least one area row in the selected survey,
                    // matched on unitcod1.
                    thanaZilaList = new ObservableCollection<AreaListViewItem>(
                        from x in thanaZilaList
                        where (from y in SurveyThanaAreaList where y.unitcod1 == x.unitcod select y).Any()
                        select x);
                    break;

                //Thana
                case 4:
                    // A thana belongs to the district when its first four code characters equal
                    // tag1, e.g. tag1 "1234" admits thana codes beginning "1234".
                    thanaZilaList = new ObservableCollection<AreaListViewItem>((from x in WpfProcessClass.ThanaAreaList
                                                                                where x.unitcod.Substring(0, 4) == tag1.Substring(0, 4)
                                                                               && x.unitdesc1.Trim().Contains(Pattern.Trim())
                                                                                select x).Take(100).OrderBy(y => y.unitnam));
                    // Keeps only thanas that appear in the selected survey's area list with the
                    // same unitcod.
                    thanaZilaList = new ObservableCollection<AreaListViewItem>(
                        from x in thanaZilaList
                        where (from y in SurveyThanaAreaList where y.unitcod == x.unitcod select y).Any()
                        select x);
                    break;

                //Mouza
                case 6:
                    // No survey filter is applied here, because MouzaAreaList was already fetched
                    // for the selected survey and thana.
                    thanaZilaList = new ObservableCollection<AreaListViewItem>((from x in MouzaAreaList
                                                                                where x.unitcod.Substring(0, 6) == tag1.Substring(0, 6)
                                                                               && x.unitdesc1.Trim().Contains(Pattern.Trim())
                                                                                select x).Take(100).OrderBy(y => y.unitnam));
                    break;

                // Lengths 9, 3 and 5, like any other length not handled above, leave the list
                // empty.
                case 9:
                    break;


                case 3:
                    break;

                case 5:
                    break;
            }
            

            return thanaZilaList;
        }


        /// <summary>
        /// Shared by every area context-menu item; the item's Uid picks the target box, and any Uid
        /// other than "District" or "Thana" targets the mouza box.
        /// </summary>
        private void autoSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            string Uid = ((MenuItem)sender).Uid.ToString();

            AutoComplete autoSearch = Uid == "District" ? autoDistSearch : (Uid == "Thana" ? autoThanaSearch : autoMouzaSearch);

            // The box gets the whole list for its level before the code from the item's Tag
            // becomes its SelectedValue, so the value is resolved against that list rather than
            // against the last pattern results.
            autoSearch.ItemsSource = Uid == "District" ? WpfProcessClass.DistrictAreaList : (Uid == "Thana" ? WpfProcessClass.ThanaAreaList : MouzaAreaList);
            autoSearch.SelectedValue = ((MenuItem)sender).Tag.ToString().Trim();
            // Shows the chosen name as a tooltip; the PatternChanged handlers clear it once the
            // user types.
            autoSearch.ToolTip = ((MenuItem)sender).Header.ToString().Trim();
        }

        private void AutoThanaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // The menu is rebuilt on every focus, so it always reflects the current district and
            // survey.
            autoThanaSearch.ContextMenu.Items.Clear();

            // Clears thana and mouza when the current thana does not start with the selected
            // district's four-character prefix.
            this.ValidateAreaSelection("DISTRICT");

            if (autoDistSearch.SelectedValue == null) { return; }
            // A mouza chosen under an earlier thana no longer applies once the thana may change.
            this.autoMouzaSearch.SelectedValue = null;

            // The district's first four characters are the prefix shared by all of its thana
            // codes.
            string dist1 = autoDistSearch.SelectedValue.ToString().Substring(0, 4);

            List<AreaListViewItem> ThanaList = (from x in WpfProcessClass.ThanaAreaList
                                                where x.unitcod.Substring(0, 4) == dist1
                                                orderby x.unitnam
                                                select x).ToList();
                                   

            foreach (AreaListViewItem thana1 in ThanaList)
            {
                // Only thanas present in the selected survey's area list are offered.
                if((from x in SurveyThanaAreaList where x.unitcod == thana1.unitcod select x).ToList().Count > 0)
                {
                    var item = new MenuItem
                    {
                        Header = thana1.unitdesc1.Trim(),
                        Tag = thana1.unitcod,
                        Uid = "Thana"
                    };
                    item.Click += autoSearch_ContextMenu_MouseClick;
                    autoThanaSearch.ContextMenu.Items.Add(item);
                }
            }

            // Reuses the double-click handler so the menu opens above the box as soon as it gains
            // focus; sender is this box.
            this.AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Opens the box's context menu just above it, but only when the menu has items, so an
        /// empty menu never pops up.
        /// </summary>
        private void AutoAreaSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AutoComplete tBox = (AutoComplete)sender;

            if (tBox.ContextMenu.Items.Count > 0)
            {
                tBox.ContextMenu.PlacementTarget = tBox;
                tBox.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                tBox.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Missing picks are replaced by letter strings of the lengths sliced below (4, 6 and 10
        /// characters), so the Substring calls cannot fail. For example, with district "1234..."
        /// and no thana, "CCCCCC" gives "CCCC", which differs from "1234", so thana and mouza are
        /// cleared and false is returned.
        /// </summary>
        private bool ValidateAreaSelection(string area1 = "ALL")
        {
            string dist1 = autoDistSearch.SelectedValue == null ? "BBBB" : autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            string thana1 = autoThanaSearch.SelectedValue == null ? "CCCCCC" : autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            string mouza1 = autoMouzaSearch.SelectedValue == null ? "XXXXXXXXXX" : autoMouzaSearch.SelectedValue.ToString();

            bool valid1 = true;

            switch (area1)
            {
                case "DISTRICT":

                    // DISTRICT check: the thana must lie in the selected district; otherwise both
                    // lower levels are dropped.
                    if (dist1 != thana1.Substring(0, 4))
                    {
                        this.autoThanaSearch.SelectedValue = null;
                        this.autoMouzaSearch.SelectedValue = null;
                        valid1 = false;
                    }
                    break;

                // THANA check: a district mismatch clears only the thana. thana1 was read before
                // that clear, so the mouza comparison still uses the old thana code, and only a
                // mouza mismatch makes the result false.
                case "THANA":

                    if (dist1 != thana1.Substring(0, 4))
                        this.autoThanaSearch.SelectedValue = null;

                    if (thana1 != mouza1.Substring(0, 6))
                    {
                        this.autoMouzaSearch.SelectedValue = null;
                        valid1 = false;
                    }
                    break;

                // ALL check: needs all three levels and a khatian number. It returns false
                // directly, without clearing the khatian number.
                case "ALL":

                    if (this.autoDistSearch.SelectedValue == null || this.autoThanaSearch.SelectedValue == null || this.autoMouzaSearch.SelectedValue == null
                        || txtKhtNum.Text.Trim().Length == 0)
                    {
                        return false;
                    }

                    break;
            }

            // A failed DISTRICT or THANA check also empties the khatian number, since it belonged
            // to the discarded area.
            if(!valid1)
            {
                txtKhtNum.Text = "";
            }

            return valid1;
        }

        /// <summary>
        /// Without a district there is nothing to filter thanas by, so args is left untouched.
        /// </summary>
        private void AutoThanaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (this.autoDistSearch.SelectedValue == null) { return; }
            // The four-character district prefix has length 4, which sends GetAreaNameList into
            // its thana branch.
            string Tag1 = this.autoDistSearch.SelectedValue.ToString().Substring(0,4);

            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, Tag1);

            autoThanaSearch.ToolTip = null;
        }


        private void AutoAreaSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // One handler serves all three boxes; the control's Name decides the level, and any
            // name other than the district and thana boxes counts as "MOUZA".
            string AreaName1 = ((AutoComplete)sender).Name.ToString();
            string AreaId1 = AreaName1 == "autoDistSearch" ? "DISTRICT" : (AreaName1 == "autoThanaSearch" ? "THANA" : "MOUZA");

            if (AreaName1 == "autoDistSearch")
            {
                // SelectedValue becomes null when the code clears the box, and that case needs no
                // follow-up.
                if (autoDistSearch.SelectedValue == null) { return; }

                // A new district invalidates the thana and mouza picks.
                this.autoThanaSearch.SelectedValue = null;
                this.autoMouzaSearch.SelectedValue = null;

                // The division code is the district code's first two characters plus seven zeros;
                // for example, a code starting "26" gives "260000000".
                string tag1v = autoDistSearch.SelectedValue.ToString().Substring(0, 2) + "0000000";

                List<AreaListViewItem> DiviName1 = WpfProcessClass.DivisionAreaList.FindAll(x => x.unitcod == tag1v);
                // If no division matches, the label keeps its earlier text.
                if (DiviName1.Count > 0)
                {
                    this.lblDiviName.Content = DiviName1[0].unitdesc1;
                    this.lblDiviName.Tag = DiviName1[0].unitcod;
                }
            }
            else
            {
                // The mouza box maps to "MOUZA", which no case in ValidateAreaSelection handles,
                // so a mouza pick returns true and clears nothing.
                if (!this.ValidateAreaSelection(AreaId1)) { return; }
            }
        }

        /// <summary>
        /// The district menu needs no validation, being the top level; it lists only districts that
        /// have an area row in the selected survey, matched on unitcod1.
        /// </summary>
        private void AutoDistSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            autoDistSearch.ContextMenu.Items.Clear();

            var ZilaList = (from x in WpfProcessClass.DistrictAreaList
                            orderby x.unitnam
                            select x).ToList();


            foreach (AreaListViewItem dist1 in ZilaList)
            {
                if ((from x in SurveyThanaAreaList where x.unitcod1 == dist1.unitcod select x).ToList().Count > 0)
                {
                    var item = new MenuItem
                    {
                        Header = dist1.unitdesc1.Trim(),
                        Tag = dist1.unitcod,
                        Uid = "District"
                    };
                    item.Click += autoSearch_ContextMenu_MouseClick;
                    autoDistSearch.ContextMenu.Items.Add(item);
                }
            }

            this.AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        private void AutoMouzaSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clearing first means that if the thana is missing or the query fails, both the menu
            // and the mouza pattern search show nothing.
            this.MouzaAreaList.Clear();
            autoMouzaSearch.ContextMenu.Items.Clear();

            // Drops a thana outside the district, and a mouza outside the thana, before fetching.
            this.ValidateAreaSelection("THANA");

            if (autoThanaSearch.SelectedValue == null) { return; }

            string Thana1 = this.autoThanaSearch.SelectedValue.ToString();
            // Assumes a survey is selected; the mouzas are fetched per survey and per
            // six-character thana prefix.
            string Rs1 = this.cmbRSNum.SelectedValue.ToString();

            ProcessAccessParams processAccessParams = uimLinf1.SetParamForRsMouzaInfoList(WpfProcessClass.CompInfList[0].comcod, Rs1, Thana1.Substring(0, 6), "GENERAL");
            DataSet ResultDataSet = WpfProcessClass.GetLmsDataSet(processAccessParams, "CLASS");
            if (ResultDataSet == null) { return; }
            this.MouzaAreaList = AppCustomFunctions.DataTableToList<AreaListViewItem>(ResultDataSet.Tables[0]);

            // dist1 here holds the thana's six-character prefix, which every listed mouza code
            // must start with.
            string dist1 = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);

            List<AreaListViewItem> MouzaList = (from x in MouzaAreaList
                                                where x.unitcod.Substring(0, 6) == dist1
                                                orderby x.unitnam
                                                select x).ToList();

            foreach (AreaListViewItem mouza1 in MouzaList)
            {
                var item = new MenuItem
                {
                    Header = mouza1.unitdesc1.Trim(),
                    Tag = mouza1.unitcod,
                    Uid = "Mouza"
                };
                item.Click += autoSearch_ContextMenu_MouseClick;
                autoMouzaSearch.ContextMenu.Items.Add(item);
            }

            // Opens the freshly built mouza menu above the box right away.
            this.AutoAreaSearch_MouseDoubleClick(sender, null);
        }

        private void AutoMouzaSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            if (this.autoThanaSearch.SelectedValue == null) { return; }
            // The six-character thana prefix sends GetAreaNameList into its mouza branch.
            string Tag1 = this.autoThanaSearch.SelectedValue.ToString().Substring(0, 6);

            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetAreaNameList(args.Pattern, Tag1);

            autoMouzaSearch.ToolTip = null;
        }

        /// <summary>
        /// Keeps two forms of the entry: Tag holds the Latin-digit text and Text shows it again
        /// with Bangla digits, so typing "12" leaves Tag "12" and the box showing the Bangla-digit
        /// form.
        /// </summary>
        private void TxtBanglaOn_LostFocus(object sender, RoutedEventArgs e)
        {
            var Mytextbox = ((WatermarkTextBox)sender);

            Mytextbox.Tag = AppCustomFunctions.UnicodeNumBan2Eng(Mytextbox.Text);
            Mytextbox.Text = AppCustomFunctions.UnicodeNumEng2Ban(Mytextbox.Tag.ToString());
        }

        private void BtnFindResult_Click(object sender, RoutedEventArgs e)
        {
            // A district is the least a search needs; everything else is optional.
            if (this.autoDistSearch.SelectedValue == null) { return; }

            //------------------------------

            string rsnum = this.cmbRSNum.SelectedValue.ToString();
            // unitcod becomes the most specific level chosen: the four-character district prefix,
            // then the six-character thana prefix, then the full mouza code.
            string unitcod = autoDistSearch.SelectedValue.ToString().Substring(0, 4);
            if (this.autoThanaSearch.SelectedValue != null)
                unitcod = autoThanaSearch.SelectedValue.ToString().Substring(0, 6);
            if (this.autoMouzaSearch.SelectedValue != null)
                unitcod = autoMouzaSearch.SelectedValue.ToString();

            // Entries are turned into Latin digits, and an empty khatian number becomes "%".
            // Khatian status, plot number and land type get the same "%" treatment, while the
            // name, ID, address and other text filters are passed as they are, even when empty.
            string khatnum = AppCustomFunctions.UnicodeNumBan2Eng(txtKhtNum.Text.Trim());
            khatnum = khatnum.Length == 0 ? "%" : khatnum;

            // Status is taken from the selected item's Content text, not its Tag, and a blank item
            // means any status; an item must be selected.
            string khatstatus = ((ComboBoxItem)this.cmbKhatStatus.SelectedItem).Content.ToString().Trim();
            khatstatus = khatstatus.Length == 0 ? "%" : khatstatus;

            string ownename1 = txtOwnerName.Text.Trim();
            string fathname1 = txtFatherName.Text.Trim();
            string mothname1 = txtMotherName.Text.Trim();
            string spousename1 = txtSpouseName.Text.Trim();

            // National ID and birth registration numbers are turned into Latin digits but are not
            // replaced by "%" when empty.
            string natidnum = AppCustomFunctions.UnicodeNumBan2Eng(txtNationalIDNum.Text.Trim());
            string regnum = AppCustomFunctions.UnicodeNumBan2Eng(txtBirthRegNum.Text.Trim());
            string address1 = txtAddress.Text.Trim();

            string pltnum = AppCustomFunctions.UnicodeNumBan2Eng(txtPltNum.Text.Trim());
            pltnum = pltnum.Length == 0 ? "%" : pltnum;
            string sSkhatnum = txtSKhtNum.Text.Trim();
            string sPlotnum = txtSPltNum.Text.Trim();
            string cPlotnum = txtCPltNum.Text.Trim();

            // No selection, or the blank item's "00", both become "%".
            string lantype1 = this.cmbLanType.SelectedItem == null ? "00" : ((ComboBoxItem)this.cmbLanType.SelectedItem).Tag.ToString().Trim();
            lantype1 = lantype1 == "00" ? "%" : lantype1;

            string mobileno1 = txtPhoneNum.Text.Trim();

            // The arguments are positional, so their order must match what
            // SetParamSearchKhatianInfo expects.
            ProcessAccessParams processAccessParams = uimLinf1.SetParamSearchKhatianInfo(WpfProcessClass.AppComCode, rsnum, unitcod, khatnum, khatstatus,
                                                                            ownename1, fathname1, mothname1, spousename1,
                                                                            natidnum, regnum, address1,
                                                                            pltnum, sSkhatnum, sPlotnum, cPlotnum,
                                                                            lantype1, mobileno1);
            // A null result leaves the grids showing the previous search.
            DataSet ResultDataSet = WpfProcessClass.GetLmsDataSet(processAccessParams, "CLASS");
            if (ResultDataSet == null) { return; }

            // The result must hold at least three tables: khatian rows, owner rows and plot rows,
            // in that order.
            this.KhatSearchList1a = AppCustomFunctions.DataTableToList<RptKhtSearch01a>(ResultDataSet.Tables[0]);
            this.KhatSearchList1b = AppCustomFunctions.DataTableToList<RptKhtSearch01b>(ResultDataSet.Tables[1]);
            this.KhatSearchList1c = AppCustomFunctions.DataTableToList<RptKhtSearch01c>(ResultDataSet.Tables[2]);

            // The grids are bound to the same list instances that ShowOwnerPlotView01 indexes
            // into.
            this.dgvKhatList.ItemsSource = this.KhatSearchList1a;
            this.dgvOwner.ItemsSource = this.KhatSearchList1b;
            this.dgvPlot.ItemsSource = this.KhatSearchList1c;
        }


        private void DgvKhat_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Enter commits the cell and then the row, and marks the key handled so the DataGrid does
        /// not move to the next row; KeyUp then opens the khatian from the current row.
        /// </summary>
        private void DgvKhatList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    this.dgvKhatList.CommitEdit(DataGridEditingUnit.Cell, false);
                    this.dgvKhatList.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }

        private void DgvKhatList_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Enter or Space acts like a double-click on the selected row, with null
            // mouse arguments.
            if (e.Key == Key.Return || e.Key == Key.Space)
                this.DgvKhatList_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// The selected row's unitcod and khtnum identify the khatian that the other two grids are
        /// moved to.
        /// </summary>
        private void DgvKhatList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvKhatList.ItemsSource == null) { return; }
            if (dgvKhatList.SelectedItem == null) { return; }

            //----------------------

            RptKhtSearch01a selRow = (RptKhtSearch01a)dgvKhatList.SelectedItem;
            string rsnum = selRow.rsnum.Trim();
            string unitcod = selRow.unitcod.Trim();
            string khatnum = selRow.khtnum.Trim();

            //---------------------

            ShowOwnerPlotView01("dgvKhatList", unitcod, khatnum);
        }


        /// <summary>
        /// The same Enter handling as the khatian list grid: commit edits and keep the selection on
        /// the current row.
        /// </summary>
        private void DgvOwner_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    this.dgvOwner.CommitEdit(DataGridEditingUnit.Cell, false);
                    this.dgvOwner.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Keyboard route to the same cross-grid selection as double-clicking an owner row.
        /// </summary>
        private void DgvOwner_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
                this.DgvOwner_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// An owner row's unitcod and khtnum select the matching khatian and plot rows.
        /// </summary>
        private void DgvOwner_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvOwner.ItemsSource == null) { return; }
            if (dgvOwner.SelectedItem == null) { return; }

            //----------------------

            RptKhtSearch01b selRow = (RptKhtSearch01b)dgvOwner.SelectedItem;
            string rsnum = selRow.rsnum.Trim();
            string unitcod = selRow.unitcod.Trim();
            string khatnum = selRow.khtnum.Trim();

            //---------------------

            ShowOwnerPlotView01("dgvOwner", unitcod, khatnum);
        }


        /// <summary>
        /// The same Enter handling as the other two grids.
        /// </summary>
        private void DgvPlot_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    this.dgvPlot.CommitEdit(DataGridEditingUnit.Cell, false);
                    this.dgvPlot.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// A plot row's unitcod and khtnum select the matching khatian and owner rows.
        /// </summary>
        private void DgvPlot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvPlot.ItemsSource == null) { return; }
            if (dgvPlot.SelectedItem == null) { return; }

            //----------------------

            RptKhtSearch01c selRow = (RptKhtSearch01c)dgvPlot.SelectedItem;
            string rsnum = selRow.rsnum.Trim();
            string unitcod = selRow.unitcod.Trim();
            string khatnum = selRow.khtnum.Trim();

            //---------------------

            ShowOwnerPlotView01("dgvPlot", unitcod, khatnum);
        }

        /// <summary>
        /// Keyboard route to the same cross-grid selection as double-clicking a plot row.
        /// </summary>
        private void DgvPlot_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
                this.DgvPlot_MouseDoubleClick(sender, null);
        }


        /// <summary>
        /// For each grid except the one that raised the event, finds the first row with equal
        /// unitcod and khtnum, scrolls it into view and selects it. A grid with no match keeps its
        /// selection. For example, double-clicking an owner row of khatian "15" selects the first
        /// khatian-list row and the first plot row for "15" in the same unit.
        /// </summary>
        private void ShowOwnerPlotView01(string gridname1, string unitcod1, string khatnum1)
        {
            if(gridname1 != "dgvKhatList")
            {
                // FindIndex gives the row's position in the bound list, which is also its index in
                // the grid while no sorting or grouping is applied.
                int i1 = KhatSearchList1a.FindIndex(x => x.unitcod == unitcod1 && x.khtnum == khatnum1);
                if (i1 >= 0)
                {
                    this.dgvKhatList.ScrollIntoView(KhatSearchList1a[i1]);
                    this.dgvKhatList.SelectedIndex = i1;
                }
            }

            if (gridname1 != "dgvOwner")
            {
                int i1 = KhatSearchList1b.FindIndex(x => x.unitcod == unitcod1 && x.khtnum == khatnum1);
                if (i1 >= 0)
                {
                    this.dgvOwner.ScrollIntoView(KhatSearchList1b[i1]);
                    this.dgvOwner.SelectedIndex = i1;
                }
            }

            if(gridname1 != "dgvPlot")
            {
                int i1 = KhatSearchList1c.FindIndex(x => x.unitcod == unitcod1 && x.khtnum == khatnum1);
                if (i1 >= 0)
                {
                    this.dgvPlot.ScrollIntoView(KhatSearchList1c[i1]);
                    this.dgvPlot.SelectedIndex = i1;
                }
            }
        }


        /// <summary>
        /// Reports are built only from the row selected in the khatian list grid, not from the
        /// owner or plot grids.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            if (dgvKhatList.ItemsSource == null) { return; }
            if (dgvKhatList.SelectedItem == null) { return; }

            //------------------------

            RptKhtSearch01a selRow = (RptKhtSearch01a)dgvKhatList.SelectedItem;
            string rsnum = selRow.rsnum.Trim();
            string unitcod = selRow.unitcod.Trim();
            string khatnum = selRow.khtnum.Trim();
            string divi1 = this.lblDiviName.Content.ToString();
            // The location text is the row's mouzades plus the division label from its fifth
            // character on. Labels of four characters or fewer add nothing, so a ten-character
            // label contributes its last six characters, trimmed.
            string zilathanamouza = selRow.mouzades.Trim() + ", " + (divi1.Length > 4 ? divi1.Substring(4).Trim() : "");

            // Only the KHATIAN and DRAFTKHATIAN tags lead to a report; any other tag does nothing.
            string rptName1 = ((ComboBoxItem)cmbRptName.SelectedItem).Tag.ToString();
            if(rptName1 == "KHATIAN" || rptName1 == "DRAFTKHATIAN")
            {
                ViewPrintKhatian01(rsnum, unitcod, khatnum, rptName1, zilathanamouza);
            }
        }

        /// <summary>
        /// Fetches print data for one khatian, fills header values on the first ReportGeneralInfo,
        /// builds a LocalReport, then prints it directly or opens a viewer, depending on
        /// cmbOutputOption.
        /// </summary>
        private void ViewPrintKhatian01(string rsnum1 = "XXXXXX", string unitcod1 = "XXXXXXXXX",
            string khatnum1 = "", string rptName1 = "", string ZilaThanaMouzaName1 ="")
        {
            // An empty report name falls back to the tag of the report combo's current item.
            if (rptName1.Length == 0)
                rptName1 = ((ComboBoxItem)cmbRptName.SelectedItem).Tag.ToString();

            string khatnum = AppCustomFunctions.UnicodeNumEng2Ban(khatnum1);
            // The view or print is logged only when AppUserLogLevel is above zero. The message
            // combines the location text, one of two labels chosen by whether the report is the
            // draft one, and the khatian number in Bangla digits.
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000",
                    ZilaThanaMouzaName1 + " -এর " + (rptName1 == "DRAFTKHATIAN" ? "খসড়া" : "পূর্ণাঙ্গ" ) + " খতিয়ান নম্বর - " + khatnum + " দৃশ্য/মুদ্রণ করা হয়েছে");


            LocalReport rpt1 = null;
            string rptCopyName = "";

            ProcessAccessParams processAccessParams;
            DataSet ResultDataSet;

            switch (rptName1)
            {
                case "KHATIAN":

                    // The STANDARD print type returns the tables read below: two data tables, then
                    // tables 2 to 6, each holding a user name and a row time.
                    processAccessParams = uimLinf1.SetParamPrintKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, _printtype1: "STANDARD");
                    ResultDataSet = WpfProcessClass.GetLmsDataSet(processAccessParams, "CLASS");
                    if (ResultDataSet == null)
                        return;

                    //------------------

                    List<RptKhatian1a> objlist1a = AppCustomFunctions.DataTableToList<RptKhatian1a>(ResultDataSet.Tables[0]).ToList();
                    List<RptKhatian1b> objlist1b = AppCustomFunctions.DataTableToList<RptKhatian1b>(ResultDataSet.Tables[1]).ToList();

                    //------------------------

                    List<ReportGeneralInfo> Rpt1gen = WpfProcessClass.GetRptGenInfo();

                    // Parentheses wrap the khatian number only when pkhtnum is non-blank: pkhtnum
                    // "7" with khatian "12" gives "7 (" plus the Bangla-digit 12 plus ")", while a
                    // blank pkhtnum gives the bare number.
                    string brc1 = objlist1b[0].pkhtnum.Trim().Length > 0 ? " (" : "";
                    string brc2 = objlist1b[0].pkhtnum.Trim().Length > 0 ? ")" : "";
                    Rpt1gen[0].RptParVal1 = "খতিয়ান নং - " + objlist1b[0].pkhtnum.Trim() + brc1 + AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + brc2;

                    // The status line comes from the first branch whose phrase the status
                    // contains, checked in this order. The first branch builds its text from the
                    // status itself plus one of two suffixes. If no phrase matches, RptParVal2
                    // keeps whatever GetRptGenInfo supplied.
                    if (objlist1b[0].khtstatus.Contains("বুঝারত স্তর") || objlist1b[0].khtstatus.Contains("তসদিক স্তর"))
                        Rpt1gen[0].RptParVal2 = objlist1b[0].khtstatus + " -এর " + (objlist1b[0].khtstatus.Contains("বুঝারত স্তর") ? "এন্ট্রি" : "যাচাই") + " চলমান";
                    else if (objlist1b[0].khtstatus.Contains("খসড়া প্রকাশনা স্তর"))
                        Rpt1gen[0].RptParVal2 = "খসড়া প্রকাশনা স্তর -এর কার্য্যক্রম চলমান";
                    else if (objlist1b[0].khtstatus.Contains("খসড়া প্রকাশনা সম্পাদিত"))
                        Rpt1gen[0].RptParVal2 = "খসড়া প্রকাশনা সম্পাদিত";
                    else if (objlist1b[0].khtstatus.Contains("আপত্তি স্তর"))
                        Rpt1gen[0].RptParVal2 = "আপত্তি স্তর -এর কার্য্যক্রম চলমান";
                    else if (objlist1b[0].khtstatus.Contains("আপীল স্তর"))
                        Rpt1gen[0].RptParVal2 = "আপীল স্তর -এর কার্য্যক্রম চলমান";
                    else if (objlist1b[0].khtstatus.Contains("চূড়ান্ত প্রকাশনা স্তর"))
                        Rpt1gen[0].RptParVal2 = "চূড়ান্ত প্রকাশনা স্তর -এর কার্য্যক্রম চলমান";
                    else if (objlist1b[0].khtstatus.Contains("চূড়ান্ত প্রকাশনা সম্পাদিত"))
                        Rpt1gen[0].RptParVal2 = "চূড়ান্ত প্রকাশনা সম্পাদিত";

                    // When the status maps to the last branch's completed phrase, RptCompName gets
                    // a note with both numbers, and RptParVal1 is cut at "(". For example, "... 7
                    // (১২)" becomes "... 7 ", keeping the space before the bracket.
                    if (Rpt1gen[0].RptParVal2 == "চূড়ান্ত প্রকাশনা সম্পাদিত")
                    {
                        Rpt1gen[0].RptCompName = "বি:দ্র: চূড়ান্ত নং - " + objlist1b[0].pkhtnum.Trim() + brc1 + AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + brc2;
                        Rpt1gen[0].RptCompName += ", প্রাথমিক নং - " + objlist1b[0].ekhtnum;
                        if (Rpt1gen[0].RptParVal1.Contains("("))
                            Rpt1gen[0].RptParVal1 = Rpt1gen[0].RptParVal1.Substring(0, Rpt1gen[0].RptParVal1.IndexOf("("));
                    }
                        
                    //-------------------------

                    if (ResultDataSet.Tables[2].Rows.Count > 0)
                        Rpt1gen[0].RptParVal3 = ResultDataSet.Tables[2].Rows[0]["usrname"].ToString().Trim()
                            + (ResultDataSet.Tables[2].Rows[0]["usrname"].ToString().Trim().Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(ResultDataSet.Tables[2].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));

                    // Tables 2 to 6 each supply a user name and a row time. A name under 40
                    // characters is followed by a line break, a longer one by ", ", then a date
                    // label and the time formatted dd/MM/yyyy HH:mm in Bangla digits.
                    if (ResultDataSet.Tables[3].Rows.Count > 0)
                        Rpt1gen[0].RptParVal4 = ResultDataSet.Tables[3].Rows[0]["usrname"].ToString().Trim()
                            + (ResultDataSet.Tables[3].Rows[0]["usrname"].ToString().Trim().Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(ResultDataSet.Tables[3].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));

                    // Table 4 stands in for RptParVal4 only when tables 2 and 3 are empty and the
                    // status contains the second phrase tested in the first status branch.
                    if (ResultDataSet.Tables[4].Rows.Count > 0)
                        if (ResultDataSet.Tables[2].Rows.Count == 0 && ResultDataSet.Tables[3].Rows.Count == 0 && objlist1b[0].khtstatus.Contains("তসদিক স্তর"))
                            Rpt1gen[0].RptParVal4 = ResultDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim()
                            + (ResultDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim().Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(ResultDataSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));

                    //-----------------------

                    if (objlist1b[0].khtnum.Trim() != objlist1b[0].ekhtnum.Trim())
                    {
                        // RptParVal5 is set only when the trimmed khtnum differs from ekhtnum,
                        // showing the other number in parentheses.
                        Rpt1gen[0].RptParVal5 = "(বুঝারত খতিয়ান নং - " + objlist1b[0].ekhtnum.Trim() + ")";
                    }

                    //-----------------------
                    
                    if (ResultDataSet.Tables[5].Rows.Count > 0)
                        Rpt1gen[0].RptParVal6 = ResultDataSet.Tables[5].Rows[0]["usrname"].ToString().Trim()
                            + (ResultDataSet.Tables[5].Rows[0]["usrname"].ToString().Trim().Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(ResultDataSet.Tables[5].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));

                    // Table 4 fills RptParVal6 only when tables 2, 3 and 5 are empty and the
                    // status contains one particular stage phrase.
                    if (ResultDataSet.Tables[4].Rows.Count > 0)
                        if (ResultDataSet.Tables[2].Rows.Count == 0 && ResultDataSet.Tables[3].Rows.Count == 0
                            && ResultDataSet.Tables[5].Rows.Count == 0 && objlist1b[0].khtstatus.Contains("আপত্তি স্তর"))
                            Rpt1gen[0].RptParVal6 = ResultDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim()
                            + (ResultDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim().Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(ResultDataSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));

                    //-----------------------

                    if (ResultDataSet.Tables[6].Rows.Count > 0)
                            Rpt1gen[0].RptParVal7 = ResultDataSet.Tables[6].Rows[0]["usrname"].ToString().Trim()
                            + (ResultDataSet.Tables[6].Rows[0]["usrname"].ToString().Trim().Length < 40 ? "\n" : ", ") + "তাং-" + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(ResultDataSet.Tables[6].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));

                    // Table 4 fills RptParVal7 only when tables 2, 3, 5 and 6 are all empty and
                    // the status contains one particular stage phrase.
                    if (ResultDataSet.Tables[4].Rows.Count > 0)
                        if (ResultDataSet.Tables[2].Rows.Count == 0 && ResultDataSet.Tables[3].Rows.Count == 0 && ResultDataSet.Tables[5].Rows.Count == 0
                            && ResultDataSet.Tables[6].Rows.Count == 0 && objlist1b[0].khtstatus.Contains("আপীল স্তর"))
                            Rpt1gen[0].RptParVal7 = ResultDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim()
                            + (ResultDataSet.Tables[4].Rows[0]["usrname"].ToString().Trim().Length < 40 ? "\n" : ", ") + "তাং- " + AppCustomFunctions.UnicodeNumEng2Ban(Convert.ToDateTime(ResultDataSet.Tables[4].Rows[0]["rowtime"]).ToString("dd/MM/yyyy HH:mm"));

                    //-----------------------

                    string srptname = "LandInfo.RptKhatian01" + (Rpt1gen[0].RptParVal2 == "চূড়ান্ত প্রকাশনা সম্পাদিত" ? "f" : "");
                    // When the status line holds the completed phrase, the report name gets an "f"
                    // suffix, giving "LandInfo.RptKhatian01f" instead of "LandInfo.RptKhatian01".
                    rpt1 = LandInfoReportSetup.GetLocalReport(
                                    reportname1: srptname,
                                    param1: objlist1a, param2: objlist1b, param3: Rpt1gen);

                    // The copy name is the khatian header text, after any cut made above.
                    rptCopyName = Rpt1gen[0].RptParVal1;
                    break;

                case "DRAFTKHATIAN":
                    // The DRAFT print type returns owner, plot and main tables, in that order.
                    processAccessParams = uimLinf1.SetParamPrintKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, _printtype1: "DRAFT");
                    ResultDataSet = WpfProcessClass.GetLmsDataSet(processAccessParams, "CLASS");
                    if (ResultDataSet == null) { return; }

                    //------------------

                    List<RptKhatDraftOwner1> objlist11p1 = AppCustomFunctions.DataTableToList<RptKhatDraftOwner1>(ResultDataSet.Tables[0]).ToList();
                    List<RptKhatDraftPlot1> objlist11p2 = AppCustomFunctions.DataTableToList<RptKhatDraftPlot1>(ResultDataSet.Tables[1]).ToList();
                    List<RptKhatDraftMain1b> objlist11p3 = AppCustomFunctions.DataTableToList<RptKhatDraftMain1b>(ResultDataSet.Tables[2]).ToList();

                    // The three lists go to the report together as param1, in owner, plot, main
                    // order; param2 is not passed.
                    List<object> lstrptobject = new List<object> { objlist11p1, objlist11p2, objlist11p3 };
                    List<ReportGeneralInfo> Rpt1gen1 = WpfProcessClass.GetRptGenInfo();

                    // The same parentheses rule as the standard report, applied to the first row
                    // of the main table.
                    string brc11 = objlist11p3[0].pkhtnum.Trim().Length > 0 ? " (" : "";
                    string brc22 = objlist11p3[0].pkhtnum.Trim().Length > 0 ? ")" : "";
                    Rpt1gen1[0].RptParVal1 = "খতিয়ান নং - " + objlist11p3[0].pkhtnum.Trim() + brc11 + AppCustomFunctions.UnicodeNumEng2Ban(khatnum1) + brc22;

                    // The draft report handles only two status cases; any other status leaves
                    // RptParVal2 at its default.
                    if (objlist11p3[0].khtstatus.Contains("বুঝারত স্তর") || objlist11p3[0].khtstatus.Contains("তসদিক স্তর"))
                        Rpt1gen1[0].RptParVal2 = objlist11p3[0].khtstatus + "-এর " + (objlist11p3[0].khtstatus.Contains("বুঝারত স্তর") ? "এন্ট্রি" : "যাচাই") + " চলমান";
                    else if (objlist11p3[0].khtstatus.Contains("খসড়া প্রকাশনা স্তর"))
                        Rpt1gen1[0].RptParVal2 = "খসড়া প্রকাশনা";

                    rpt1 = LandInfoReportSetup.GetLocalReport(
                                    reportname1: "LandInfo.RptKhatDraft01",
                                    param1: lstrptobject, param3: Rpt1gen1);

                    // The copy name is the draft report's khatian header text.
                    rptCopyName = Rpt1gen1[0].RptParVal1;
                    break;
            }

            //-----------------------

            if (rpt1 == null) { return; }

            // The output tag "DP" prints straight to an A4 page. "PDF", "PDF2", "WORD" and "EXCEL"
            // are passed on as they are, "NP" becomes "Normal", and any other tag becomes
            // "PrintLayout".
            string pType1 = ((ComboBoxItem)this.cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            if (pType1 == "DP")
            {
                // The using block disposes the print helper once the report has been sent.
                using (var dp1 = new RdlcDirectPrint())
                    dp1.PrintReport(rpt1, "A4", "");
            }
            else
            {
                string viewtype1 = pType1 == "PDF" || pType1 == "PDF2" || pType1 == "WORD" || pType1 == "EXCEL" ? pType1 : (pType1 == "NP" ? "Normal" : "PrintLayout");

                // Opens the report in a viewer window, with the khatian header text as the copy
                // name.
                WpfProcessClass.ViewReportInWindow(rpt1, rptCopyName, "Unknown_Normal_Dialog", viewtype1, "", true, false);
            }
        }
    }
}
