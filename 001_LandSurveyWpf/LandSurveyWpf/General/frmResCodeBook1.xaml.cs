/*
 * A WPF user control that shows a five-level code book of resource codes as a tree and a grid,
 * prints it as a report and, for users with the matching auth entry, lets a code be added or its
 * text edited. Each 12-character rescode splits into segments of 2, 2, 3, 2 and 3 digits, and a
 * code's level is its last segment that is not all zeros. On load, level 1 to 4 entries fill two
 * cascading group combos; GetResInfData then fetches a group's entries at the ticked levels, and
 * GetGroupListSirInfCodeBook splits them into per-level lists. BindTree, PrepareListView, the
 * report, the search and the edit form all read these lists from the shared LListResInfCodeBook
 * field. Editing runs through showTextBoxData, btnRes_Click and UpdateResInf, which saves through
 * uimGen1, patches the tree in place and reloads the grid.
 */
using System;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xceed.Wpf.Toolkit;
using Microsoft.Reporting.WinForms;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using LandSurveyUil;
using LandSurveyRpt.General;
using static LandSurveyCal.AppCustomFunctions;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

using static LandSurveyCal.AppCustomClasses.UserInterfaceAuth;


namespace LandSurveyWpf.General
{
    public partial class frmResCodeBook1 : UserControl
    {
        /// <summary>
        /// Guards UserControl_Loaded so its setup runs once, since WPF raises Loaded again whenever
        /// the control is re-attached to the visual tree.
        /// </summary>
        private bool FrmInitialized = false;
        /// <summary>
        /// Filled by GetResInfData: index 0 holds every fetched entry and indexes 1 to 5 hold the
        /// entries of levels 1 to 5. Stays null until the first successful fetch.
        /// </summary>
        private List<List<ResInfCodeBook>> LListResInfCodeBook { get; set; }
        /// <summary>
        /// Entries of levels 1 to 4 under ResManinGroup, with restype and restdes rewritten as
        /// display text; showTextBoxData looks up ancestor codes here.
        /// </summary>
        private List<ResInfCodeBook> ListResInfMainCodeBook { get; set; }
        /// <summary>
        /// Entries whose last eight digits are zero, which covers both level 1 and level 2 codes;
        /// item source of cmbMainGroup1.
        /// </summary>
        private List<ResInfCodeBook> ListResInfMain1CodeBook { get; set; }
        /// <summary>
        /// Entries of ListResInfMainCodeBook sharing the prefix picked in cmbMainGroup1; item
        /// source of cmbMainGroup.
        /// </summary>
        private List<ResInfCodeBook> ListResInfMain2CodeBook { get; set; }
        private List<LandSurveyUil.uimLisGeneral.GenDetailsListInfo> ListGenDetailsInfo { get; set; }
        /// <summary>
        /// Builds the ProcessAccessParams for both the code book query and the update call.
        /// </summary>
        uimLisGeneral uimGen1 = new uimLisGeneral();

        /// <summary>
        /// Code prefix that narrows GetGroupResInfData; it stays empty with the parameterless
        /// constructor, so the query pattern is then just "%".
        /// </summary>
        private string ResManinGroup = "";

        public frmResCodeBook1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the group prefix and clears both option check boxes; in the designer it stops
        /// after InitializeComponent, so no state is set.
        /// </summary>
        public frmResCodeBook1(string MainGroup = "")
        {
            InitializeComponent();

            if (DesignerProperties.GetIsInDesignMode(this)) return;

            this.ResManinGroup = MainGroup;
            UnCheckedAllPopups();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
        }
        /// <summary>
        /// The setup order matters. The combos need GetGroupResInfData to run first.
        /// cmbMainGroup1_DropDownClosed is called by hand so that cmbMainGroup has items before its
        /// tooltip is read. The closing GetResInfData fills LListResInfCodeBook, so search and
        /// lookups work before any list is shown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (!FrmInitialized)
            {
                FrmInitialized = true;
                gridCodeEntry.Visibility = Visibility.Collapsed;

                ActivateAuthObjects();

                dgvRes.Visibility = Visibility.Hidden;

                GetGroupResInfData();
                // With no level 1 or 2 entries the combos stay empty and no list is fetched.
                if (ListResInfMain1CodeBook == null || ListResInfMain1CodeBook.Count == 0) return;

                cmbMainGroup1.ItemsSource = this.ListResInfMain1CodeBook;
                cmbMainGroup1.SelectedIndex = 0;
                // Null arguments are fine here because this handler reads cmbMainGroup1 directly,
                // not its arguments.
                cmbMainGroup1_DropDownClosed(null, null);
                // This handler casts sender to ComboBox, so the real combo must be passed.
                cmbMainGroup_DropDownClosed(cmbMainGroup, null);

                // The first fetch uses the pattern "%" rather than the group selected in the
                // combos.
                string mGrp1 = "%";
                GetResInfData(mGrp1);

            }
        }

        /// <summary>
        /// chkAdEd stays visible only if the signed-in user's auth list has an entry with this
        /// exact uicode; its visibility later decides whether the grid and the context menu may
        /// open edit mode.
        /// </summary>
        private void ActivateAuthObjects()
        {
            if (WpfProcessClass.SignedInUserAuthList.Find(x => x.uicode == "WPF_frmResCodeBook1_chkAdEd") == null) chkAdEd.Visibility = Visibility.Hidden;

            gridCodeEntry.Visibility = Visibility.Collapsed; // for all users codebook cannot be updated
        }

        /// <summary>
        /// Setting IsChecked in code does not raise the boxes' Click handlers, so panel visibility
        /// is not changed here.
        /// </summary>
        private void UnCheckedAllPopups()
        {
            chkAdEd.IsChecked = false;
            chkExtraInfo.IsChecked = false;
        }
        /// <summary>
        /// Fetches levels "1234" for codes under ResManinGroup and caches them for the combos and
        /// for ancestor lookups. A null DataSet leaves the lists as they were (null on first load),
        /// which UserControl_Loaded checks.
        /// </summary>
        private void GetGroupResInfData()
        {

            ProcessAccessParams ProcAccPar = uimGen1.SetParamResInfCodeBook(WpfProcessClass.CompInfList[0].comcod, this.ResManinGroup + "%", "1234", "");
            DataSet ResInfCodeBookDataSet = WpfProcessClass.GetLmsDataSet(ProcAccPar, "CLASS");
            if (ResInfCodeBookDataSet == null) return;

            this.ListResInfMainCodeBook = LandSurveyCal.AppCustomFunctions.DataTableToList<ResInfCodeBook>(ResInfCodeBookDataSet.Tables[0]);

            foreach (ResInfCodeBook resInfCodeBook in ListResInfMainCodeBook)
            {
                // restype becomes the first four digits plus the description and restdes the first
                // nine digits plus the description; "010203000000" gives "0102 - ..." and
                // "010203000 - ..." before digit conversion. Every rescode must have at least 12
                // characters, or the Substring calls throw.
                resInfCodeBook.restype = UnicodeNumEng2Ban(resInfCodeBook.rescode.Substring(0, 4)) + " - " + resInfCodeBook.resdesc.Trim();
                resInfCodeBook.restdes = UnicodeNumEng2Ban(resInfCodeBook.rescode.Substring(0, 9)) + " - " + resInfCodeBook.resdesc.Trim();
            }
            // Eight trailing zeros match level 1 codes such as "010000000000" and level 2 codes
            // such as "010200000000" alike.
            this.ListResInfMain1CodeBook = this.ListResInfMainCodeBook.FindAll(x => x.rescode.Substring(4, 8) == "00000000").ToList();
            
        }
        /// <summary>
        /// Turns the level boxes into a cumulative level string, fetches the entries for the group
        /// prefix mGrp1 and regroups them. The highest ticked box wins: with only chkLevel3 ticked,
        /// lvl1 is "123", boxes 1 to 3 become ticked and 4 and 5 are cleared. The boxes so always
        /// show a range starting at level 1, and chkLevel1 ends up ticked in every case.
        /// </summary>
        private void GetResInfData(string mGrp1)
        {
            string lvl1 = "1";
            lvl1 = chkLevel2.IsChecked == true ? "12" : lvl1;
            lvl1 = chkLevel3.IsChecked == true ? "123" : lvl1;
            lvl1 = chkLevel4.IsChecked == true ? "1234" : lvl1;
            lvl1 = chkLevel5.IsChecked == true ? "12345" : lvl1;
            chkLevel1.IsChecked = (lvl1.Contains("1"));
            chkLevel2.IsChecked = (lvl1.Contains("2"));
            chkLevel3.IsChecked = (lvl1.Contains("3"));
            chkLevel4.IsChecked = (lvl1.Contains("4"));
            chkLevel5.IsChecked = (lvl1.Contains("5"));

            ProcessAccessParams ProcAccPar = uimGen1.SetParamResInfCodeBook(WpfProcessClass.CompInfList[0].comcod, mGrp1, lvl1, "");
            DataSet ResInfCodeBookDataSet = WpfProcessClass.GetLmsDataSet(ProcAccPar, "CLASS");
            // On a failed fetch the previous LListResInfCodeBook is kept.
            if (ResInfCodeBookDataSet == null) return;

            List<ResInfCodeBook> ListResInfCodeBook0a = LandSurveyCal.AppCustomFunctions.DataTableToList<ResInfCodeBook>(ResInfCodeBookDataSet.Tables[0]);

            this.LListResInfCodeBook = GetGroupListSirInfCodeBook(ListResInfCodeBook0a);
        }

        /// <summary>
        /// Splits a flat list into per-level lists by where the trailing zeros begin and puts the
        /// flat list itself first. The five tests form a partition, so each code lands in exactly
        /// one level list. Example: in "010203040000" digits 9 to 11 are "000" but digits 7 to 11
        /// are "40000", so it is level 4. An all-zero code counts as level 1.
        /// </summary>
        private List<List<ResInfCodeBook>> GetGroupListSirInfCodeBook(List<ResInfCodeBook> ListResInfCodeBook0a)
        {
            List<ResInfCodeBook> ListResInfCodeBook1a = ListResInfCodeBook0a.FindAll(x => x.rescode.Substring(2, 10) == "0000000000").ToList();
            List<ResInfCodeBook> ListResInfCodeBook2a = ListResInfCodeBook0a.FindAll(x => x.rescode.Substring(4, 8) == "00000000" && x.rescode.Substring(2, 10) != "0000000000").ToList();
            List<ResInfCodeBook> ListResInfCodeBook3a = ListResInfCodeBook0a.FindAll(x => x.rescode.Substring(7, 5) == "00000" && x.rescode.Substring(4, 8) != "00000000").ToList();
            List<ResInfCodeBook> ListResInfCodeBook4a = ListResInfCodeBook0a.FindAll(x => x.rescode.Substring(9, 3) == "000" && x.rescode.Substring(7, 5) != "00000").ToList();
            List<ResInfCodeBook> ListResInfCodeBook5a = ListResInfCodeBook0a.FindAll(x => x.rescode.Substring(9, 3) != "000").ToList();

            List<List<ResInfCodeBook>> LListResInfCodeBook2 = new List<List<ResInfCodeBook>>();
            LListResInfCodeBook2.Add(ListResInfCodeBook0a);
            LListResInfCodeBook2.Add(ListResInfCodeBook1a);
            LListResInfCodeBook2.Add(ListResInfCodeBook2a);
            LListResInfCodeBook2.Add(ListResInfCodeBook3a);
            LListResInfCodeBook2.Add(ListResInfCodeBook4a);
            LListResInfCodeBook2.Add(ListResInfCodeBook5a);

            return LListResInfCodeBook2;
        }

        #region "Button Click"
        /// <summary>
        /// Rejects typed text containing any character other than ASCII 0 to 9 by marking the input
        /// handled.
        /// </summary>
        private void CodeValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            // Trims the selected group to the shortest prefix that still identifies it. Example:
            // "010200000" becomes "0102000", then "0102", and stays there because its second
            // segment "02" is not zero. Results have 2, 4, 7 or 9 characters.
            string mGrp1 = cmbMainGroup.SelectedValue.ToString().Substring(0, 9);
            mGrp1 = mGrp1.Substring(7, 2) == "00" ? mGrp1.Substring(0, 7) : mGrp1;
            mGrp1 = (mGrp1.Length == 7 && mGrp1.Substring(4, 3) == "000") ? mGrp1.Substring(0, 4) : mGrp1;
            mGrp1 = (mGrp1.Length == 4 && mGrp1.Substring(2, 2) == "00") ? mGrp1.Substring(0, 2) : mGrp1;

            // Level number for the report title, written with Bengali digits; it follows the same
            // rule as GetResInfData, where the highest ticked box wins.
            string lvl1 = "১";
            lvl1 = chkLevel2.IsChecked == true ? "২" : lvl1;
            lvl1 = chkLevel3.IsChecked == true ? "৩" : lvl1;
            lvl1 = chkLevel4.IsChecked == true ? "৪" : lvl1;
            lvl1 = chkLevel5.IsChecked == true ? "৫" : lvl1;

            GetResInfData(mGrp1);
            // If no fetch has ever succeeded, there is nothing to print.
            if (LListResInfCodeBook == null) return;
            // The report gets the flat list at index 0, holding every level fetched for the group.
            List<ResInfCodeBook> ListResInfCodeBook = LListResInfCodeBook[0].ToList();

            List<LandSurveyCal.AppReportClasses.ReportGeneralInfo> ListRptGenInf1 = WpfProcessClass.GetRptGenInfo(DateTime.Now);
            ListRptGenInf1[0].RptParVal1 = "সহায়ক কোড বিন্যাসের তালিকা (স্তর - " + lvl1 + ")";

            LocalReport lRptCodeBook1 = LandSurveyRpt.General.GeneralReportSetup.GetLocalReport("General.RptResCodeBook1", ListResInfCodeBook, null, ListRptGenInf1);

            string ReprotTitle = ListRptGenInf1[0].RptParVal1;
            string OptTag = ((ComboBoxItem)cmbOutputOption.SelectedItem).Tag.ToString().Trim();
            // PDF, PDF2, WORD and EXCEL pass straight through, NP becomes "Normal", and any other
            // tag becomes "PrintLayout".
            string RptViewx = (OptTag == "PDF" || OptTag == "PDF2" || OptTag == "WORD" || OptTag == "EXCEL") ? OptTag : (OptTag == "NP") ? "Normal" : "PrintLayout";
            WpfProcessClass.ViewReportInWindow(lRptCodeBook1, ReprotTitle, "Unknown_Normal_Dialog", RptViewx);
        }

        /// <summary>
        /// Refills cmbMainGroup with the cached entries under the group picked here. Example: a
        /// level 1 pick "0100..." gives maincode1 "0100", which is shortened to "01", so every
        /// entry starting with "01" is listed; a level 2 pick "0102..." keeps "0102". cmbMainGroup
        /// is reset to its first item each time.
        /// </summary>
        private void cmbMainGroup1_DropDownClosed(object sender, EventArgs e)
        {
            // Nothing to do when the combo has no selection.
            if (cmbMainGroup1.SelectedValue == null) return;
            cmbMainGroup1.ToolTip = cmbMainGroup1.Text.ToString();

            string maincode1 = cmbMainGroup1.SelectedValue.ToString().Substring(0, 4);
            maincode1 = maincode1.Substring(2, 2) == "00" ? maincode1.Substring(0, 2) : maincode1;
            this.ListResInfMain2CodeBook = this.ListResInfMainCodeBook.FindAll(x => x.rescode.Substring(0, maincode1.Length) == maincode1.Substring(0, maincode1.Length)).ToList();

            cmbMainGroup.ItemsSource = ListResInfMain2CodeBook;
            cmbMainGroup.SelectedIndex = 0;
            cmbMainGroup.ToolTip = cmbMainGroup.Text.ToString();

        }
        private void cmbMainGroup_DropDownClosed(object sender, EventArgs e)
        {
            cmbMainGroup.ToolTip = ((ComboBox)sender).Text.ToString();
        }

        /// <summary>
        /// Toggles between two states keyed on the button's caption. Showing loads the selected
        /// group, builds the tree and the grid, and locks both combos. The other state hides the
        /// grid and unlocks the combos for a new pick. The tree is cleared in both states.
        /// </summary>
        private void btnShowList_Click(object sender, RoutedEventArgs e)
        {
            // stklstv is enabled again only after a list has been built.
            stklstv.IsEnabled = false;
            if (cmbMainGroup.SelectedValue == null) return;
            UnCheckedAllPopups();

            treeRes.Items.Clear();

            if (btnShowList.Content.ToString() == "পরবর্তী তালিকা")
            {
                dgvRes.Visibility = Visibility.Hidden;

                cmbMainGroup1.IsEnabled = true;
                cmbMainGroup.IsEnabled = true;
                btnShowList.Content = "তালিকা দেখাও";
            }
            else
            {
                dgvRes.Visibility = Visibility.Visible;

                cmbMainGroup1.IsEnabled = false;
                cmbMainGroup.IsEnabled = false;
                // Same trimming as in btnGenerate_Click; the length of the result picks the tree's
                // root level in BindTree.
                string mGrp1 = cmbMainGroup.SelectedValue.ToString().Substring(0, 9);
                mGrp1 = mGrp1.Substring(7, 2) == "00" ? mGrp1.Substring(0, 7) : mGrp1;
                mGrp1 = (mGrp1.Length == 7 && mGrp1.Substring(4, 3) == "000") ? mGrp1.Substring(0, 4) : mGrp1;
                mGrp1 = (mGrp1.Length == 4 && mGrp1.Substring(2, 2) == "00") ? mGrp1.Substring(0, 2) : mGrp1;

                GetResInfData(mGrp1);

                // Every tree node built in this call shares the one context menu instance passed
                // here.
                BindTree(mGrp1, treeRes, LListResInfCodeBook, GetContextMenu());
                PrepareListView();

                btnShowList.Content = "পরবর্তী তালিকা";

                stklstv.IsEnabled = true;
            }
        }

        /// <summary>
        /// Picks the root level from the length of the trimmed group prefix: 9 starts at level 4, 7
        /// at level 3, 4 at level 2, and 2 builds the full five-level tree. Each child list is
        /// found by matching the parent's code prefix in the next level's list. An entry whose
        /// parent is not in the fetched data is therefore not shown.
        /// </summary>
        private void BindTree(string mGrp1, TreeView tv1, List<List<ResInfCodeBook>> LListResInfCodeBook, ContextMenu mnu1)
        {

            string cod1, cod2, cod3, cod4;
            if (mGrp1.Length > 7)//Main group 7th is nonzero
            {
                BindTree4th(tv1, LListResInfCodeBook, mnu1); return;
            }
            if (mGrp1.Length > 4)//Main group 5th is nonzero onwards
            {
                BindTree3rd(tv1, LListResInfCodeBook, mnu1); return;
            }
            if (mGrp1.Length > 2)//Main group 2nd is nonzero onwards
            {
                BindTree2nd(tv1, LListResInfCodeBook, mnu1); return;
            }

            {
                foreach (ResInfCodeBook y in LListResInfCodeBook[1])
                {

                    // This two-digit prefix is shared by every descendant of the level 1 node.
                    cod1 = y.rescode.Substring(0, 2);
                    TreeViewItem trn1 = new TreeViewItem
                    {
                        Header = UnicodeNumEng2Ban(y.rescode.Substring(0, 2)) + " - " + y.resdesc.Trim(),
                        Tag = y.rescode,
                        ToolTip = y.resdesc1,
                        ContextMenu = mnu1
                    };

                    // Headers show only the node's own segment; "010203000000" at level 3 is
                    // headed by its segment "030".
                    List<ResInfCodeBook> ListResInfCodeBook2 = LListResInfCodeBook[2].FindAll(x => x.rescode.Substring(0, 2) == cod1);
                    foreach (ResInfCodeBook y2 in ListResInfCodeBook2)
                    {
                        cod2 = y2.rescode.Substring(0, 4);
                        TreeViewItem trn2 = new TreeViewItem
                        {
                            Header = UnicodeNumEng2Ban(y2.rescode.Substring(2, 2)) + " - " + y2.resdesc.Trim(),
                            Tag = y2.rescode,
                            ToolTip = y2.resdesc1,
                            ContextMenu = mnu1
                        };
                        List<ResInfCodeBook> ListResInfCodeBook3 = LListResInfCodeBook[3].FindAll(x => x.rescode.Substring(0, 4) == cod2);
                        foreach (ResInfCodeBook y3 in ListResInfCodeBook3)
                        {
                            cod3 = y3.rescode.Substring(0, 7);
                            TreeViewItem trn3 = new TreeViewItem
                            {
                                Header = UnicodeNumEng2Ban(y3.rescode.Substring(4, 3)) + " - " + y3.resdesc.Trim(),
                                Tag = y3.rescode,
                                ToolTip = y3.resdesc1,
                                ContextMenu = mnu1
                            };
                            List<ResInfCodeBook> ListResInfCodeBook4 = LListResInfCodeBook[4].FindAll(x => x.rescode.Substring(0, 7) == cod3);
                            foreach (ResInfCodeBook y4 in ListResInfCodeBook4)
                            {
                                cod4 = y4.rescode.Substring(0, 9);
                                TreeViewItem trn4 = new TreeViewItem
                                {
                                    Header = UnicodeNumEng2Ban(y4.rescode.Substring(7, 2)) + " - " + y4.resdesc.Trim(),
                                    Tag = y4.rescode,
                                    ToolTip = y4.resdesc1,
                                    ContextMenu = mnu1
                                };
                                List<ResInfCodeBook> ListResInfCodeBook5 = LListResInfCodeBook[5].FindAll(x => x.rescode.Substring(0, 9) == cod4);
                                foreach (ResInfCodeBook y5 in ListResInfCodeBook5)
                                {
                                    TreeViewItem trn5 = new TreeViewItem
                                    {
                                        Header = UnicodeNumEng2Ban(y5.rescode.Substring(9, 3)) + " - " + y5.resdesc.Trim(),
                                        Tag = y5.rescode,
                                        ToolTip = y5.resdesc1,
                                        ContextMenu = mnu1
                                    };
                                    trn4.Items.Add(trn5);
                                }
                                trn3.Items.Add(trn4);
                            }
                            trn2.Items.Add(trn3);
                        }
                        trn1.Items.Add(trn2);
                    }
                    tv1.Items.Add(trn1);
                    // Only top-level nodes are expanded; deeper levels start collapsed.
                    trn1.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Same nesting as BindTree but rooted at level 2 entries; headers here show the raw
        /// segment digits without UnicodeNumEng2Ban.
        /// </summary>
        private void BindTree2nd(TreeView tv1, List<List<ResInfCodeBook>> LListResInfCodeBook, ContextMenu mnu1)
        {
            string cod2, cod3, cod4;
            foreach (ResInfCodeBook y in LListResInfCodeBook[2]) //res2
            {
                cod2 = y.rescode.Substring(0, 4);
                TreeViewItem trn2 = new TreeViewItem
                {
                    Header = y.rescode.Substring(2, 2) + " - " + y.resdesc.Trim(),
                    Tag = y.rescode,
                    ToolTip = y.resdesc1,
                    ContextMenu = mnu1
                };
                List<ResInfCodeBook> ListResInfCodeBook3 = LListResInfCodeBook[3].FindAll(x => x.rescode.Substring(0, 4) == cod2);
                foreach (ResInfCodeBook y3 in ListResInfCodeBook3)
                {
                    cod3 = y3.rescode.Substring(0, 7);
                    TreeViewItem trn3 = new TreeViewItem
                    {
                        Header = y3.rescode.Substring(4, 3) + " - " + y3.resdesc.Trim(),
                        Tag = y3.rescode,
                        ToolTip = y3.resdesc1,
                        ContextMenu = mnu1
                    };
                    List<ResInfCodeBook> ListResInfCodeBook4 = LListResInfCodeBook[4].FindAll(x => x.rescode.Substring(0, 7) == cod3);
                    foreach (ResInfCodeBook y4 in ListResInfCodeBook4)
                    {
                        cod4 = y4.rescode.Substring(0, 9);
                        TreeViewItem trn4 = new TreeViewItem
                        {
                            Header = y4.rescode.Substring(7, 2) + " - " + y4.resdesc.Trim(),
                            Tag = y4.rescode,
                            ToolTip = y4.resdesc1,
                            ContextMenu = mnu1
                        };
                        List<ResInfCodeBook> ListResInfCodeBook5 = LListResInfCodeBook[5].FindAll(x => x.rescode.Substring(0, 9) == cod4);
                        foreach (ResInfCodeBook y5 in ListResInfCodeBook5)
                        {
                            TreeViewItem trn5 = new TreeViewItem
                            {
                                Header = y5.rescode.Substring(9, 3) + " - " + y5.resdesc.Trim(),
                                Tag = y5.rescode,
                                ToolTip = y5.resdesc1,
                                ContextMenu = mnu1
                            };
                            trn4.Items.Add(trn5);
                        }
                        trn3.Items.Add(trn4);
                    }
                    trn2.Items.Add(trn3);
                }
                tv1.Items.Add(trn2);
                trn2.IsExpanded = true;
            }
        }
        /// <summary>
        /// Rooted at level 3 entries, with levels 4 and 5 nested below by prefix.
        /// </summary>
        private void BindTree3rd(TreeView tv1, List<List<ResInfCodeBook>> LListResInfCodeBook, ContextMenu mnu1)
        {
            string cod3, cod4;
            foreach (ResInfCodeBook y in LListResInfCodeBook[3])//res3
            {
                cod3 = y.rescode.Substring(0, 7);
                TreeViewItem trn3 = new TreeViewItem
                {
                    Header = y.rescode.Substring(4, 3) + " - " + y.resdesc.Trim(),
                    Tag = y.rescode,
                    ToolTip = y.resdesc1,
                    ContextMenu = mnu1
                };
                List<ResInfCodeBook> ListResInfCodeBook4 = LListResInfCodeBook[4].FindAll(x => x.rescode.Substring(0, 7) == cod3);
                foreach (ResInfCodeBook y4 in ListResInfCodeBook4)
                {
                    cod4 = y4.rescode.Substring(0, 9);
                    TreeViewItem trn4 = new TreeViewItem
                    {
                        Header = y4.rescode.Substring(7, 2) + " - " + y4.resdesc.Trim(),
                        Tag = y4.rescode,
                        ToolTip = y4.resdesc1,
                        ContextMenu = mnu1
                    };
                    List<ResInfCodeBook> ListResInfCodeBook5 = LListResInfCodeBook[5].FindAll(x => x.rescode.Substring(0, 9) == cod4);
                    foreach (ResInfCodeBook y5 in ListResInfCodeBook5)
                    {
                        TreeViewItem trn5 = new TreeViewItem
                        {
                            Header = y5.rescode.Substring(9, 3) + " - " + y5.resdesc.Trim(),
                            Tag = y5.rescode,
                            ToolTip = y5.resdesc1,
                            ContextMenu = mnu1
                        };
                        trn4.Items.Add(trn5);
                    }
                    trn3.Items.Add(trn4);
                }
                tv1.Items.Add(trn3);
                trn3.IsExpanded = true;
            }
        }
        /// <summary>
        /// Rooted at level 4 entries, each holding its level 5 children that share the first nine
        /// digits.
        /// </summary>
        private void BindTree4th(TreeView tv1, List<List<ResInfCodeBook>> LListResInfCodeBook, ContextMenu mnu1)
        {
            string cod4;
            foreach (ResInfCodeBook y in LListResInfCodeBook[4])// res4
            {
                cod4 = y.rescode.Substring(0, 9);
                TreeViewItem trn4 = new TreeViewItem
                {
                    Header = y.rescode.Substring(7, 2) + " - " + y.resdesc.Trim(),
                    Tag = y.rescode,
                    ToolTip = y.resdesc1,
                    ContextMenu = mnu1
                };
                List<ResInfCodeBook> ListResInfCodeBook5 = LListResInfCodeBook[5].FindAll(x => x.rescode.Substring(0, 9) == cod4);
                foreach (ResInfCodeBook y5 in ListResInfCodeBook5)
                {
                    TreeViewItem trn5 = new TreeViewItem
                    {
                        Header = y5.rescode.Substring(9, 3) + " - " + y5.resdesc.Trim(),
                        Tag = y5.rescode,
                        ToolTip = y5.resdesc1,
                        ContextMenu = mnu1
                    };
                    trn4.Items.Add(trn5);
                }
                tv1.Items.Add(trn4);
                trn4.IsExpanded = true;
            }
        }

        /// <summary>
        /// Builds the grid rows from the flat list, with 1-based serial numbers such as "1.". fbold
        /// is Bold for levels 1 to 4, whose last three digits are zero, and Normal for level 5.
        /// fcolor is Maroon for level 1, Blue for level 2, DarkGreen for level 3 and Black for
        /// levels 4 and 5. LListResInfCodeBook must not be null.
        /// </summary>
        private void PrepareListView()
        {
            var pars1 = this.LListResInfCodeBook[0].AsEnumerable();
            var pars2 = pars1.Select((x, index) => new
            {
                slnum = (index + 1) + ".",
                x.rescode,
                x.rescode1,
                x.restype,
                x.resdesc,
                x.restdes,
                x.resunit
            });
            var pars3 = pars2.ToList();
            var pars4 = new List<LandSurveyUil.uimLisGeneral.ResListViewItem>();
            foreach (var x in pars3)
            {
                pars4.Add(new LandSurveyUil.uimLisGeneral.ResListViewItem {
                    slnum = UnicodeNumEng2Ban(x.slnum),
                    rescode = x.rescode,
                    rescode1 = UnicodeNumEng2Ban(x.rescode1),
                    restype = x.restype,
                    resdesc = x.resdesc,
                    restdes = x.restdes,
                    resunit = x.resunit,
                    fbold = x.rescode.Substring(9, 3) == "000" ? "Bold" : "Normal",
                    fcolor = x.rescode.Substring(2, 10) == "0000000000" ? "Maroon" : x.rescode.Substring(4, 8) == "00000000" ? "Blue" : x.rescode.Substring(7, 5) == "00000" ? "DarkGreen" : "Black"
                });
            }
            dgvRes.ItemsSource = pars4;

            dgvRes.ContextMenu= GetContextMenu();
        }

        /// <summary>
        /// Shared handler: btnExpandAll expands, and any other button collapses.
        /// </summary>
        private void btnExpandCollapse_Click(object sender, RoutedEventArgs e)
        {
            bool expandcollapse = ((Button)sender).Name == "btnExpandAll";
            foreach (TreeViewItem treevX in treeRes.Items) TreeViewItemsExpandCollapse(treevX, expandcollapse);
        }
        /// <summary>
        /// Recurses depth-first and sets IsExpanded on every descendant.
        /// </summary>
        private void TreeViewItemsExpandCollapse(TreeViewItem treevX, bool ExpandCollapse = false)
        {
            treevX.IsExpanded = ExpandCollapse;
            foreach (TreeViewItem trn1 in treevX.Items)
            {
                trn1.IsExpanded = ExpandCollapse;
                if (trn1.Items.Count > 0) TreeViewItemsExpandCollapse(trn1, ExpandCollapse);
            }
        }

        #endregion "Button Click"

        #region "Add/Edit Codes"

        private void chkExtraInfo_Click(object sender, RoutedEventArgs e)
        {
            this.stkpExtraCode.Visibility = chkExtraInfo.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Entering edit mode first hides the extra-info panel; if a grid row is selected, its data
        /// fills the entry fields. At the end the entry grid's visibility follows chkAdEd, so
        /// unchecking the box hides the grid again.
        /// </summary>
        private void ChkAdEd_Click(object sender, RoutedEventArgs e)
        {
            this.stkpExtraCode.Visibility = Visibility.Collapsed;
            chkExtraInfo.IsChecked = false;

            if (chkAdEd.IsChecked == true)
            {
                if (dgvRes.SelectedIndex >= 0)
                {
                    var datarow = (LandSurveyUil.uimLisGeneral.ResListViewItem)dgvRes.SelectedItem;
                    showTextBoxData(datarow.rescode);
                }
                chkExtraInfo.IsChecked = false;
                // With the box unchecked, this call collapses stkpExtraCode, so the panel and the
                // box agree.
                chkExtraInfo_Click(null, null);
                
            }

            this.gridCodeEntry.Visibility = chkAdEd.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Enter moves focus to the next control, so the code fields can be filled in sequence.
        /// </summary>
        private void txtRes_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Return)) return;
            var element = sender as UIElement;
            element?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Builds a fresh menu on each call. All four items share ContextMenu_OnClick, which
        /// switches on the item's Tag, so these Tag strings must match its case labels.
        /// </summary>
        private ContextMenu GetContextMenu()
        {
            ContextMenu mi1 = new ContextMenu();
            MenuItem mi1Add = new MenuItem();
            mi1Add.Header = "সংযোজন";
            mi1Add.Tag = "Add";
            mi1Add.Click += ContextMenu_OnClick;

            MenuItem mi1Edt = new MenuItem();
            mi1Edt.Header = "পরিবর্তন";
            mi1Edt.Tag = "Edit";
            mi1Edt.Click += ContextMenu_OnClick;

            MenuItem mi1Vw = new MenuItem();
            mi1Vw.Header = "দৃশ্যমান";
            mi1Vw.Tag = "View";
            mi1Vw.Click += ContextMenu_OnClick;

            MenuItem mi1Ext = new MenuItem();
            mi1Ext.Header = "বিস্তরিত তথ্য";
            mi1Ext.Tag = "Add/Edit Extra Info";
            mi1Ext.Click += ContextMenu_OnClick;

            mi1.Items.Add(mi1Add);
            mi1.Items.Add(mi1Edt);
            mi1.Items.Add(mi1Vw);
            mi1.Items.Add(mi1Ext);

            return mi1;
        }

        /// <summary>
        /// Acts on the row selected in dgvRes, even when the menu was opened on a tree node.
        /// Without a selected row nothing happens, and with chkAdEd hidden only View proceeds. The
        /// fields are loaded and edit mode is turned on before the switch, so Add and Edit start
        /// from a filled form.
        /// </summary>
        private void ContextMenu_OnClick(object sender, RoutedEventArgs e)
        {
            string triggerAct = ((MenuItem)sender).Tag.ToString();
            // Placeholder meaning no grid row is selected.
            string curRow = "XXXXXXXXXXXX";
            if (dgvRes.SelectedItem != null)
            {
                var datarow = (LandSurveyUil.uimLisGeneral.ResListViewItem)dgvRes.SelectedItem;
                curRow = datarow.rescode;
            }

            if (curRow == "XXXXXXXXXXXX") return; // test if curRow not given incorrectly 
            if (chkAdEd.Visibility != Visibility.Visible && triggerAct != "View") return;

            showTextBoxData(curRow);
            chkAdEd.IsChecked = true;
            ChkAdEd_Click(null, null);


            switch (triggerAct)
            {
                case "Add":
                    // A throwaway Button carrying only a Name lets btnRes_Click's switch on the
                    // button name be reused.
                    btnRes_Click(new Button {Name= "btnAdd" }, null);
                    break;
                case "Edit":
                    btnRes_Click(new Button { Name = "btnEdit" }, null);
                    break;
                case "View":
                    // View makes the form read-only by disabling all three action buttons;
                    // btnCancel enables Add and Edit again.
                    btnAdd.IsEnabled = false;
                    btnEdit.IsEnabled = false;
                    btnUpdate.IsEnabled = false;
                    break;
                case "Add/Edit Extra Info":
                    // treeRes is passed as sender because TreeRes_GotFocus casts its sender to
                    // TreeView.
                    TreeRes_GotFocus(treeRes, null);
                    break;
            }
        }

        /// <summary>
        /// Fills the ancestor summary and the entry fields for Code1. Ancestors are found by
        /// padding each prefix with zeros: for "010203040050" they are "010000000000",
        /// "010200000000", "010203000000" and "010203040000". An ancestor is listed only when every
        /// higher ancestor exists and it differs from Code1. For the level 2 code "010200000000",
        /// only the level 1 ancestor is listed.
        /// </summary>
        private void showTextBoxData(string Code1)
        {
            this.txtblMnGr.Text = "";
            string cod1 = Code1.Substring(0, 2) + "0000000000";
            string cod2 = Code1.Substring(0, 4) + "00000000";
            string cod3 = Code1.Substring(0, 7) + "00000";
            string cod4 = Code1.Substring(0, 9) + "000";

            List<ResInfCodeBook> Res1 = ListResInfMainCodeBook.FindAll(x => x.rescode == cod1);
            List<ResInfCodeBook> Res2 = ListResInfMainCodeBook.FindAll(x => x.rescode == cod2);
            List<ResInfCodeBook> Res3 = ListResInfMainCodeBook.FindAll(x => x.rescode == cod3);
            List<ResInfCodeBook> Res4 = ListResInfMainCodeBook.FindAll(x => x.rescode == cod4);

            string mainLv1 = (Res1.Count > 0 && Res1[0].rescode != Code1) ? "১ম স্তর : " + Res1[0].rescode1.Trim() + " " + Res1[0].resdesc.Trim() : "";
            mainLv1 += (Res1.Count > 0 && Res2.Count > 0 && Res2[0].rescode != Code1) ? "\n২য় স্তর : " + Res2[0].rescode1.Trim() + " " + Res2[0].resdesc.Trim() : "";
            mainLv1 += (Res1.Count > 0 && Res2.Count > 0 && Res3.Count > 0 && Res3[0].rescode != Code1) ? "\n৩য় স্তর : " + Res3[0].rescode1.Trim() + " " + Res3[0].resdesc.Trim() : "";
            mainLv1 += (Res1.Count > 0 && Res2.Count > 0 && Res3.Count > 0 && Res4.Count > 0 && Res4[0].rescode != Code1) ? "\n৪র্থ স্তর : " + Res4[0].rescode1.Trim() + " " + Res4[0].resdesc.Trim() : "";

            this.txtblMnGr.Text = UnicodeNumEng2Ban(mainLv1);

            // Code1 must be in the last fetched list; an empty match makes the [0] access below
            // throw IndexOutOfRangeException.
            ResInfCodeBook[] ListResInfCodeBook2 = this.LListResInfCodeBook[0].FindAll(x => x.rescode == Code1).ToArray();


            string Codexx = ListResInfCodeBook2[0].rescode.Trim();
            // The 2, 2, 3, 2 and 3 digit segments fill the five code boxes in order.
            this.txtResCode1.Text = UnicodeNumEng2Ban(Codexx.Substring(0, 2));
            this.txtResCode2.Text = UnicodeNumEng2Ban(Codexx.Substring(2, 2));
            this.txtResCode3.Text = UnicodeNumEng2Ban(Codexx.Substring(4, 3));
            this.txtResCode4.Text = UnicodeNumEng2Ban(Codexx.Substring(7, 2));
            this.txtResCode5.Text = UnicodeNumEng2Ban(Codexx.Substring(9, 3));
            this.lblResCode.Content = UnicodeNumEng2Ban(ListResInfCodeBook2[0].rescode1.ToString());
            // Tag keeps the unconverted code for later lookups, while Content holds the display
            // form.
            this.lblResCode.Tag = Codexx;
            this.txtresdesc.Text = ListResInfCodeBook2[0].resdesc.Trim();
            this.txtresunit.Text = ListResInfCodeBook2[0].resunit.Trim();
            this.txtrestype.Text = ListResInfCodeBook2[0].restype.Trim();
            this.txtrestdes.Text = ListResInfCodeBook2[0].restdes.Trim();

            // The fields stay read-only until Add or Edit enables spnlCodeEntry.
            this.spnlCodeEntry.IsEnabled = false;
        }

        private void lbldgExtraInfoRptSlno_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Shared handler dispatched on the button's Name. Add keeps the first two segments fixed,
        /// so a new code can differ only at levels 3 to 5, and only at levels whose box is ticked.
        /// Edit locks every code segment and leaves only the text fields open. btnUpdate.Tag
        /// records the mode for UpdateResInf, and Cancel sets it to "None".
        /// </summary>
        private void btnRes_Click(object sender, RoutedEventArgs e)
        {
            string btnName = ((Button)sender).Name.ToString().Trim();
            switch (btnName)
            {
                case "btnAdd":
                    this.spnlCodeEntry.IsEnabled = true;
                    this.txtResCode1.IsEnabled = false;
                    this.txtResCode2.IsEnabled = false;
                    this.txtResCode3.IsEnabled = chkLevel3.IsChecked == true;
                    this.txtResCode4.IsEnabled = chkLevel4.IsChecked == true;
                    this.txtResCode5.IsEnabled = chkLevel5.IsChecked == true;
                    this.btnUpdate.Tag = "Add";
                    AddEdit();
                    this.txtResCode5.Focus(); break;
                case "btnEdit":
                    this.spnlCodeEntry.IsEnabled = true;
                    this.txtResCode1.IsEnabled = false;
                    this.txtResCode2.IsEnabled = false;
                    this.txtResCode3.IsEnabled = false;
                    this.txtResCode4.IsEnabled = false;
                    this.txtResCode5.IsEnabled = false;
                    this.btnUpdate.Tag = "Edit";
                    AddEdit();
                    this.txtresdesc.Focus(); break;
                case "btnUpdate":
                    UpdateResInf(); break;
                case "btnCancel":
                    this.btnUpdate.Tag = "None";
                    this.btnUpdate.IsEnabled = false;
                    this.btnAdd.IsEnabled = true;
                    this.btnEdit.IsEnabled = true;
                    this.chkAdEd.IsChecked = false;
                    ChkAdEd_Click(null, null);
                    
                    break;
            }
        }

        /// <summary>
        /// Validates, confirms and saves the code, then refreshes the tree, the list and the grid.
        /// </summary>
        private void UpdateResInf()
        {
            string Rescode1 = this.txtResCode1.Text.Trim() + this.txtResCode2.Text.Trim() + this.txtResCode3.Text.Trim() + this.txtResCode4.Text.Trim() + this.txtResCode5.Text.Trim();
            // The code is rebuilt from the five boxes and converted before checking. A zero
            // segment may be followed only by zeros: "010000030000" is rejected because segment 2
            // is "00" while digits 4 to 11 are not all zero.
            Rescode1 = UnicodeNumBan2Eng(Rescode1);
            // ignore invalid main groups
            if (Rescode1.Length != 12 || (Rescode1.Substring(2, 2) == "00" && Rescode1.Substring(4, 8) != "00000000") || (Rescode1.Substring(4, 3) == "000" && Rescode1.Substring(7, 5) != "00000") || (Rescode1.Substring(7, 2) == "00" && Rescode1.Substring(9, 3) != "000"))
            {
                MessageBox.Show("অকার্য্যকর কোডটি সংরক্ষণ করা হয় নাই।\nকার্য্যকর কোড দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // ignore repeated groups
            if (this.btnUpdate.Tag.ToString().Trim() == "Add") { 
                // Duplicates are checked only against the last fetched list, that is, the current
                // group at the ticked levels.
                List<ResInfCodeBook> res0 = LListResInfCodeBook[0].FindAll(x => x.rescode == Rescode1) ;
                if(res0.Count>0)
                { 
                    MessageBox.Show("কোডটি ইতোমধ্যে সংরক্ষণ করা হয়েছে দরকার নাই।\nপুনরায় সংরক্ষণ করার দরকার নাই, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            // Any answer other than Yes, including Cancel, aborts the save.
            if (MessageBox.Show("তথ্য সংরক্ষণ নিশ্চিত", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes) != MessageBoxResult.Yes) return;


            string resdesc = this.txtresdesc.Text.Trim();
            string restype = this.txtrestype.Text.Trim();
            string restdes = this.txtrestdes.Text.Trim();
            string resunit = this.txtresunit.Text.Trim();
            string AddEdit1 = this.btnUpdate.Tag.ToString().Trim();

            // AddEdit1 carries "Add" or "Edit" from btnUpdate.Tag into the update call.
            ProcessAccessParams ProcAccPar = uimGen1.SetParamUpdateResInf(WpfProcessClass.CompInfList[0].comcod, Rescode1, resdesc, restype, restdes, resunit, AddEdit1);
            DataSet ds = WpfProcessClass.GetLmsDataSet(ProcAccPar, "CLASS");
            if (ds == null)
            {
                // On failure, the first entry of DatabaseErrorInfoList is shown.
                MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            this.lblResCode.Content = this.txtResCode1.Text.Trim() + "-" + this.txtResCode2.Text.Trim() + "-" + this.txtResCode3.Text.Trim() + "-" + this.txtResCode4.Text.Trim() + "-" + this.txtResCode5.Text.Trim();
            this.lblResCode.Tag = Rescode1;
            this.btnUpdate.IsEnabled = false;
            this.btnAdd.IsEnabled = true;
            this.btnEdit.IsEnabled = true;
            string mGrp1 = cmbMainGroup.SelectedValue.ToString().Substring(0, 9);
            mGrp1 = mGrp1.Substring(7, 2) == "00" ? mGrp1.Substring(0, 7) : mGrp1;
            mGrp1 = (mGrp1.Length == 7 && mGrp1.Substring(4, 3) == "000") ? mGrp1.Substring(0, 4) : mGrp1;
            mGrp1 = (mGrp1.Length == 4 && mGrp1.Substring(2, 2) == "00") ? mGrp1.Substring(0, 2) : mGrp1;
            // The tree is patched in place rather than rebuilt; the list is then refetched and the
            // grid rebuilt, so the saved row appears and gets selected.
            AddEditTreeNode(AddEdit1, Rescode1, resdesc);
            GetResInfData(mGrp1);
            PrepareListView();
            ScrollSelectListViewItem(Rescode1);
        }

        /// <summary>
        /// Enters the pending state: only Update stays enabled until it succeeds or Cancel is
        /// pressed.
        /// </summary>
        private void AddEdit()
        {
            this.btnUpdate.IsEnabled = true;
            this.btnAdd.IsEnabled = false;
            this.btnEdit.IsEnabled = false;
            
        }
        /// <summary>
        /// Shows a saved code in treeRes, with a header built from the code's own segment as in
        /// BindTree. For Edit it looks up to five levels deep for the node whose Tag equals the
        /// code and replaces that node's header. For Add it looks up to four levels deep for the
        /// parent node and appends the new node under it.
        /// </summary>
        private void AddEditTreeNode(string AddEdit1, string Rescode1, string Resdesc1)
        {
            TreeViewItem nw = new TreeViewItem
            {
                Tag = Rescode1,
                ContextMenu = GetContextMenu(),
                Header = UnicodeNumEng2Ban(Rescode1.Substring(2, 10) == "0000000000" ? Rescode1.Substring(0, 2) : Rescode1.Substring(4, 8) == "00000000" ? Rescode1.Substring(2, 2) : Rescode1.Substring(7, 5) == "00000" ? Rescode1.Substring(4, 3) : Rescode1.Substring(9, 3) == "000" ? Rescode1.Substring(7, 2) : Rescode1.Substring(9, 3)) + " - " +  Resdesc1
            };

            // The parent code is the prefix one level up, padded with zeros. Example: in
            // "010203000000" digits 4 to 11 are not all zero but digits 7 to 11 are, so the parent
            // is "010200000000".
            string slnExist = Rescode1.Substring(4, 8) == "00000000" ? Rescode1.Substring(0, 2) + "0000000000" : Rescode1.Substring(7, 5) == "00000" ? Rescode1.Substring(0, 4) + "00000000" : Rescode1.Substring(9, 3) == "000" ? Rescode1.Substring(0, 7) + "00000" : Rescode1.Substring(0, 9) + "000";

            TreeView treeX = treeRes;
            if (treeX == null) return;

            if (AddEdit1.Contains("Edit"))
            {
                #region "search existing node"
                foreach (TreeViewItem tv0 in treeX.Items) {

                    if (tv0.Tag.ToString() == Rescode1)
                    {
                        // Reassigning nw lets the selection below mark the existing node instead
                        // of the unattached new one.
                        tv0.Header = nw.Header; nw = tv0;
                        break;
                    }
                    if (tv0.Items.Count > 0) 
                    {
                        foreach (TreeViewItem tv1 in tv0.Items) 
                        {

                            if (tv1.Tag.ToString() == Rescode1)
                            {
                                tv1.Header = nw.Header; nw = tv1;
                                break;
                            }
                            if (tv1.Items.Count > 0) 
                            {
                                foreach (TreeViewItem  tv2 in tv1.Items) 
                                {
                                    if (tv2.Tag.ToString() == Rescode1)
                                    {
                                        tv2.Header = nw.Header; nw = tv2;
                                        break;
                                    }
                                    if (tv2.Items.Count > 0)
                                    {
                                        foreach (TreeViewItem tv3 in tv2.Items)
                                        {
                                            if (tv3.Tag.ToString() == Rescode1)
                                            {
                                                tv3.Header = nw.Header; nw = tv3;
                                                break;
                                            }
                                            if (tv3.Items.Count > 0)
                                            {
                                                foreach (TreeViewItem tv4 in tv3.Items)
                                                {
                                                    if (tv4.Tag.ToString() == Rescode1)
                                                    {
                                                        tv4.Header = nw.Header; nw = tv4;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }      
                #endregion "search existing node"
                nw.IsSelected = true;
            }
            else
            {
                #region "search node including parent node"
                foreach (TreeViewItem tv0 in treeX.Items)
                {
                    if (tv0.Tag.ToString() == slnExist)
                    {
                        // A new child is appended at the end of the parent's children, not at its
                        // sorted position; the reload that follows puts the grid back in order.
                        tv0.Items.Add(nw);
                        break;
                    }
                    if (tv0.Items.Count > 0)
                    {
                        foreach (TreeViewItem tv1 in tv0.Items)
                        {
                            if (tv1.Tag.ToString() == slnExist)
                            {
                                tv1.Items.Add(nw);
                                tv1.IsExpanded = true;
                                break;
                            }
                            if (tv1.Items.Count > 0)
                            {
                                foreach (TreeViewItem tv2 in tv1.Items)
                                {
                                    if (tv2.Tag.ToString() == slnExist)
                                    {
                                        tv2.Items.Add(nw);
                                        tv2.IsExpanded = true;
                                        break;
                                    }
                                    if (tv2.Items.Count > 0)
                                    {
                                        foreach (TreeViewItem tv3 in tv2.Items)
                                        {
                                            if (tv3.Tag.ToString() == slnExist)
                                            {
                                                tv3.Items.Add(nw);
                                                tv3.IsExpanded = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion "search node including parent node"
                nw.IsSelected = true;
            }
        }

        /// <summary>
        /// Opens edit mode for the selected row, but only when chkAdEd is visible.
        /// </summary>
        private void DgvRes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgvRes.SelectedItem == null || chkAdEd.Visibility != Visibility.Visible) return;
            this.chkAdEd.IsChecked = true;
            ChkAdEd_Click(null, null);
        }

        private void DgvRes_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            // Null arguments are fine because the handler reads only dgvRes and chkAdEd.
            DgvRes_MouseDoubleClick(null,null);
        }

        /// <summary>
        /// Enter commits the current cell and then the row, and is marked handled so the DataGrid's
        /// own Enter handling does not move the selection; KeyUp still fires and opens edit mode.
        /// </summary>
        private void DgvRes_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                {
                    dgvRes.CommitEdit(DataGridEditingUnit.Cell, false);
                    dgvRes.CommitEdit(DataGridEditingUnit.Row, false);
                    e.Handled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Syncs with the selected tree node: it loads the edit fields when edit mode is on and
        /// selects the matching grid row. ContextMenu_OnClick also calls it directly with treeRes.
        /// </summary>
        private void TreeRes_GotFocus(object sender, RoutedEventArgs e)
        {
            TreeView tv1 = (TreeView)sender;
            if (tv1.SelectedItem == null) return;
         
            string Code1 = ((TreeViewItem)tv1.SelectedItem).Tag.ToString().Trim();
            if (chkAdEd.IsChecked == true) showTextBoxData(Code1);
            if (chkExtraInfo.IsChecked == true) ShowExtraData(Code1);
            ScrollSelectListViewItem(Code1);
        }

        /// <summary>
        /// Selects the first grid row with this rescode and scrolls it into view; an unknown code
        /// changes nothing.
        /// </summary>
        private void ScrollSelectListViewItem(string rescode1)
        {
            List<LandSurveyUil.uimLisGeneral.ResListViewItem> dgrow = dgvRes.Items.OfType<LandSurveyUil.uimLisGeneral.ResListViewItem>().ToList().FindAll(x => x.rescode == rescode1);
            if (dgrow.Count > 0)
            {
                dgvRes.ScrollIntoView(dgrow[0]);
                dgvRes.SelectedItem = dgrow[0];
            }
        }

        #endregion "Add/Edit Codes"

        //extra codes
        private void ShowExtraData(string Code1)
        {
            ResInfCodeBook[] ListResInfCodeBook2 = this.LListResInfCodeBook[0].FindAll(x => x.rescode == Code1).ToArray();
        }

        #region "Auto Complete Resource  Code"
        /// <summary>
        /// An empty pattern cancels binding; otherwise the suggestions come from GetResInfList.
        /// </summary>
        private void AutoCompleteResCode_PatternChanged(object sender, UserControls.AutoComplete.AutoCompleteArgs args)
        {
            if (string.IsNullOrEmpty(args.Pattern))
                args.CancelBinding = true;
            else
                args.DataSource = GetResInfList(args.Pattern);
        }
        /// <summary>
        /// The pattern is converted with UnicodeNumEng2Ban and matched as a substring of each
        /// trimmed resdesc1 in the last fetched list; the first 100 matches are returned in list
        /// order.
        /// </summary>
        private ObservableCollection<ResInfCodeBook> GetResInfList(string Pattern)
        {
            Pattern = LandSurveyCal.AppCustomFunctions.UnicodeNumEng2Ban(Pattern);

            return new ObservableCollection<ResInfCodeBook>(LListResInfCodeBook[0].Where((x, match) =>x.resdesc1.Trim().Contains(Pattern.Trim())).Take(100)); // for performance ref on Take()   
        }

        /// <summary>
        /// Jumps the grid to the code picked in the search box, then clears the box; an empty value
        /// does nothing.
        /// </summary>
        private void BtnFindAreaCode_Click(object sender, RoutedEventArgs e)
        {
            if (AutoCompleteResCode.SelectedValue == null) return;
            string RSCode1 = AutoCompleteResCode.SelectedValue.ToString().Trim();
            AutoCompleteResCode.SelectedValue = null;
            if (RSCode1.Length == 0) return;
            ScrollSelectListViewItem(RSCode1);
        }
        #endregion "Auto."
    }

}
