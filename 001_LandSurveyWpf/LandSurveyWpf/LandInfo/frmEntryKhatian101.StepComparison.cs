/*
 * Compares a khatian's owner and plot rows at the current edit step with the matching step-0 rows
 * from the backup lists, and also runs navigation, search, delete and user-khatian selection for
 * the khatian list on the entry form. Each compare method cuts its list down to current-step rows
 * and marks every changed cell red. It then appends step-0 rows marked for strike-through: one for
 * each changed record, holding only the old values, and one for each backup record whose key is
 * missing. Both compare methods read EntryEditStep1 and the Bkp lists, so those must be loaded
 * before either runs. The navigation and search handlers use the same index for dgvKhatList and
 * KhatianTransList1, so they depend on the grid showing that list in the same order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;

using LandSurveyWpf.UserControls;
using LandSurveyWpf;

using LandSurveyUil;
using static LandSurveyUil.uimLisGeneral;
using static LandSurveyUil.uimLisLandInfo;

using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;

using System.Data.SqlClient;

namespace LandSurveyWpf.LandInfo
{
    /// <summary>
    /// Interaction logic for frmEntryKhatian101.xaml
    /// </summary>
    public partial class frmEntryKhatian101 : UserControl
    {
        #region "Compare Owners Step1 With Step0"
        /// <summary>
        /// Owners are matched on rsnum, unitcod, khtnum, ownrgrp and ownrnum. When the step-0 owner
        /// name is "B" and the current name is "A", the current row's name turns red, and a
        /// DarkBlue step-0 row is added with ownname "B" and its strike-through visible.
        /// </summary>
        void CompareOwnersStep1WithStep0()
        {
            // Collects the step-0 rows that hold changed values. They are appended only after the
            // loop, because adding to KhatOwnerList1 while it is being enumerated would throw.
            List<KhatOwnerListViewItem> KhatOwn1 = new List<KhatOwnerListViewItem>();
            // Replaces the list with a new list that keeps only the rows whose ownver equals the
            // current edit step. Rows of other versions drop out of the display.
            KhatOwnerList1 = KhatOwnerList1.FindAll(x => x.ownver == EntryEditStep1).ToList();
            foreach (var item in KhatOwnerList1)
            {
                // Each field is trimmed once here so that stray padding on either side does not
                // count as a change.
                string rsnum1 = item.rsnum.Trim();
                string unitCode1 = item.unitcod.Trim();
                string khatNum1 = item.khtnum.Trim();
                string ownerGrp1 = item.ownrgrp.Trim();
                string ownerNum1 = item.ownrnum.Trim();
                string ownerName1 = item.ownname.Trim();
                string gender1 = item.gender.Trim();
                string nidnum1 = item.nidnum.Trim();
                string bregnum1 = item.bregnum.Trim();
                string fathernam1 = item.fathernam.Trim();
                string mothernam1 = item.mothernam.Trim();
                string spousenam1 = item.spousenam.Trim();
                string phone011 = item.phone01.Trim();
                string address011 = item.address01.Trim();
                string ownrarea1 = item.ownrarea.Trim();

                // Only a step-0 backup row (ownver 0) counts as the counterpart. When there are
                // several matches, only the first one is used below.
                List<KhatOwnerListViewItem> Kown1 = BkpKhatOwnerList1.FindAll(x =>
                    x.rsnum == rsnum1 && x.unitcod == unitCode1 && x.khtnum.Trim() == khatNum1.Trim() && x.ownrgrp.Trim() == ownerGrp1 && x.ownrnum.Trim() == ownerNum1 && x.ownver == 0);
                if (Kown1.Count > 0)
                {
                    // Each value field keeps the old step-0 value only where it differs from the
                    // current one, and is "" where the two are equal. Each matching strike-through
                    // flag is "Visible" only when the old value differs and is non-empty.
                    KhatOwnerListViewItem tmpItem = new KhatOwnerListViewItem
                    {
                        rsnum = Kown1[0].rsnum,
                        unitcod = Kown1[0].unitcod,
                        khtnum = Kown1[0].khtnum,
                        ownrgrp = Kown1[0].ownrgrp,
                        ownrnum = Kown1[0].ownrnum,
                        ownver = Kown1[0].ownver,
                        ownname = ownerName1 != Kown1[0].ownname.Trim() ? Kown1[0].ownname.Trim() : "",
                        gender = gender1 != Kown1[0].gender.Trim() ? Kown1[0].gender.Trim() : "",
                        nidnum = nidnum1 != Kown1[0].nidnum.Trim() ? Kown1[0].nidnum.Trim() : "",
                        bregnum = bregnum1 != Kown1[0].bregnum.Trim() ? Kown1[0].bregnum.Trim() : "",
                        fathernam = fathernam1 != Kown1[0].fathernam.Trim() ? Kown1[0].fathernam.Trim() : "",
                        mothernam = mothernam1 != Kown1[0].mothernam.Trim() ? Kown1[0].mothernam.Trim() : "",
                        spousenam = spousenam1 != Kown1[0].spousenam.Trim() ? Kown1[0].spousenam.Trim() : "",
                        phone01 = phone011 != Kown1[0].phone01.Trim() ? Kown1[0].phone01.Trim() : "",
                        address01 = address011 != Kown1[0].address01.Trim() ? Kown1[0].address01.Trim() : "",
                        ownrarea = ownrarea1 != Kown1[0].ownrarea.Trim() ? Kown1[0].ownrarea.Trim() : "",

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

                        ownname_sthru = ownerName1 != Kown1[0].ownname.Trim() && Kown1[0].ownname.Trim().Length > 0 ? "Visible" : "Collapsed",
                        gender_sthru = gender1 != Kown1[0].gender.Trim() && Kown1[0].gender.Trim().Length > 0 ? "Visible" : "Collapsed",
                        nidnum_sthru = nidnum1 != Kown1[0].nidnum.Trim() && Kown1[0].nidnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        bregnum_sthru = bregnum1 != Kown1[0].bregnum.Trim() && Kown1[0].bregnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        fathernam_sthru = fathernam1 != Kown1[0].fathernam.Trim() && Kown1[0].fathernam.Trim().Length > 0 ? "Visible" : "Collapsed",
                        mothernam_sthru = mothernam1 != Kown1[0].mothernam.Trim() && Kown1[0].mothernam.Trim().Length > 0 ? "Visible" : "Collapsed",
                        spousenam_sthru = spousenam1 != Kown1[0].spousenam.Trim() && Kown1[0].spousenam.Trim().Length > 0 ? "Visible" : "Collapsed",
                        phone01_sthru = phone011 != Kown1[0].phone01.Trim() && Kown1[0].phone01.Trim().Length > 0 ? "Visible" : "Collapsed",
                        address01_sthru = address011 != Kown1[0].address01.Trim() && Kown1[0].address01.Trim().Length > 0 ? "Visible" : "Collapsed",
                        ownrarea_sthru = ownrarea1 != Kown1[0].ownrarea.Trim() && Kown1[0].ownrarea.Trim().Length > 0 ? "Visible" : "Collapsed",
                    };
                    // The diff row is added only if at least one old value differs and is
                    // non-empty. If every field matches, or the only changes replace an empty old
                    // value, the concatenation is empty and no row is added.
                    if ((tmpItem.ownname + tmpItem.gender + tmpItem.nidnum + tmpItem.bregnum + tmpItem.fathernam + tmpItem.mothernam + tmpItem.spousenam + tmpItem.phone01 + tmpItem.address01 + tmpItem.ownrarea).Length > 0) KhatOwn1.Add(tmpItem);

                    // A current cell turns red on any difference, including when the old value was
                    // empty. Its color is left alone otherwise, so a red set by an earlier pass
                    // stays red.
                    item.ownname_color = ownerName1 != Kown1[0].ownname.Trim() ? "Red" : item.ownname_color;
                    item.gender_color = gender1 != Kown1[0].gender.Trim() ? "Red" : item.gender_color;
                    item.nidnum_color = nidnum1 != Kown1[0].nidnum.Trim() ? "Red" : item.nidnum_color;
                    item.bregnum_color = bregnum1 != Kown1[0].bregnum.Trim() ? "Red" : item.bregnum_color;
                    item.fathernam_color = fathernam1 != Kown1[0].fathernam.Trim() ? "Red" : item.fathernam_color;
                    item.mothernam_color = mothernam1 != Kown1[0].mothernam.Trim() ? "Red" : item.mothernam_color;
                    item.spousenam_color = spousenam1 != Kown1[0].spousenam.Trim() ? "Red" : item.spousenam_color;
                    item.phone01_color = phone011 != Kown1[0].phone01.Trim() ? "Red" : item.phone01_color;
                    item.address01_color = address011 != Kown1[0].address01.Trim() ? "Red" : item.address01_color;
                    item.ownrarea_color = ownrarea1 != Kown1[0].ownrarea.Trim() ? "Red" : item.ownrarea_color;
                }
                else
                {
                    // No step-0 counterpart means the whole owner is new at this step, so every
                    // field is marked red.
                    item.ownname_color = "Red";
                    item.gender_color = "Red";
                    item.nidnum_color = "Red";
                    item.bregnum_color = "Red";
                    item.fathernam_color = "Red";
                    item.mothernam_color = "Red";
                    item.spousenam_color = "Red";
                    item.phone01_color = "Red";
                    item.address01_color = "Red";
                    item.ownrarea_color = "Red";
                }                
            }
            // The diff rows are appended before the next pass. That pass then sees their keys, as
            // well as the keys of the current rows, as present.
            foreach (var item in KhatOwn1) { KhatOwnerList1.Add(item); }

            // Every backup row is checked, whatever its version, for a key that no longer appears
            // in the display list. Each one found is appended whole, with all strike-throughs
            // visible, to show an owner removed since step 0.
            foreach (var itemk in BkpKhatOwnerList1)
            {                
                // The key match here ignores ownver, so a current row or an already-appended row
                // hides any further backup row with the same key. Each missing key is therefore
                // added only once.
                List<KhatOwnerListViewItem> Kown1 = KhatOwnerList1.FindAll(x =>
                    x.rsnum == itemk.rsnum && x.unitcod == itemk.unitcod && x.khtnum.Trim() == itemk.khtnum.Trim() && x.ownrgrp.Trim() == itemk.ownrgrp.Trim() && x.ownrnum.Trim()== itemk.ownrnum.Trim());
                if (Kown1.Count == 0)
                {
                    KhatOwnerListViewItem tmpItem = new KhatOwnerListViewItem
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
                        phone01 = itemk.phone01.Trim(),
                        address01 = itemk.address01.Trim(),
                        ownrarea = itemk.ownrarea.Trim(),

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
                    KhatOwnerList1.Add(tmpItem);
                }                
            }
        }
        #endregion

        #region "Compare Plots Step1 With Step0"
        /// <summary>
        /// Plots follow the same two passes as owners, keyed on rsnum, unitcod, khtnum and slnum.
        /// Changed plot cells go red, diff rows carry the old values, and backup plots missing from
        /// the current list are appended with strike-through.
        /// </summary>
        void ComparePlotsStep1WithStep0()
        {
            // Diff rows are buffered here and added after the loop, so KhatPlotList1 is not
            // changed while it is being enumerated.
            List<KhatPlotListViewItem> KhatPlt1 = new List<KhatPlotListViewItem>();
            // Keeps only the plot rows of the current edit step. The result is a new list assigned
            // back to the field.
            KhatPlotList1 = KhatPlotList1.FindAll(x => x.pltver == EntryEditStep1).ToList();
            foreach (var item in KhatPlotList1)
            {
                string rsnum1 = item.rsnum.Trim();
                string unitCode1 = item.unitcod.Trim();
                string khatNum1 = item.khtnum.Trim();
                string slnum1 = item.slnum.Trim();
                
                string pltnum1 = item.pltnum.Trim();
                string lutype1 = item.lutype.Trim();
                string kriuse1 = item.kriuse.Trim();
                string nkriuse1 = item.nkriuse.Trim();
                string lucode1 = item.lucode.Trim();
                string luname1 = item.luname.Trim();
                string tpltarea1 = item.tpltarea.Trim();
                string khtshare1 = item.khtshare.Trim();
                string kpltarea1 = item.kpltarea.Trim();
                string skhtnum1 = item.skhtnum.Trim();
                string spltnum1 = item.spltnum.Trim();
                string cpltnum1 = item.cpltnum.Trim();
                string kpltrmrk1 = item.kpltrmrk.Trim();

                // Only a step-0 backup plot (pltver 0) with the same serial number is compared,
                // and only the first match is used.
                List<KhatPlotListViewItem> Kplt1 = BkpKhatPlotList1.FindAll(x =>
                    x.rsnum == rsnum1 && x.unitcod == unitCode1 && x.khtnum.Trim() == khatNum1.Trim() && x.slnum.Trim() == slnum1 && x.pltver == 0);

                // Each diff field is the old value when it changed and "" when it did not.
                // Strike-through is visible only for a changed, non-empty old value, the same rule
                // the owner comparison uses.
                if (Kplt1.Count > 0)
                {
                    KhatPlotListViewItem tmpItem = new KhatPlotListViewItem
                    {
                        rsnum = Kplt1[0].rsnum,
                        unitcod = Kplt1[0].unitcod,
                        khtnum = Kplt1[0].khtnum,
                        slnum = Kplt1[0].slnum,
                        pltver = Kplt1[0].pltver,

                        pltnum = pltnum1 != Kplt1[0].pltnum.Trim() ? Kplt1[0].pltnum.Trim() : "",
                        kriuse = kriuse1 != Kplt1[0].kriuse.Trim() ? Kplt1[0].kriuse.Trim() : "",
                        nkriuse = nkriuse1 != Kplt1[0].nkriuse.Trim() ? Kplt1[0].nkriuse.Trim() : "",
                        lutype = lutype1 != Kplt1[0].lutype.Trim() ? Kplt1[0].lutype.Trim() : "",
                        luname = luname1 != Kplt1[0].luname.Trim() ? Kplt1[0].luname.Trim() : "",
                        tpltarea = tpltarea1 != Kplt1[0].tpltarea.Trim() ? Kplt1[0].tpltarea.Trim() : "",
                        khtshare = khtshare1 != Kplt1[0].khtshare.Trim() ? Kplt1[0].khtshare.Trim() : "",
                        kpltarea = kpltarea1 != Kplt1[0].kpltarea.Trim() ? Kplt1[0].kpltarea.Trim() : "",
                        kpltrmrk = kpltrmrk1 != Kplt1[0].kpltrmrk.Trim() ? Kplt1[0].kpltrmrk.Trim() : "",

                        skhtnum = skhtnum1 != Kplt1[0].skhtnum.Trim() ? Kplt1[0].skhtnum.Trim() : "",
                        spltnum = spltnum1 != Kplt1[0].spltnum.Trim() ? Kplt1[0].spltnum.Trim() : "",
                        cpltnum = cpltnum1 != Kplt1[0].cpltnum.Trim() ? Kplt1[0].cpltnum.Trim() : "",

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

                        pltnum_sthru = pltnum1 != Kplt1[0].pltnum.Trim() && Kplt1[0].pltnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        kriuse_sthru = kriuse1 != Kplt1[0].kriuse.Trim() && Kplt1[0].kriuse.Trim().Length > 0 ? "Visible" : "Collapsed",                        
                        nkriuse_sthru = nkriuse1 != Kplt1[0].nkriuse.Trim() && Kplt1[0].nkriuse.Trim().Length > 0 ? "Visible" : "Collapsed",
                        lutype_sthru = lutype1 != Kplt1[0].lutype.Trim() && Kplt1[0].lutype.Trim().Length > 0 ? "Visible" : "Collapsed",
                        luname_sthru = luname1 != Kplt1[0].luname.Trim() && Kplt1[0].luname.Trim().Length > 0 ? "Visible" : "Collapsed",
                        tpltarea_sthru = tpltarea1 != Kplt1[0].tpltarea.Trim() && Kplt1[0].tpltarea.Trim().Length > 0 ? "Visible" : "Collapsed",
                        khtshare_sthru = khtshare1 != Kplt1[0].khtshare.Trim() && Kplt1[0].khtshare.Trim().Length > 0 ? "Visible" : "Collapsed",
                        kpltarea_sthru = kpltarea1 != Kplt1[0].kpltarea.Trim() && Kplt1[0].kpltarea.Trim().Length > 0 ? "Visible" : "Collapsed",
                        kpltrmrk_sthru = kpltrmrk1 != Kplt1[0].kpltrmrk.Trim() && Kplt1[0].kpltrmrk.Trim().Length > 0 ? "Visible" : "Collapsed",

                        skhtnum_sthru = skhtnum1 != Kplt1[0].skhtnum.Trim() && Kplt1[0].skhtnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        spltnum_sthru = spltnum1 != Kplt1[0].spltnum.Trim() && Kplt1[0].spltnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                        cpltnum_sthru = cpltnum1 != Kplt1[0].cpltnum.Trim() && Kplt1[0].cpltnum.Trim().Length > 0 ? "Visible" : "Collapsed",
                    };
                    // The same emptiness test as for owners: a plot whose fields all match, or
                    // that changed only from empty old values, adds no diff row.
                    if ((tmpItem.pltnum + tmpItem.kriuse + tmpItem.nkriuse + tmpItem.lutype + tmpItem.luname + tmpItem.tpltarea + tmpItem.khtshare + tmpItem.kpltarea + tmpItem.kpltrmrk + tmpItem.skhtnum + tmpItem.spltnum + tmpItem.cpltnum).Length > 0) KhatPlt1.Add(tmpItem);

                    // Red marks every field that differs from step 0. Existing colors are kept
                    // where the values are equal.
                    item.pltnum_color = pltnum1 != Kplt1[0].pltnum.Trim() ? "Red" : item.pltnum_color;
                    item.kriuse_color = kriuse1 != Kplt1[0].kriuse.Trim() ? "Red" : item.kriuse_color;
                    item.nkriuse_color = nkriuse1 != Kplt1[0].nkriuse.Trim() ? "Red" : item.nkriuse_color;
                    item.lutype_color = lutype1 != Kplt1[0].lutype.Trim() ? "Red" : item.lutype_color;
                    item.luname_color = luname1 != Kplt1[0].luname.Trim() ? "Red" : item.luname_color;
                    item.tpltarea_color = tpltarea1 != Kplt1[0].tpltarea.Trim() ? "Red" : item.tpltarea_color;
                    item.khtshare_color = khtshare1 != Kplt1[0].khtshare.Trim() ? "Red" : item.khtshare_color;
                    item.kpltarea_color = kpltarea1 != Kplt1[0].kpltarea.Trim() ? "Red" : item.kpltarea_color;
                    item.kpltrmrk_color = kpltrmrk1 != Kplt1[0].kpltrmrk.Trim() ? "Red" : item.kpltrmrk_color;
                    item.skhtnum_color = skhtnum1 != Kplt1[0].skhtnum.Trim() ? "Red" : item.skhtnum_color;
                    item.spltnum_color = spltnum1 != Kplt1[0].spltnum.Trim() ? "Red" : item.spltnum_color;
                    item.cpltnum_color = cpltnum1 != Kplt1[0].cpltnum.Trim() ? "Red" : item.cpltnum_color;
                }
                else
                {
                    // A plot with no step-0 counterpart is new at this step, so all of its
                    // compared fields are shown red.
                    item.pltnum_color = "Red";
                    item.kriuse_color = "Red";
                    item.nkriuse_color = "Red";
                    item.lutype_color = "Red";
                    item.luname_color = "Red";
                    item.tpltarea_color = "Red";
                    item.khtshare_color = "Red";
                    item.kpltarea_color = "Red";
                    item.kpltrmrk_color = "Red";

                    item.skhtnum_color = "Red";
                    item.spltnum_color = "Red";
                    item.cpltnum_color = "Red";
                }
            }
            // The buffered diff rows are appended before the removed-plot pass, so their keys
            // count as present in it.
            foreach (var item in KhatPlt1) { KhatPlotList1.Add(item); }

            // Every backup plot whose key is absent from the display list is appended once as a
            // removed plot, with every field struck through.
            foreach (var itemk in BkpKhatPlotList1)
            {
                List<KhatPlotListViewItem> Kplt1 = KhatPlotList1.FindAll(x =>
                    x.rsnum == itemk.rsnum && x.unitcod == itemk.unitcod && x.khtnum.Trim() == itemk.khtnum.Trim() && x.slnum.Trim() == itemk.slnum.Trim());
                if (Kplt1.Count == 0)
                {
                    KhatPlotListViewItem tmpItem = new KhatPlotListViewItem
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
                    KhatPlotList1.Add(tmpItem);
                }
            }
        }
        #endregion

        #region "Retrieve/Display  Form's Data"

        #region "RetriveUserKhatianPermissionInfo"
        /// <summary>
        /// Reloads the khatians the current user may pick for the selected survey, mouza and
        /// khatian status. Along the way it sets IsEntryEditBlockd from the mouza's entry status.
        /// </summary>
        void RetriveUserKhatianPermissionInfo()
        {
            // The old entries are cleared first, so a failed fetch below leaves the list empty
            // rather than stale.
            UserKhatList1.Clear();

            string rsnum1 = cmbRSNum.SelectedValue.ToString();
            string unitcod1 = autoMouzaSearch.SelectedValue.ToString();
            string khtstatus1 = ((System.Windows.Controls.ComboBoxItem)(this.cmbKhatStatus.SelectedItem)).Content.ToString().Trim();

            // Looks up the selected mouza's row in MouzaAreaList to read its status. Only the
            // first match is used.
            List<AreaListViewItem> Area1 = MouzaAreaList.FindAll(x => x.unitcod == unitcod1).ToList();
            MouzaEntryStatus = Area1[0].ursstatus.Trim();
            // Editing is blocked unless the status text contains the marker string tested here.
            IsEntryEditBlockd = !MouzaEntryStatus.Contains("চলমান");            
            // One named status is re-opened for editing, but only when the current edit step is 3.
            // That status keeps editing blocked at any other step.
            if (MouzaEntryStatus == "খসড়া প্রকাশনা সম্পাদিত" && EntryEditStep1 == 3) IsEntryEditBlockd = false;

            // Passes the company code, survey, mouza, khatian status and user id to build the
            // query parameters. The first table of the returned DataSet becomes the combo box's
            // source.
            ProcessAccessParams ProcAccParams1 = uimLinf1.SetParamShowUserKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khtstatus1, usrid1);
            DataSet ds1 = WpfProcessClass.GetLmsDataSet(ProcAccParams1, "CLASS");
            // A null DataSet ends the method without rebinding cmbUsrKhat.
            if (ds1 == null) return;
            UserKhatList1 = AppCustomFunctions.DataTableToList<UserKhatListViewItem>(ds1.Tables[0]).ToList();            
            cmbUsrKhat.ItemsSource = UserKhatList1;
        }
        #endregion

        void TxtKhtNum_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {            
        }

        #region "SHOW Control"        

        #region "btnKhatListNav_Click"
        /// <summary>
        /// One handler serves the delete button and the top, previous, next and bottom buttons, and
        /// branches on the sender's Name.
        /// </summary>
        private void btnKhatListNav_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgvKhatList.Items.Count == 0) return;
                // With nothing selected, the first row is selected, so a delete or a step always
                // starts from a valid index.
                if (dgvKhatList.SelectedIndex < 0) dgvKhatList.SelectedIndex = 0;

                string BtnName1 = ((Button)sender).Name.ToString().Trim();
                // Y keeps the index before any change. The delete path uses it to remove the same
                // position from KhatianTransList1.
                int Y = dgvKhatList.SelectedIndex;

                RptKhatianList1 itemx = (RptKhatianList1)dgvKhatList.SelectedItem;
                if (BtnName1 == "btnKhatListDelete")
                {
                    string rsnum1 = itemx.rsnum;
                    string unitcod1 = itemx.unitcod;
                    string khatnum1 = itemx.khtnum.Trim();
                    string khatnumb1 = itemx.khtnumb.Trim();
                    string khatStatus1 = itemx.khtstatus.Trim();
                    
                    // Only an explicit Yes goes on. No, Cancel, or closing the box (which defaults
                    // to Cancel) leaves everything unchanged.
                    MessageBoxResult MsgRslt1 = Xceed.Wpf.Toolkit.MessageBox.Show("আপনি কি খতিয়ান নং - " + khatnumb1 + " স্থায়ীভাবে মুছে ফেলতে চান?", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                    if (MsgRslt1 != MessageBoxResult.Yes) { return; }

                    // The backup message records the signed-in user's name, the mouza text, the
                    // khatian status and the khatian number.
                    string backupMsg1 = WpfProcessClass.SignedInUserList[0].signinnam.Trim() + " : " + ZilaThanaMouzaName1 + " -এর " + khatStatus1 + " খতিয়ান নম্বর - " + khatnumb1 + " -এর সমুদয় তথ্য মুছে ফেলা হয়েছে";
                    // The khatian is backed up first, and the delete call in step two runs only if
                    // the backup returned a DataSet.
                    ProcessAccessParams ProcAccParams1 = uimLinf1.SetParamForBackupKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, backupMsg1, usrid1, usrses1, termid1);
                    DataSet ds1 = WpfProcessClass.GetLmsDataSet(ProcAccParams1, "CLASS");
                    
                    ProcessAccessParams ProcAccParams2 = uimLinf1.SetParamForDeleteKhatianInfo(WpfProcessClass.AppComCode, rsnum1, unitcod1, khatnum1, usrid1, usrses1, termid1);
                    // Chains on the backup result: a null backup skips the delete, and ds2 stays
                    // null so the failure message below is shown.
                    DataSet ds2 = ds1 == null ? null : WpfProcessClass.GetLmsDataSet(ProcAccParams2, "CLASS");
                    if (ds2 == null)
                    {
                        // On failure the grid and list are left untouched and the user is told to
                        // ask the system admin.
                        Xceed.Wpf.Toolkit.MessageBox.Show("বিশেষ কারনে " + khatnumb1 + " নং খতিয়ানটি মুছা সম্ভব হচ্ছে না।\nঅনুগ্রহ করে সিস্টেম অ্যাডমিনের সহায়তা নিন। ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
                        return;
                    }

                    // The ItemsSource is cleared and then reassigned to force the grid to pick up
                    // the row removed from the underlying list.
                    dgvKhatList.ItemsSource = null;
                    KhatianTransList1.RemoveAt(Y);
                    dgvKhatList.ItemsSource = KhatianTransList1;

                    if (KhatianTransList1.Count > 0)
                    {
                        // Keeps the selection at the same position, or at the new last row if the
                        // deleted row was last. With 5 rows and index 4 deleted, Count becomes 4,
                        // 4 <= 4 holds, and index 3 is selected.
                        dgvKhatList.SelectedIndex = KhatianTransList1.Count <= Y ? KhatianTransList1.Count - 1 : Y;
                        dgvKhatList.Focus();
                    }

                    // When chkSpecialEdit is checked, the log text is prefixed to mark the delete
                    // as a special correction.
                    string specialEditMsg = chkSpecialEdit.IsChecked == true ? "প্রকাশনা স্তরে বিশেষ সংশোধন - " : "";
                    // A log entry is written only when AppUserLogLevel is above zero.
                    if (WpfProcessClass.AppUserLogLevel > 0) WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", specialEditMsg + ZilaThanaMouzaName1 + " -এর " + khatStatus1 + " খতিয়ান নম্বর - " + khatnumb1 + " -এর সমুদয় তথ্য মুছে ফেলা হয়েছে।");

                    return;
                }
                else
                {
                    // Each move is clamped to the grid's bounds. For example, Prev on row 0 stays
                    // at 0 and Next on the last row stays there. An unrecognized button name keeps
                    // the current index.
                    switch (BtnName1)
                    {
                        case "btnKhatListTop":   // Find Top
                            Y = 0;
                            break;
                        case "btnKhatListPrev":   // Find Prev
                            Y = dgvKhatList.SelectedIndex - 1;
                            if (Y < 0) Y = 0;
                            break;
                        case "btnKhatListNext":   // Find Next
                            Y = (dgvKhatList.SelectedIndex + 1);
                            if (Y >= dgvKhatList.Items.Count) Y = (dgvKhatList.Items.Count - 1);
                            break;
                        case "btnKhatListBottom":   // Find Bottom
                            Y = dgvKhatList.Items.Count - 1;
                            break;
                    }

                    dgvKhatList.SelectedIndex = Y;
                    // Scrolling to the item makes the newly selected row visible in the grid.
                    RptKhatianList1 item = (RptKhatianList1)dgvKhatList.Items[Y];
                    dgvKhatList.ScrollIntoView(item);
                }
            }
            catch (Exception ex1)
            {
                // Any exception is reported with a fixed code prefix instead of propagating.
                Xceed.Wpf.Toolkit.MessageBox.Show("Khatian.Inf-18: " + ex1.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
            }
        }
        #endregion


        #region "btnFindKhat_Click"
        /// <summary>
        /// Searches by khatian number first, then by the second number box, then by owner text.
        /// Only the first non-empty input is used, and a hit selects and scrolls to that row.
        /// </summary>
        private void btnFindKhat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both number inputs are run through UnicodeNumBan2Eng before they are compared
                // with the stored khtnum and ekhtnum values.
                string khatnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtFindKhat.Text.Trim());
                string ekhatnum1 = AppCustomFunctions.UnicodeNumBan2Eng(txtFindEKhat.Text.Trim());
                string findspec1 = txtFindOwner.Text.Trim();

                // The two number boxes are cleared after being read, but the owner text stays so
                // that repeated clicks can step through owner matches.
                txtFindKhat.Text = "";
                txtFindEKhat.Text = "";

                // The number searches count up Y until a match. When nothing matches, Y ends equal
                // to the list count, and the range check below returns without changing the
                // selection.
                int Y = 0;

                if (khatnum1.Length > 0)
                {
                    foreach (var item in KhatianTransList1)
                    {
                        if (item.khtnum.Trim() == khatnum1) { break; }
                        Y++;
                    }
                }
                else if (ekhatnum1.Length > 0)
                {
                    foreach (var item in KhatianTransList1)
                    {
                        if (item.ekhtnum.Trim() == ekhatnum1) { break; }
                        Y++;
                    }
                }
                else if (findspec1.Length > 0)
                {
                    // The owner search starts just after the current selection. With row 2
                    // selected and matches at rows 1 and 5, it selects row 5, and the next click
                    // finds none past row 5 and stays there.
                    Y = dgvKhatList.SelectedItem == null ? -1 : dgvKhatList.SelectedIndex;
                    // The search does not wrap to the top. If no later row matches, Y keeps the
                    // current index, and with nothing selected it stays -1 and the method returns.
                    for (int k1 = Y + 1; k1 < KhatianTransList1.Count; k1++)
                    {
                        // Contains here is an ordinal, case-sensitive substring test on the
                        // trimmed owner name.
                        if (KhatianTransList1[k1].ownname.Trim().Contains(findspec1) == true)
                        {
                            Y = k1;
                            break;
                        }
                    }
                }
                // Rejects both "not found" results (the list count, or -1) before the index is
                // used on the grid.
                if (Y < 0 || Y >= dgvKhatList.Items.Count) return;
                dgvKhatList.SelectedIndex = Y;
                // Indexes dgvKhatList.Items with a position found in KhatianTransList1, which
                // relies on both being in the same order.
                RptKhatianList1 item1 = (RptKhatianList1)dgvKhatList.Items[Y];
                dgvKhatList.ScrollIntoView(item1);
            }
            catch (Exception ex1)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Khatian.Inf-18F: " + ex1.Message.ToString(), WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
            }
        }
        #endregion

        #region "CmbUsrKhat_SelectionChanged"
        /// <summary>
        /// A null selection, for example after the combo box's source is replaced, is ignored.
        /// </summary>
        void CmbUsrKhat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbUsrKhat.SelectedItem == null) return;
            UserKhatListViewItem khatItem = (UserKhatListViewItem)cmbUsrKhat.SelectedItem;
            // The textbox shows the khtnumb value, while its Tag carries khtnume for code that
            // reads the khatian number from the Tag.
            txtKhtNum.Text = khatItem.khtnumb.Trim();
            txtKhtNum.Tag = khatItem.khtnume.Trim();            
        }
        #endregion
        #endregion
        #endregion
    }
}
