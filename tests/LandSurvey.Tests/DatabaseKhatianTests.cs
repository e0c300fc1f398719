/*
 * Runs the khatian workflow against a live database through the uimLisLandInfo parameter builders,
 * with each test working in its own survey from NewSurvey. Khatians are written with Enter, moved
 * up the stages with Submit, and then read back through the list, show, print, verification and
 * search calls, whose tables are checked row by row. The helpers follow the screens' call order,
 * so every save and every status change is preceded by a backup call. All tests share the lin1
 * builder and the constant mouza, user, session and terminal values. Refusals are checked by a
 * substring of the returned error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LandSurveyCal;
using LandSurveyUil;
using Xunit;
using static LandSurvey.Tests.DbFixture;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;
using static LandSurveyUil.uimLisLandInfo;

namespace LandSurvey.Tests
{
    // Khatian entry, stages, publication, lists, print data and search (dbo_lis.SP_LIS_REPORT_KHATIAN_01 / _02,
    // SP_LIS_ENTRY_KHATIAN_01) through the uimLisLandInfo builders and ProcessAccess, as frmEntryKhatian101 and the
    // report screens call them
    public class DatabaseKhatianTests
    {
        /// <summary>
        /// Builds every ProcessAccessParams used here; the builders are only handed to Run or
        /// RunError, which execute them.
        /// </summary>
        private readonly uimLisLandInfo lin1 = new uimLisLandInfo();
        /// <summary>
        /// The mouza code's first six and first four characters serve as the wider area filters in
        /// the mouza-list and search calls.
        /// </summary>
        private const string Mouza = "302616901", UsrId = "950100101001", UsrSes = "100001", TermId = "TERM01";
        /// <summary>
        /// Stage texts are compared with and sent as database values, so they must match exactly. A
        /// khatian entered at S0 reaches S1 after one submit and S2 after a second. Draft
        /// publication moves S2 to S2d. From S2d a submit goes to S3 or S5, and final publication
        /// turns S5 into S5d.
        /// </summary>
        private const string S0 = "বুঝারত স্তর", S1 = "তসদিক স্তর", S2 = "খসড়া প্রকাশনা স্তর", S2d = "খসড়া প্রকাশনা সম্পাদিত",
            S3 = "আপত্তি স্তর", S5 = "চূড়ান্ত প্রকাশনা স্তর", S5d = "চূড়ান্ত প্রকাশনা সম্পাদিত";



        // A fresh survey holding the test mouza (the mouza is added to the area list once)
        private string NewSurvey()
        {
            // This call goes straight to Access rather than through Run and its result is ignored,
            // so adding the mouza again in a later test does not stop the test.
            DbFixture.Access.GetDataSetResult(new uimLisGeneral().SetParamUpdateAreaInf(DbFixture.ComCod, Mouza, "পরীক্ষা মৌজা", "901", "", "", "4", "Add"));
            // A random eight-digit survey number keeps each test's khatians apart, though every
            // test uses the same mouza.
            string rsnum1 = DbFixture.NewDigits(8);
            // The survey and its mouza link must exist before any khatian call, since show calls
            // for an unknown survey are refused.
            Run(lin1.SetParamUpdateSurveyInf(DbFixture.ComCod, rsnum1, "পরীক্ষা জরিপ", "", "চলমান", UsrId, UsrSes, TermId, "Add"));
            Run(lin1.SetParamUpdateMouzaSurveyInf(DbFixture.ComCod, rsnum1, Mouza, "01-Jan-2024", "31-Mar-2024", "চলমান", "", UsrId, UsrSes, TermId, "None"));
            return rsnum1;
        }

        /// <summary>
        /// Only group, number, name, area, NID and father vary. The area text is passed as typed,
        /// so "1,000.400" and a blank area are both accepted and later summed as 1000.400 and 0.
        /// </summary>
        private static KhatOwnerListViewItem Owner(string grp, string num, string name, string area, string nid = "", string father = "") =>
            new KhatOwnerListViewItem("", "", "", grp, num, 0, name, "পুরুষ", nid, "", father, "", "", "", "ঢাকা", area);

        /// <summary>
        /// The use description comes from the land-use code's prefix: "01001" is treated as
        /// agricultural and "02001" as non-agricultural. The kept area is given, not computed, so
        /// callers pass total × share, e.g. 1.0000 × 0.500 = 0.5000.
        /// </summary>
        private static KhatPlotListViewItem Plot(string sl, string plt, string lucode, string tarea, string share, string karea, string skht = "") =>
            new KhatPlotListViewItem("", "", "", sl, 0, plt, "", "", lucode.StartsWith("01") ? "কৃষি" : "অকৃষি", lucode, "", tarea, share, karea, "", skht);

        /// <summary>
        /// The khatian number is written in Bangla digits in the backup remark.
        /// </summary>
        private static string Bkp(string rs, string kht) => "ADMIN : মৌজা -এর খতিয়ান নম্বর - " + AppCustomFunctions.UnicodeNumEng2Ban(kht) + " Backup করা হয়েছে";

        // As BtnSavePrimary / BtnSaveOwner / BtnSavePlot: each save preceded by a backup
        private void Enter(string rs, string kht, string sheet, string stage, string ltcode, KhatOwnerListViewItem[] owners, KhatPlotListViewItem[] plots)
        {
            Run(lin1.SetParamForBackupKhatianInfo(DbFixture.ComCod, rs, Mouza, kht, Bkp(rs, kht), UsrId, UsrSes, TermId));
            // The primary row must come first: an owner save for a khatian with no primary row is
            // refused.
            Run(lin1.SetParamForUpdatePrimaryKhatianInfo(DbFixture.ComCod, rs, Mouza, kht, sheet, ltcode, "মন্তব্য", stage, UsrId, UsrSes, TermId));
            Run(lin1.SetParamForBackupKhatianInfo(DbFixture.ComCod, rs, Mouza, kht, Bkp(rs, kht), UsrId, UsrSes, TermId));
            // Each list save replaces the khatian's whole owner or plot list with the given items.
            Run(lin1.SetParamForUpdateKhatianOwnerInfo(DbFixture.ComCod, rs, Mouza, kht, owners.ToList()));
            Run(lin1.SetParamForBackupKhatianInfo(DbFixture.ComCod, rs, Mouza, kht, Bkp(rs, kht), UsrId, UsrSes, TermId));
            Run(lin1.SetParamForUpdateKhatianPlotInfo(DbFixture.ComCod, rs, Mouza, kht, plots.ToList()));
        }

        // As FinalKhatianUpdate: backup, then the status change
        private ProcessAccessParams Submit(string rs, string kht, string sts, string stsNew)
        {
            Run(lin1.SetParamForBackupKhatianInfo(DbFixture.ComCod, rs, Mouza, kht, Bkp(rs, kht), UsrId, UsrSes, TermId));
            // Returned unexecuted so a caller can expect either success (Run) or a refusal
            // (RunError). sts must be the khatian's current status, or the call is refused. With
            // the same sts, stsNew S3 and stsNew S2d lead to different stages.
            return lin1.SetParamForFinalUpdateKhatianStatus(DbFixture.ComCod, rs, Mouza, kht, sts, UsrId, UsrSes, TermId, stsNew);
        }

        /// <summary>
        /// Blank and "%" filters list every khatian of the mouza in the survey, ordered
        /// numerically, so "10" comes after "3".
        /// </summary>
        private List<RptKhatianList1> KhatList(string rs) =>
            AppCustomFunctions.DataTableToList<RptKhatianList1>(Run(lin1.SetParamShowKhatianTransList(DbFixture.ComCod, rs, Mouza, "", "%", "%")).Tables[0]);

        /// <summary>
        /// CURRENT mode returns three tables: the header, the plots and the owners.
        /// </summary>
        private DataSet Current(string rs, string kht) => Run(lin1.SetParamShowKhatianInfo(DbFixture.ComCod, "CURRENT", rs, Mouza, kht, "1"));

        [Fact]
        public void KhatianEnteredIsReadBackAsTheEntryScreenReadsIt()
        {
            string rs = NewSurvey();
            Assert.Empty(Current(rs, "7").Tables[0].Rows.Cast<DataRow>());   // not entered yet: the screen offers to create it

            // Owner areas add up to 0.600 + 1000.400 + 0 = 1001.000; plot kept areas add up to
            // 0.5000 + 0.5000 = 1.0000.
            Enter(rs, "7", "1", S0, "01",
                new[] { Owner("১", "১", "করিম", "0.600"), Owner("১", "২", "সালমা", "1,000.400"), Owner("২", "১", "রহিম", " ") },
                new[] { Plot("১", "১০", "01001", "0.5000", "1.000", "0.5000"), Plot("২", "১১/১", "02001", "1.0000", "0.500", "0.5000") });

            DataSet ds1 = Current(rs, "7");
            Assert.Equal(3, ds1.Tables.Count);
            DataRow hdr = ds1.Tables[0].Rows[0];
            Assert.Equal((S0, "01", "1", "মন্তব্য"), (hdr["khtstatus"].ToString(), hdr["ltcode"].ToString(), hdr["shetnum"].ToString(), hdr["kremark"].ToString()));
            Assert.Equal(1.0000m, Convert.ToDecimal(ds1.Tables[1].Compute("Sum(kpltarea)", "")));
            // Serial and plot numbers typed in Bangla digits are read back in English digits, so
            // "২" is parsed as 2 and "১১/১" returns as "11/1".
            DataRow plt2 = ds1.Tables[1].Rows.Cast<DataRow>().Single(r => int.Parse(r["slnum"].ToString()) == 2);
            // The use texts are read from the stored land-use code, not from the description the
            // helper sent.
            Assert.Equal(("11/1", "", "বাড়ি", "বাড়ি"), (plt2["pltnum"].ToString(), plt2["kriuse"].ToString(), plt2["nkriuse"].ToString(), plt2["luname"].ToString()));
            Assert.Equal(1001.000m, Convert.ToDecimal(ds1.Tables[2].Compute("Sum(ownrarea)", "")));

            // a second save replaces the lists; the owners can be copied into another khatian
            Run(lin1.SetParamForUpdateKhatianPlotInfo(DbFixture.ComCod, rs, Mouza, "7", new List<KhatPlotListViewItem> { Plot("১", "১০", "01001", "0.5000", "1.000", "0.5000") }));
            Assert.Single(Current(rs, "7").Tables[1].Rows.Cast<DataRow>());
            // Owners come back in the order they were entered.
            DataSet own1 = Run(lin1.SetParamShowKhatianOwnerInfo(DbFixture.ComCod, rs, Mouza, "7"));
            Assert.Equal(new[] { "করিম", "সালমা", "রহিম" }, own1.Tables[0].Rows.Cast<DataRow>().Select(r => r["ownname"].ToString()));

            // refusals the screens show
            Assert.Contains("পাওয়া যায় নাই", RunError(lin1.SetParamShowKhatianOwnerInfo(DbFixture.ComCod, rs, Mouza, "99")).errormessage);
            Assert.Contains("প্রাথমিক তথ্য", RunError(lin1.SetParamForUpdateKhatianOwnerInfo(DbFixture.ComCod, rs, Mouza, "99", new List<KhatOwnerListViewItem>())).errormessage);
            // The primary save cannot change the stage from S0 to S1; the message names the
            // current stage.
            Assert.Contains(S0, RunError(lin1.SetParamForUpdatePrimaryKhatianInfo(DbFixture.ComCod, rs, Mouza, "7", "1", "01", "", S1, UsrId, UsrSes, TermId)).errormessage);
            // An unknown survey is refused even when the mouza and khatian number exist.
            Assert.Contains("জরিপের", RunError(lin1.SetParamShowKhatianInfo(DbFixture.ComCod, "CURRENT", DbFixture.NewDigits(8), Mouza, "7", "1")).errormessage);
        }

        [Fact]
        public void MouzaListsAndVerificationReportShowAPlotWhoseKhatianAreasDoNotAddUp()
        {
            string rs = NewSurvey();
            // Khatians 10 and 2 both hold plot 5, with shares 0.5 and 0.3. Khatian 3 is on sheet 2
            // and has no plots.
            Enter(rs, "10", "1", S0, "01", new[] { Owner("১", "১", "খালেক", "1.000") },
                new[] { Plot("১", "৫", "01001", "1.0000", "0.500", "0.5000"), Plot("২", "৬", "01002", "0.2500", "1.000", "0.2500") });
            Enter(rs, "2", "1", S0, "02", new[] { Owner("১", "১", "সরকার", "1.000") }, new[] { Plot("১", "৫", "01001", "1.0000", "0.300", "0.3000") });
            Enter(rs, "3", "2", S0, "01", new[] { Owner("১", "১", "জলিল", "1.000") }, new KhatPlotListViewItem[0]);

            List<RptKhatianList1> list1 = KhatList(rs);
            Assert.Equal(new[] { "2", "3", "10" }, list1.Select(x => x.khtnum));
            // Each listed khatian gets its own serial number.
            Assert.Equal(3, list1.Select(x => x.slnum).Distinct().Count());
            Assert.Equal("১০", list1[2].khtnumb);
            // Kept areas total 0.5000 + 0.2500 + 0.3000 = 1.0500, whose first four decimals are
            // "0500".
            Assert.Equal("0500", list1.Sum(x => x.tkpltarea).ToString().Split('.')[1].Substring(0, 4));   // as K101.2 / RK101 show the total
            // Narrowing the two filters to "1" and "02" leaves khatian 2, the only sheet-1 khatian
            // of land type 02.
            Assert.Equal(new[] { "2" }, AppCustomFunctions.DataTableToList<RptKhatianList1>(
                Run(lin1.SetParamShowKhatianTransList(DbFixture.ComCod, rs, Mouza, "1", "02", "%")).Tables[0]).Select(x => x.khtnum));

            var plots1 = AppCustomFunctions.DataTableToList<RptEntPlotList1>(Run(lin1.SetParamShowEntPlotList(DbFixture.ComCod, rs, Mouza, "")).Tables[0]);
            // Ordered by plot number, so plot 5 appears once for each khatian that holds it.
            Assert.Equal(new[] { "5", "5", "6" }, plots1.Select(x => x.pltnum));
            Assert.Equal(0.3000m, plots1.Single(x => x.khtnum == "2").kpltarea);

            // sheet 1's plot list also holds plot 17, which no khatian holds
            Run(lin1.SetParamForUpdateMapData(DbFixture.ComCod, new List<MapDataListViewItem>(), Mouza, rs, "1", "", "", UsrId, UsrSes, TermId, "NEW"));
            Run(lin1.SetParamForUpdatePlotData(DbFixture.ComCod, new[] { "5", "6", "17" }.Select(p => new PlotDataListViewItem { pltnum = p, pltarea = "1.0000", lucode = "01001" }).ToList(),
                rs, Mouza, "1", UsrId, UsrSes, TermId, "NEW"));
            DataSet ver1 = Run(lin1.SetParamShowKhatianVerify(DbFixture.ComCod, rs, Mouza, "WITHOUTVERIFY"));
            Assert.Equal(4, ver1.Tables.Count);
            var sheets1 = AppCustomFunctions.DataTableToList<RptKhtVarify01a>(ver1.Tables[0]);
            // On sheet 1: khatians 2 and 10 (lowest 2, highest 10), plots 5 and 6, and kept area
            // 0.5 + 0.25 + 0.3 = 1.05.
            Assert.Equal((2, 2, 10, 2, 1.0500m), (sheets1[0].khtcount, sheets1[0].minkhtno, sheets1[0].maxkhtno, sheets1[0].pltcount, sheets1[0].tkpltarea));
            var bad1 = AppCustomFunctions.DataTableToList<RptKhtVarify01b>(ver1.Tables[1]).Single();
            // Plot 5's total area is 1.0000, but its khatians keep only 0.5 + 0.3 = 0.8. Plot 6 is
            // not listed, since its one khatian keeps all of its 0.2500.
            Assert.Equal(("B-KPLT-MISMATCH", "5", 1.0000m, 0.8000m), (bad1.group1, bad1.pltnum, bad1.tpltarea, bad1.kpltarea));
            // the screen adds ", " after each number, trims and cuts the last comma
            string Joined(DataTable t, string col) { string s = string.Concat(t.Rows.Cast<DataRow>().Select(r => r[col] + ", ")).Trim(); return s.Substring(0, s.Length - 1); }
            // The second table lists sheet 2 and its khatian 3 in Bangla digits; the third lists
            // plot 17. With one row, "17, " is trimmed to "17," and then cut to "17".
            Assert.Equal(("2", "৩", "১৭"), (ver1.Tables[2].Rows[0]["shetnum"].ToString(), Joined(ver1.Tables[2], "khtnum"), Joined(ver1.Tables[3], "pltnum")));
        }

        [Fact]
        public void PrintDataOfAFullAndADraftKhatianShowsItsStageSigners()
        {
            string rs = NewSurvey();
            // The second owner has a zero area but still gets a print line.
            Enter(rs, "4", "1", S0, "01", new[] { Owner("১", "১", "করিম", "1.000"), Owner("১", "২", "সালমা", "0") },
                new[] { Plot("১", "১২", "01001", "2.5000", "1.000", "2.5000") });
            // Moves the khatian from S0 to S1, so the print data below reports S1.
            Run(Submit(rs, "4", S0, S0));

            DataSet ds1 = Run(lin1.SetParamPrintKhatianInfo(DbFixture.ComCod, rs, Mouza, "4", "STANDARD"));
            Assert.Equal(7, ds1.Tables.Count);
            var lines1 = AppCustomFunctions.DataTableToList<RptKhatian1a>(ds1.Tables[0]);
            // The i-th owner is paired with the i-th plot; with two owners and one plot, the
            // second line has an empty plot.
            Assert.Equal(2, lines1.Count);   // owners and plots side by side
            Assert.Equal(("করিম", "১২", 2.5000m), (lines1[0].ownname, lines1[0].pltnum, lines1[0].kpltarea));
            Assert.Equal(("সালমা", ""), (lines1[1].ownname, lines1[1].pltnum));
            var hdr1 = AppCustomFunctions.DataTableToList<RptKhatian1b>(ds1.Tables[1]).Single();
            // Numbers and the total area come back as Bangla text with four decimals.
            Assert.Equal((S1, "৪", "৪", "২.৫০০০"), (hdr1.khtstatus, hdr1.khtnum, hdr1.ekhtnum, hdr1.tkpltarea));
            Assert.Equal("সিস্টেম এডমিন", ds1.Tables[2].Rows[0]["usrname"].ToString());   // বুঝারত স্তর signed by the submitter
            // The signing time is the time of the submit, so it falls within the last hour.
            Assert.True(Convert.ToDateTime(ds1.Tables[2].Rows[0]["rowtime"]) > DateTime.Now.AddHours(-1));
            // This table stays empty until the draft publication; the renumbering test later finds
            // a signer in it.
            Assert.Empty(ds1.Tables[3].Rows.Cast<DataRow>());
            Assert.Single(ds1.Tables[4].Rows.Cast<DataRow>());

            DataSet ds2 = Run(lin1.SetParamPrintKhatianInfo(DbFixture.ComCod, rs, Mouza, "4", "DRAFT"));
            // DRAFT mode returns three tables: owners, plots and the main header.
            Assert.Equal(3, ds2.Tables.Count);
            Assert.Equal(new[] { 1, 1 }, AppCustomFunctions.DataTableToList<RptKhatDraftOwner1>(ds2.Tables[0]).Select(x => x.ownrgrp));
            Assert.Equal(2.5000m, AppCustomFunctions.DataTableToList<RptKhatDraftPlot1>(ds2.Tables[1]).Single().kpltarea);
            var main1 = AppCustomFunctions.DataTableToList<RptKhatDraftMain1b>(ds2.Tables[2]).Single();
            // The land-type text joins the code and its description.
            Assert.Equal(("০১ - সাধারণ", "৪", S1), (main1.ltdesc, main1.khtnum, main1.khtstatus));

            Assert.Contains("পাওয়া যায় নাই", RunError(lin1.SetParamPrintKhatianInfo(DbFixture.ComCod, rs, Mouza, "44", "STANDARD")).errormessage);
        }

        [Fact]
        public void SubmissionMovesAKhatianUpTheStagesAndTheBackupsKeepEachStage()
        {
            string rs = NewSurvey();
            Enter(rs, "8", "1", S0, "01", new[] { Owner("১", "১", "করিম", "1.000") }, new[] { Plot("১", "১", "01001", "1.0000", "1.000", "1.0000") });
            Run(Submit(rs, "8", S0, S0));
            // তসদিক স্তর changes the owner, then submits
            Run(lin1.SetParamForUpdateKhatianOwnerInfo(DbFixture.ComCod, rs, Mouza, "8", new List<KhatOwnerListViewItem> { Owner("১", "১", "আব্দুল করিম", "1.000") }));
            // The returned dataset's first row carries the new status, S2.
            Assert.Equal(S2, Run(Submit(rs, "8", S1, S1)).Tables[0].Rows[0]["khtstatus"].ToString());

            var bkp1 = new BackupsOfKahtInfo(Run(lin1.SetParamShowKhatianInfo(DbFixture.ComCod, "BACKUPS01", rs, Mouza, "8", "1")));
            // Each submit raises the version: backups before the first and second submits carry
            // versions 0 and 1, and the current version is 2.
            Assert.Equal((2, "01"), (bkp1.curkhtver, bkp1.ltcode));
            // Enter's three backups and the first submit's backup all fall in version 0, yet only
            // one primary backup row is listed for it.
            Assert.Equal(new[] { 0, 1 }, bkp1.BkpPrimayList.Select(x => x.khtver));
            // The original owner name is in the version-0 backup and the changed name in version
            // 1.
            Assert.Equal(new[] { "করিম", "আব্দুল করিম" }, bkp1.BkpOwnerList.OrderBy(x => x.ownver).Select(x => x.ownname));
            Assert.Single(bkp1.BkpPlotList.FindAll(x => x.pltver == 1));
            Assert.NotEmpty(Run(lin1.SetParamShowKhatianInfo(DbFixture.ComCod, "REMARKS", rs, Mouza, "8", "1")).Tables[0].Rows.Cast<DataRow>());

            // refusals: a stale status, and stage 2 which only the draft publication leaves
            Assert.Contains(S2, RunError(Submit(rs, "8", S1, S1)).errormessage);
            // A khatian at S2 cannot be submitted; it leaves S2 only through the draft
            // publication.
            Assert.Contains("প্রকাশনার মাধ্যমে", RunError(Submit(rs, "8", S2, S2)).errormessage);
            Assert.Contains("পাওয়া যায় নাই", RunError(Submit(rs, "88", S0, S0)).errormessage);
        }

        [Fact]
        public void DraftPublicationRenumbersTheKhatiansAndFinalPublicationClosesThem()
        {
            string rs = NewSurvey();
            // Khatian 1 has land type 02. Each khatian is submitted twice to reach S2, and each
            // gets plot number khatian number + "0", e.g. "50".
            foreach (var (kht, lt, name) in new[] { ("1", "02", "সরকার"), ("5", "01", "বাবুল"), ("6", "01", "আলম"), ("9", "01", "জামাল") })
            {
                Enter(rs, kht, "1", S0, lt, new[] { Owner("১", "১", name, "1.000") }, new[] { Plot("১", kht + "0", "01001", "1.0000", "1.000", "1.0000") });
                Run(Submit(rs, kht, S0, S0));
                Run(Submit(rs, kht, S1, S1));
            }
            // as BtnReasignKhat: khatians other than land type 02, by owner name, numbered from 2; 5 and 6 swap numbers
            List<RptKhatianList1> list1 = KhatList(rs).FindAll(x => x.ltcode != "02").OrderBy(x => x.ownname).ToList();
            // Sorted by owner name the old numbers run 6, 9, 5; numbering from 4 maps 6 to 4, 9 to
            // 5 and 5 to 6.
            var renum1 = list1.Select((x, i) => new RptKhatianList1 { ekhtnum = x.khtnum, khtnum = (i + 4).ToString() }).ToList();
            Assert.Equal(new[] { "6", "9", "5" }, renum1.Select(x => x.ekhtnum));
            // Numbering from 1 is refused because number 1 is already held by the land-type 02
            // khatian.
            Assert.Contains("১ পূর্বেই", RunError(lin1.SetParamForReassignPrimaryKhatianNum(DbFixture.ComCod, rs, Mouza,
                list1.Select((x, i) => new RptKhatianList1 { ekhtnum = x.khtnum, khtnum = (i + 1).ToString() }).ToList())).errormessage);
            Run(lin1.SetParamForReassignPrimaryKhatianNum(DbFixture.ComCod, rs, Mouza, renum1));

            List<RptKhatianList1> list2 = KhatList(rs);
            // Listed by new number; ekhtnum keeps the old number, and khatian 1 keeps both.
            Assert.Equal(new[] { ("1", "1"), ("4", "6"), ("5", "9"), ("6", "5") }, list2.Select(x => (x.khtnum, x.ekhtnum)));
            Assert.Equal(new[] { "সরকার", "আলম", "জামাল", "বাবুল" }, list2.Select(x => x.ownname));   // owners follow the number
            // Khatian 1 was not in the renumber list but is still moved to S2d.
            Assert.All(list2, x => Assert.Equal(S2d, x.khtstatus));
            Assert.Equal("50", Current(rs, "6").Tables[1].Rows[0]["pltnum"].ToString());                // and so do the plots
            // After publication, the print data's fourth table holds a signer.
            Assert.Equal("সিস্টেম এডমিন", Run(lin1.SetParamPrintKhatianInfo(DbFixture.ComCod, rs, Mouza, "6", "STANDARD")).Tables[3].Rows[0]["usrname"].ToString());
            // The mouza's own status in the survey list also becomes S2d.
            Assert.Equal(S2d, Run(lin1.SetParamForRsMouzaInfoList(DbFixture.ComCod, rs, Mouza.Substring(0, 6), "GENERAL")).Tables[0].Rows[0]["ursstatus"].ToString());
            // A repeat is refused because no khatian is left at S2.
            Assert.Contains("খসড়া প্রকাশনা স্তর -এ পাওয়া যায় নাই", RunError(lin1.SetParamForReassignPrimaryKhatianNum(DbFixture.ComCod, rs, Mouza, renum1)).errormessage);

            // objection stage opens khatian 4; khatians 5 and 6 go straight to the final publication stage
            Assert.Equal(S3, Run(Submit(rs, "4", S2d, S3)).Tables[0].Rows[0]["khtstatus"].ToString());
            // With stsNew equal to S2d, the submit goes to S5 instead of S3.
            Run(Submit(rs, "5", S2d, S2d));
            Run(Submit(rs, "6", S2d, S2d));
            var pub1 = KhatList(rs).FindAll(x => x.khtstatus == S5);
            Assert.Equal(new[] { "5", "6" }, pub1.Select(x => x.khtnum));
            // Khatian 4 is at S3, so final publication refuses it.
            Assert.Contains("চূড়ান্ত প্রকাশনা স্তর -এ পাওয়া যায় নাই", RunError(lin1.SetParamForKhatianFinalPublication(DbFixture.ComCod, rs, Mouza, KhatList(rs).FindAll(x => x.khtnum == "4"))).errormessage);
            Run(lin1.SetParamForKhatianFinalPublication(DbFixture.ComCod, rs, Mouza, pub1));
            // In numeric order 1, 4, 5, 6: unpublished, objection, and the two published khatians.
            Assert.Equal(new[] { S2d, S3, S5d, S5d }, KhatList(rs).Select(x => x.khtstatus));
        }

        [Fact]
        public void LinkReplaceAndDeleteChangeOnlyTheKhatiansNamed()
        {
            string rs = NewSurvey();
            foreach (string kht in new[] { "1", "3", "4" })
                Enter(rs, kht, "1", S0, "01", new[] { Owner("১", "১", "মালিক " + kht, "1.000") }, new[] { Plot("১", kht, "01001", "1.0000", "1.000", "1.0000") });

            // Khatians 3 and 4 are linked under khatian 1.
            List<RptKhatianList1> marked1 = KhatList(rs).FindAll(x => x.khtnum != "1");
            Run(lin1.SetParamForUpdateKhatianLinks(DbFixture.ComCod, rs, Mouza, "1", marked1, "ADDLINK"));
            Assert.Equal(new[] { "", "1", "1" }, KhatList(rs).Select(x => x.pkhtnum));
            var ent1 = AppCustomFunctions.DataTableToList<RptEntPlotList1>(Run(lin1.SetParamShowEntPlotList(DbFixture.ComCod, rs, Mouza, "1")).Tables[0]);
            // Filtering by khatian 1 returns its own plot and the plots of both linked khatians.
            Assert.Equal(3, ent1.Count(x => x.khtnum == "1" || x.pkhtnum == "1"));   // ENTPLOTLIST01B's rows
            // Only the first marked khatian, 3, loses its link.
            Run(lin1.SetParamForUpdateKhatianLinks(DbFixture.ComCod, rs, Mouza, "1", marked1.Take(1).ToList(), "REMOVELINK"));
            Assert.Equal(new[] { "", "", "1" }, KhatList(rs).Select(x => x.pkhtnum));

            Run(lin1.SetParamForReplaceKhatianNumber(DbFixture.ComCod, rs, Mouza, "3", "30"));
            // Unlike renumbering, replacement changes ekhtnum too, and 30 sorts after 4.
            Assert.Equal(new[] { ("1", "1"), ("4", "4"), ("30", "30") }, KhatList(rs).Select(x => (x.khtnum, x.ekhtnum)));
            // The owners move with the number.
            Assert.Equal("মালিক 3", Current(rs, "30").Tables[2].Rows[0]["ownname"].ToString());
            // The target number 4 is taken, so the replacement is refused.
            Assert.Contains("৪ পূর্বেই", RunError(lin1.SetParamForReplaceKhatianNumber(DbFixture.ComCod, rs, Mouza, "30", "4")).errormessage);
            // Number 3 no longer exists after the replacement.
            Assert.Contains("৩ তথ্যভান্ডারে পাওয়া যায় নাই", RunError(lin1.SetParamForReplaceKhatianNumber(DbFixture.ComCod, rs, Mouza, "3", "31")).errormessage);

            // as btnKhatListDelete: backup, then delete; the backup stays
            Run(lin1.SetParamForBackupKhatianInfo(DbFixture.ComCod, rs, Mouza, "4", Bkp(rs, "4"), UsrId, UsrSes, TermId));
            Run(lin1.SetParamForDeleteKhatianInfo(DbFixture.ComCod, rs, Mouza, "4", UsrId, UsrSes, TermId));
            Assert.Equal(new[] { "1", "30" }, KhatList(rs).Select(x => x.khtnum));
            // After deletion the current data for khatian 4 has no plots.
            Assert.Empty(Current(rs, "4").Tables[1].Rows.Cast<DataRow>());
            // DATA1 still finds the backup taken before the delete.
            Assert.Single(Run(lin1.SetParamShowKhatianInfo(DbFixture.ComCod, "DATA1", rs, Mouza, "4", "1")).Tables[1].Rows.Cast<DataRow>());
            Assert.Contains("পাওয়া যায় নাই", RunError(lin1.SetParamForDeleteKhatianInfo(DbFixture.ComCod, rs, Mouza, "4", UsrId, UsrSes, TermId)).errormessage);
        }

        [Fact]
        public void SearchFindsKhatiansByOwnerAndByPlot()
        {
            string rs = NewSurvey();
            // The NID and the SA khatian number are entered in Bangla digits.
            Enter(rs, "11", "1", S0, "01", new[] { Owner("১", "১", "মোঃ করিম উদ্দিন", "1.000", "১২৩৪৫৬", "রহিম") },
                new[] { Plot("১", "৩১", "01001", "1.0000", "1.000", "1.0000", "৭৭") });
            Enter(rs, "12", "1", S0, "03", new[] { Owner("১", "১", "সালমা বেগম", "0.500"), Owner("১", "২", "করিম", "0.500") },
                new[] { Plot("১", "৩২", "02001", "0.5000", "1.000", "0.5000") });

            // as BtnFindResult: district prefix, '' for untyped names, English digits for the NID, Bangla for the SA numbers
            ProcessAccessParams Find(string owner = "", string nid = "", string plot = "%", string skht = "") =>
                lin1.SetParamSearchKhatianInfo(DbFixture.ComCod, rs, Mouza.Substring(0, 4), "%", "%", owner, "", "", "", nid, "", "", plot, skht, "", "", "%", "");

            // A name matches by substring, so an owner name that only contains the search text is
            // found too.
            DataSet ds1 = Run(Find(owner: "করিম"));
            Assert.Equal(new[] { "11", "12" }, AppCustomFunctions.DataTableToList<RptKhtSearch01a>(ds1.Tables[0]).Select(x => x.khtnum));
            // The mouza text shows its code and name; the digits are turned back to English before
            // comparing.
            Assert.Equal("901 - পরীক্ষা মৌজা", AppCustomFunctions.UnicodeNumBan2Eng(AppCustomFunctions.DataTableToList<RptKhtSearch01a>(ds1.Tables[0])[0].mouzades));
            // All owners of the found khatians are returned, not only the matching ones: one for
            // khatian 11 and two for khatian 12.
            Assert.Equal(new[] { 1, 1, 2 }, AppCustomFunctions.DataTableToList<RptKhtSearch01b>(ds1.Tables[1]).Select(x => x.ownrnum));
            Assert.Equal(2, AppCustomFunctions.DataTableToList<RptKhtSearch01c>(ds1.Tables[2]).Count);

            // "3456" in English digits finds the NID entered in Bangla digits.
            Assert.Equal(new[] { "11" }, Run(Find(nid: "3456")).Tables[0].Rows.Cast<DataRow>().Select(r => r["khtnum"].ToString()));
            Assert.Equal(new[] { "12" }, Run(Find(plot: "32")).Tables[0].Rows.Cast<DataRow>().Select(r => r["khtnum"].ToString()));
            Assert.Equal(new[] { "11" }, Run(Find(skht: "৭৭")).Tables[0].Rows.Cast<DataRow>().Select(r => r["khtnum"].ToString()));
            // Criteria are combined: the owner of khatian 12 matches, but khatian 12 does not hold
            // plot 31.
            Assert.Empty(Run(Find(owner: "সালমা", plot: "31")).Tables[0].Rows.Cast<DataRow>());
        }
    }
}
