/*
 * Runs the survey, mouza, map-sheet and khatian-distribution procedures against a live database.
 * Each test builds ProcessAccessParams through uimLisLandInfo or uimLisGeneral, sends them with
 * Run or RunError, and reads the returned tables back as lists or DataRows. Every test makes its
 * own survey number and mouza code from fresh random digits, so it reads only its own rows. A
 * mouza must first be added to the area code book with NewMouzaArea before AddMouza can attach it
 * to a survey. Map, plot and khatian calls then build on that survey and mouza pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LandSurveyCal;
using LandSurveyUil;
using MySqlConnector;
using Xunit;
using static LandSurvey.Tests.DbFixture;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyUil.uimLisLandInfo;

namespace LandSurvey.Tests
{
    // Surveys, survey mouzas, map sheets and khatian distribution (dbo_lis) through the uimLisLandInfo builders and ProcessAccess
    public class DatabaseSurveyMapTests
    {
        /// <summary>
        /// Both fields are used only as builders: each Set... call returns a parameter set, and
        /// Run, RunError or Access sends it.
        /// </summary>
        private readonly uimLisLandInfo lin1 = new uimLisLandInfo();
        private readonly uimLisGeneral gen1 = new uimLisGeneral();
        /// <summary>
        /// These are the acting user, session and terminal passed to every update builder. Usr is
        /// also the user whose khatian rows read back with signinnam ADMIN.
        /// </summary>
        private const string Usr = "950100101001", Ses = "100001", Term = "TERM01";
        /// <summary>
        /// The first six digits of Thana prefix every mouza code made by NewMouzaArea. Its first
        /// four digits are the district that the PRIMARY list filters on and that the thana list
        /// returns padded to 302600000.
        /// </summary>
        private const string Thana = "302616000";



        /// <summary>
        /// Maps one result table to a list of T by column name. table1 chooses the table, for
        /// example 1 for the sheet list or for the per-user sums.
        /// </summary>
        private static List<T> Read<T>(DataSet ds1, int table1 = 0) where T : new() => AppCustomFunctions.DataTableToList<T>(ds1.Tables[table1]);

        private string NewSurvey()
        {
            // Eight random digits give a survey number that the failed-edit check, which uses nine
            // digits, can never hit.
            string rsnum1 = DbFixture.NewDigits(8);
            // The survey is added through Run, so a refused add, such as a duplicate number, fails
            // the calling test at once.
            Run(lin1.SetParamUpdateSurveyInf(DbFixture.ComCod, rsnum1, "জরিপ " + rsnum1, "পরীক্ষা", "চলমান", Usr, Ses, Term, "Add"));
            return rsnum1;
        }

        // A new mouza of the Dhanmondi thana in the area code book (as frmAreaCodeBook1 would add it)
        private string NewMouzaArea(string name1, string jlnum1)
        {
            // The loop retries until the area code book accepts the add. A refused code only
            // causes a new draw.
            while (true)
            {
                string unitcod1 = Thana.Substring(0, 6) + DbFixture.NewDigits(3);
                // The suffix 000 would rebuild the thana's own code, 302616000, so it is skipped.
                if (unitcod1.EndsWith("000")) continue;
                // Access is called directly rather than through Run, so an ErrorTable means retry
                // instead of a failed test. The fifth argument is what later reads back as the
                // mouza's resanum.
                DataSet ds1 = DbFixture.Access.GetDataSetResult(gen1.SetParamUpdateAreaInf(DbFixture.ComCod, unitcod1, name1, jlnum1, "১২৩", "", "4", "Add"));
                // Example: the prefix 302616 plus the drawn digits 042 gives 302616042, which is
                // returned once the add is not refused.
                if (ds1.Tables[0].TableName != "ErrorTable") return unitcod1;
            }
        }

        // As frmEntrySurvey101.BtnAddMouza_Click
        private ProcessAccessParams AddMouza(string rsnum1, string unitcod1) =>
            lin1.SetParamUpdateMouzaSurveyInf(DbFixture.ComCod, rsnum1, unitcod1, DateTime.Today.ToString("dd-MMM-yyyy"),
                DateTime.Today.AddDays(90).ToString("dd-MMM-yyyy"), "চলমান", "", Usr, Ses, Term, "None");

        [Fact]
        public void SurveyIsAddedEditedAndListedAndDuplicateOrMissingCodesAreRefused()
        {
            string rsnum1 = NewSurvey();
            // Edit is applied to the same number and replaces name, description and status, which
            // the list read below must show.
            Run(lin1.SetParamUpdateSurveyInf(DbFixture.ComCod, rsnum1, "সংশোধিত জরিপ", "বিবরণ", "সমাপ্ত", Usr, Ses, Term, "Edit"));

            // With % as the filter the list holds the new survey among all others. Single then
            // picks it by rsnum and also proves it appears only once.
            DataSet ds1 = Run(lin1.SetParamForSurveyPrimaryInfo(DbFixture.ComCod, "%"));
            DataRow row1 = ds1.Tables[0].Rows.Cast<DataRow>().Single(r => r["rsnum"].ToString() == rsnum1);
            Assert.Equal("সংশোধিত জরিপ", row1["rsname"]);
            Assert.Equal("বিবরণ", row1["rsdesc"]);
            Assert.Equal("সমাপ্ত", row1["rsstatus"]);

            // A second Add with an existing number must come back as the ErrorTable alone, with
            // the already-exists text.
            Assert.Contains("ইতোমধ্যে", RunError(lin1.SetParamUpdateSurveyInf(DbFixture.ComCod, rsnum1, "x", "", "", Usr, Ses, Term, "Add")).errormessage);
            // A nine-digit number can match no survey made by NewSurvey, so the Edit finds nothing
            // and is refused.
            Assert.Contains("পাওয়া যায় নাই", RunError(lin1.SetParamUpdateSurveyInf(DbFixture.ComCod, DbFixture.NewDigits(9), "x", "", "", Usr, Ses, Term, "Edit")).errormessage);
        }

        [Fact]
        public void MouzaAddedToSurveyIsFoundInTheThanaAndSurveyListsAndBadAddsAreRefused()
        {
            string rsnum1 = NewSurvey();
            string unitcod1 = NewMouzaArea("কলাবাগান", "7");
            // A successful mouza add returns at least one row, not an empty table.
            Assert.NotEmpty(Run(AddMouza(rsnum1, unitcod1)).Tables[0].Rows.Cast<DataRow>());

            // the survey combo: its thanas, each with its district
            var thanas1 = Read<uimLisGeneral.AreaListViewItem>(Run(lin1.SetParamForSurveyThanaInfoList(DbFixture.ComCod, rsnum1)));
            // The survey holds one mouza, so its thana list has exactly one entry, the Dhanmondi
            // thana.
            var thana1 = Assert.Single(thanas1);
            Assert.Equal(Thana, thana1.unitcod);
            // unitcod1 of a thana row is its district code: the thana's first four digits, 3026,
            // padded with zeros.
            Assert.Equal("302600000", thana1.unitcod1);

            // the mouza box of the land screens: JL number and name as MAP:367-371 cut them, entry status
            var mouzas1 = Read<uimLisGeneral.AreaListViewItem>(Run(lin1.SetParamForRsMouzaInfoList(DbFixture.ComCod, rsnum1, Thana.Substring(0, 6), "GENERAL")));
            var mouza1 = Assert.Single(mouzas1);
            Assert.Equal(unitcod1, mouza1.unitcod);
            // unitdesc1 starts with the JL number padded to three Bangla digits, so 7 becomes ০০৭.
            // After three more characters comes the name, from index 6.
            Assert.Equal("০০৭", mouza1.unitdesc1.Substring(0, 3));
            Assert.Equal("কলাবাগান", mouza1.unitdesc1.Substring(6));
            // This is the value given as the fifth argument in NewMouzaArea.
            Assert.Equal("১২৩", mouza1.resanum);
            // The status comes from the status passed in AddMouza.
            Assert.Equal("চলমান", mouza1.ursstatus);

            // frmEntrySurvey101's grid, by district
            Assert.Equal(unitcod1, Assert.Single(Read<uimLisGeneral.AreaListViewItem>(Run(lin1.SetParamForRsMouzaInfoList(DbFixture.ComCod, rsnum1, "3026", "PRIMARY")))).unitcod);
            // 3033 is another district, so this survey has no mouzas there.
            Assert.Empty(Read<uimLisGeneral.AreaListViewItem>(Run(lin1.SetParamForRsMouzaInfoList(DbFixture.ComCod, rsnum1, "3033", "PRIMARY"))));

            // Attaching the same mouza twice is refused with the already-exists text.
            Assert.Contains("ইতোমধ্যে", RunError(AddMouza(rsnum1, unitcod1)).errormessage);
            // The nine-digit survey number matches no survey, so the add is refused for an unknown
            // survey code.
            Assert.Contains("জরিপের কোডটি পাওয়া যায় নাই", RunError(AddMouza(DbFixture.NewDigits(9), unitcod1)).errormessage);
            // 999999001 is not in the area code book, so the add is refused before any survey
            // check matters.
            Assert.Contains("এলাকার তালিকায়", RunError(AddMouza(rsnum1, "999999001")).errormessage);
        }

        [Fact]
        public void MapSheetIsCreatedWithItsPointsPlotsAndFilesAndReadBack()
        {
            string rsnum1 = NewSurvey(), unitcod1 = NewMouzaArea("ধানমন্ডি মৌজা", "12");
            Run(AddMouza(rsnum1, unitcod1));
            // Sheet numbers are strings; 12 and 3 together show how the list orders them.
            string shet1 = "12";

            // NEWSHEET: no points, so no parmXml01
            var none1 = new List<MapDataListViewItem>();
            // NEW with an empty point list creates sheet 12 with a remark and stores no points.
            Run(lin1.SetParamForUpdateMapData(DbFixture.ComCod, none1, unitcod1, rsnum1, shet1, "নতুন সিট", "", Usr, Ses, Term, "NEW"));
            // A second sheet, 3, is created with an empty remark.
            Run(lin1.SetParamForUpdateMapData(DbFixture.ComCod, none1, unitcod1, rsnum1, "3", "", "", Usr, Ses, Term, "NEW"));

            // Table 1 of the map info result is the sheet list of this survey and mouza.
            DataSet ds1 = Run(lin1.SetParamForMapInfoList(DbFixture.ComCod, rsnum1, unitcod1));
            var sheets1 = Read<MapSheetInfoList>(ds1, 1);
            // Sheet 3 comes before 12, so the list is sorted by number. Plain string order would
            // put 12 first.
            Assert.Equal(new[] { "3", "12" }, sheets1.Select(x => x.shetnum));
            // shetnumb is the sheet number in Bangla digits, and shetdesc contains it.
            Assert.Equal("১২", sheets1[1].shetnumb);
            Assert.Contains("১২", sheets1[1].shetdesc);

            // MAPDATA: the points of a text file, then the plot list and two map files
            var points1 = new List<MapDataListViewItem>
            {
                new MapDataListViewItem { idnum = "1", xindex = "90.3712", yindex = "23.7461", zindex = "0", ecode = "BM" },
                new MapDataListViewItem { idnum = "2", xindex = "90.3720", yindex = "23.7470", zindex = "1.5", ecode = "PT" },
            };
            string mapurl1 = "RalnelinMaps\\Map_" + unitcod1 + "_" + rsnum1 + "_" + shet1 + ".jpg";
            // NEW on the existing sheet 12 now carries two points and the map URL. The points and
            // URL are read back below in the order given.
            Run(lin1.SetParamForUpdateMapData(DbFixture.ComCod, points1, unitcod1, rsnum1, shet1, "This is a test map information", mapurl1, Usr, Ses, Term, "NEW"));

            var plots1 = new List<PlotDataListViewItem>
            {
                new PlotDataListViewItem { pltnum = "101", pltarea = "0.2500", lucode = "01001" },
                new PlotDataListViewItem { pltnum = "25", pltarea = "1.0330", lucode = "00000" },
            };
            // The plots are sent in the order 101, then 25; the read-back must reorder them.
            Run(lin1.SetParamForUpdatePlotData(DbFixture.ComCod, plots1, rsnum1, unitcod1, shet1, Usr, Ses, Term, "NEW"));

            // The file name joins company, mouza, survey, sheet, SR and the file number without
            // its letter. For example, J001 with JPG gives 4100_<unit>_<survey>_12_SR_001.JPG.
            MapFileListViewItem File(string num1, string typ1) => new MapFileListViewItem
            {
                mapfilenum = num1, mapfiletype = typ1, maptypecode = "SR", mapfiledesc = "মূল ম্যাপ " + num1, mapfiletime = "10-Dec-2025 10:15 AM",
                mapfilename = DbFixture.ComCod + "_" + unitcod1 + "_" + rsnum1 + "_" + shet1 + "_SR_" + num1.Substring(1) + "." + typ1,
            };
            var files1 = new List<MapFileListViewItem> { File("J001", "JPG"), File("P002", "PDF") };
            // Both files are saved first, and the next save sends only J001.
            Run(lin1.SetParamForUpdateMapFilesInfo(DbFixture.ComCod, files1, unitcod1, rsnum1, shet1, "This is map information", "", Usr, Ses, Term, "NEW"));
            // a file removed (BtnRemoveMapFile_Click sends the rest)
            Run(lin1.SetParamForUpdateMapFilesInfo(DbFixture.ComCod, files1.Take(1).ToList(), unitcod1, rsnum1, shet1, "This is map information", "", Usr, Ses, Term, "NEW"));

            DataSet dsp1 = Run(lin1.SetParamForPlotDataSheet(DbFixture.ComCod, rsnum1, unitcod1, shet1));
            var back1 = dsp1.Tables[0].Rows.Cast<DataRow>().ToList();
            // Plot numbers come back in numeric order, 25 before 101, not in the order sent.
            Assert.Equal(new long[] { 25, 101 }, back1.Select(r => long.Parse(r["pltnum"].ToString())));
            // Plot 25's total area equals the 1.0330 sent, compared to four decimal places.
            Assert.Equal(1.033, Convert.ToDouble(back1[0]["tpltarea"]), 4);
            // lucode is trimmed before comparing, so padding in the stored value does not matter.
            Assert.Equal("01001", back1[1]["lucode"].ToString().Trim());

            DataSet dsm1 = Run(lin1.SetParamForMapDataSheet(DbFixture.ComCod, rsnum1, unitcod1, shet1));
            // Table 0 of the sheet read holds exactly one sheet row, with the map URL sent.
            Assert.Equal(mapurl1, Assert.Single(dsm1.Tables[0].Rows.Cast<DataRow>())["mapurl"]);
            // Table 1 holds the points in the order sent. Each row's fields are joined into one
            // string and compared with the same join of the input.
            Assert.Equal(points1.Select(p => p.idnum + p.xindex + p.yindex + p.zindex + p.ecode),
                dsm1.Tables[1].Rows.Cast<DataRow>().Select(r => "" + r["idnum"] + r["xindex"] + r["yindex"] + r["zindex"] + r["ecode"]));
            // Only J001 is left, because the second files save sent the list without P002 and
            // replaced the stored set.
            DataRow file1 = Assert.Single(dsm1.Tables[2].Rows.Cast<DataRow>());
            Assert.Equal(files1[0].mapfilename, file1["mapfilename"]);
            Assert.Equal("মূল ম্যাপ J001", file1["mapfiledesc"]);
            // The file time comes back as exactly the text that was sent.
            Assert.Equal("10-Dec-2025 10:15 AM", file1["mapfiletime"]);

            // a new sheet's remark later keeps the points; the other sheet has none; a sheet nobody created holds nothing
            Run(lin1.SetParamForUpdateMapData(DbFixture.ComCod, none1, unitcod1, rsnum1, shet1, "নতুন মন্তব্য", "", Usr, Ses, Term, "NEW"));
            // Saving only a new remark with no points still leaves the sheet's two points.
            Assert.Equal(2, Run(lin1.SetParamForMapDataSheet(DbFixture.ComCod, rsnum1, unitcod1, shet1)).Tables[1].Rows.Count);
            // Sheet 3 was created without points, so its point table is empty.
            Assert.Empty(Run(lin1.SetParamForMapDataSheet(DbFixture.ComCod, rsnum1, unitcod1, "3")).Tables[1].Rows.Cast<DataRow>());
            // Plots for sheet 99, which was never created, are refused with the sheet-not-found
            // text.
            Assert.Contains("সিট নং পাওয়া যায় নাই", RunError(lin1.SetParamForUpdatePlotData(DbFixture.ComCod, plots1, rsnum1, unitcod1, "99", Usr, Ses, Term, "NEW")).errormessage);
        }

        [Fact]
        public void KhatianNumbersDistributedToUsersAreReadBackWithPerUserSumsAndEntryProgress()
        {
            string rsnum1 = NewSurvey(), unitcod1 = NewMouzaArea("পান্থপথ", "15");
            Run(AddMouza(rsnum1, unitcod1));
            // cat1 is the category text under which the distribution is saved and filtered.
            const string cat1 = "বাকী খতিয়ান";
            // The second user id has 12 digits, like Usr, and a random tail so that it is unique
            // to this run.
            string other1 = "9601" + DbFixture.NewDigits(8);

            // as frmEntryKhatian201 builds its lists (BuildUserKhatList1Opt01) and saves them; the admin's entry is locked
            UserKhatListViewItem Item(int k1, string u1) => new UserKhatListViewItem
            {
                rsnum = rsnum1, unitcod = unitcod1, khtstatus = cat1, khtnume = k1.ToString("0000000000"),
                khtnumb = AppCustomFunctions.UnicodeNumEng2Ban(k1.ToString()), useride = u1, khtnumes = k1,
            };
            // Usr gets khatians 1, 2 and 3, and the other user gets 10 and 11. Each item carries
            // the zero-padded number, the Bangla number and the numeric value.
            var items1 = new[] { 1, 2, 3 }.Select(k => Item(k, Usr)).Concat(new[] { 10, 11 }.Select(k => Item(k, other1))).ToList();
            // Only entrylock is set here. The totals are read back computed, and Usr's entry is
            // locked with 1.
            var sums1 = new List<UserKhatListViewSum>
            {
                new UserKhatListViewSum { useride = Usr, entrylock = 1 }, new UserKhatListViewSum { useride = other1, entrylock = 0 },
            };
            // Saves both the items and the per-user sums for cat1 of this survey and mouza.
            Run(lin1.SetParamUpdateKhatAssignInf(DbFixture.ComCod, rsnum1, unitcod1, cat1, items1, sums1, Usr, Ses, Term));

            // khatian 2 entered (khtinf is written by the khatian entry branches)
            using (var con1 = new MySqlConnection(Environment.GetEnvironmentVariable("LANDSURVEY_DB")))
            {
                con1.Open();
                // A khtinf row for khatian 2 marks it as entered. Its comcod is the same 4100 as
                // ComCod, so the reads below see it.
                var cmd1 = new MySqlCommand("INSERT INTO dbo_lis.khtinf (comcod, rsnum, unitcod, khtnum, kremark, khtstatus) VALUES ('4100', @r, @u, '2', '', 'বুঝারত স্তর')", con1);
                cmd1.Parameters.AddWithValue("@r", rsnum1);
                cmd1.Parameters.AddWithValue("@u", unitcod1);
                cmd1.ExecuteNonQuery();
            }

            // An empty user id returns every user's numbers in cat1. Table 0 holds the items and
            // table 1 the per-user sums.
            DataSet ds1 = Run(lin1.SetParamShowUserKhatianInfo(DbFixture.ComCod, rsnum1, unitcod1, cat1, ""));
            var list1 = Read<UserKhatListViewItem>(ds1);
            // The items come back in khatian-number order across both users.
            Assert.Equal(new[] { "0000000001", "0000000002", "0000000003", "0000000010", "0000000011" }, list1.Select(x => x.khtnume));
            Assert.Equal(new[] { "১", "২", "৩", "১০", "১১" }, list1.Select(x => x.khtnumb));
            // useridb is the user id in Bangla digits, since converting it back gives useride.
            Assert.All(list1, x => Assert.Equal(x.useride, AppCustomFunctions.UnicodeNumBan2Eng(x.useridb)));
            // frmEntryKhatian201 keeps usernam when it already starts with the Bangla user number
            Assert.All(list1, x => Assert.Equal(x.useridb.Substring(6), x.usernam.Substring(0, 6)));
            // The first item belongs to Usr, whose sign-in name is ADMIN.
            Assert.Equal("ADMIN", list1[0].signinnam);
            // Only khatian 2, the one with a khtinf row, carries non-empty khtrmrks.
            Assert.Equal(new[] { false, true, false, false, false }, list1.Select(x => x.khtrmrks.Length > 0));

            var sum1 = Read<UserKhatListViewSum>(ds1, 1);
            Assert.Equal(new[] { Usr, other1 }, sum1.Select(x => x.useride));
            // For Usr: 3 in total, 1 entered (khatian 2) and 3 − 1 = 2 due, with lock 1 as saved.
            Assert.Equal(new[] { "৩", "১", "২", "1" }, new[] { sum1[0].totkhtb, sum1[0].entrykhtb, sum1[0].dueskhtb, sum1[0].entrylock.ToString() });
            // For the other user: 2 in total, none entered, so 2 due, with lock 0.
            Assert.Equal(new[] { "২", "০", "২", "0" }, new[] { sum1[1].totkhtb, sum1[1].entrykhtb, sum1[1].dueskhtb, sum1[1].entrylock.ToString() });

            // frmEntryKhatian101: one user's numbers; the progress list: the entered khatian, matched by khtnume
            Assert.Equal(new[] { "১০", "১১" }, Read<UserKhatListViewItem>(Run(lin1.SetParamShowUserKhatianInfo(DbFixture.ComCod, rsnum1, unitcod1, cat1, other1))).Select(x => x.khtnumb));
            // The progress list returns the items of cat1. Only the entered one has remarks.
            var entered1 = Read<UserKhatListViewItem>(Run(lin1.SetParamShowKhatianEntryProgressInfo(DbFixture.ComCod, rsnum1, unitcod1, cat1)));
            // The entered item is matched by khtnume, the zero-padded number, and must be khatian
            // 2.
            Assert.Equal("0000000002", Assert.Single(entered1, x => x.khtrmrks.Length > 0).khtnume);

            // frmEntryKhatian101 and RK101 ask with a stage name: the user's numbers of every category
            const string cat2 = "অর্পিত খতিয়ান";
            // A second category gives the other user khatian 20. Only that user's sum row is sent.
            Run(lin1.SetParamUpdateKhatAssignInf(DbFixture.ComCod, rsnum1, unitcod1, cat2, new List<UserKhatListViewItem> { Item(20, other1) }, sums1.Skip(1).ToList(), Usr, Ses, Term));
            // A stage name in place of a category returns the user's numbers across both
            // categories: 10, 11 and 20.
            Assert.Equal(new[] { "১০", "১১", "২০" }, Read<UserKhatListViewItem>(Run(lin1.SetParamShowUserKhatianInfo(DbFixture.ComCod, rsnum1, unitcod1, "তসদিক স্তর", other1))).Select(x => x.khtnumb));

            // saving again replaces this category's distribution; a category text filters by category
            Run(lin1.SetParamUpdateKhatAssignInf(DbFixture.ComCod, rsnum1, unitcod1, cat1, items1.Take(2).ToList(), sums1.Take(1).ToList(), Usr, Ses, Term));
            // Saving cat1 again with only khatians 1 and 2 replaces its five rows, leaving two.
            Assert.Equal(2, Read<UserKhatListViewItem>(Run(lin1.SetParamShowUserKhatianInfo(DbFixture.ComCod, rsnum1, unitcod1, cat1, ""))).Count);
            // The cat2 distribution is untouched by the cat1 save, and filtering by cat2 returns
            // only khatian 20.
            Assert.Equal(new[] { "২০" }, Read<UserKhatListViewItem>(Run(lin1.SetParamShowUserKhatianInfo(DbFixture.ComCod, rsnum1, unitcod1, cat2, ""))).Select(x => x.khtnumb));
        }
    }
}
