/*
 * Tests the shared helpers and parameter builders in memory, without ProcessAccess or the test
 * database. Each test builds a small object, table or list, passes it through one helper and
 * checks the result field by field. The helpers covered are DataTable and list conversion, list
 * copying, Bangla/English digit conversion, password encoding, XML round trips of
 * ProcessAccessParams and DataSet, and company/branch/section parsing. It also checks the menu and
 * UI authorisation lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LandSurveyCal;
using LandSurveyUil;
using Xunit;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;
using static LandSurveyUil.uimLisLandInfo;

namespace LandSurvey.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// The property types differ from the column types fed to it: long to int, string to
        /// decimal, long to ulong and string to DateTime?. This makes DataTableToList convert each
        /// value. blob has no column.
        /// </summary>
        public class Row1
        {
            public string name { get; set; }
            public int count { get; set; }
            public decimal area { get; set; }
            public ulong logsl { get; set; }
            public DateTime? time { get; set; }
            public byte[] blob { get; set; }
        }

        [Fact]
        public void DataTableToList_ConvertsByNameAndDbNullToDefault()
        {
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("name", typeof(string));
            dt1.Columns.Add("count", typeof(long));
            dt1.Columns.Add("area", typeof(string));
            dt1.Columns.Add("logsl", typeof(long));
            dt1.Columns.Add("time", typeof(string));
            // extra has no matching property and must be ignored without error.
            dt1.Columns.Add("extra", typeof(string));
            dt1.Rows.Add("ক", 5L, "12.5000", 7L, "2020-09-20", "x");
            // A row of DBNull gives default values: null strings, 0 for int and null for
            // DateTime?.
            dt1.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            List<Row1> list1 = AppCustomFunctions.DataTableToList<Row1>(dt1);
            Assert.Equal(2, list1.Count);
            Assert.Equal(("ক", 5, 12.5m, 7UL, new DateTime(2020, 9, 20)), (list1[0].name, list1[0].count, list1[0].area, list1[0].logsl, list1[0].time.Value));
            Assert.Null(list1[1].name);
            Assert.Equal(0, list1[1].count);
            Assert.Null(list1[1].time);
        }

        [Fact]
        public void ListToDataTable_KeepsPropertiesAsTypedColumns()
        {
            List<UserInterfaceAuth.uiObjInfo> list1 = new UserInterfaceAuth().uiObjInfoList;
            // Only the third item is allowed, so exactly one row matches the filter below.
            list1[2].objallow = true;
            DataTable dt1 = AppCustomFunctions.ListToDataTable(list1);
            // The bool property becomes a bool column, which lets the filter expression compare it
            // with True.
            Assert.Equal(typeof(bool), dt1.Columns["objallow"].DataType);
            DataRow[] rows1 = dt1.Select("objallow=True");
            Assert.Single(rows1);
            Assert.Equal("WPF_frmEntryKhatian101_2", rows1[0]["uicode"]);
            // Every list item becomes one row.
            Assert.Equal(list1.Count, dt1.Rows.Count);
        }

        [Fact]
        public void CopyList_ItemsChangeWithoutChangingTheOriginal()
        {
            List<RptKhatianList1> list1 = new List<RptKhatianList1> { new RptKhatianList1 { slnum = "1", khtnum = "10" } };
            List<RptKhatianList1> list2 = AppCustomFunctions.CopyList(list1);
            // Changing the copy's item must leave the original's item as it was, while the other
            // fields stay copied.
            list2[0].slnum = "99";
            Assert.Equal("1", list1[0].slnum);
            Assert.Equal("10", list2[0].khtnum);
        }

        [Fact]
        public void UnicodeDigits_ConvertBothWaysLeavingOtherCharacters()
        {
            // Only the digits change. Letters, the slash and the hyphen pass through as they are.
            Assert.Equal("খতিয়ান ১২৩/৪৫-০৯", AppCustomFunctions.UnicodeNumEng2Ban("খতিয়ান 123/45-09"));
            Assert.Equal("khatian 123/45-09", AppCustomFunctions.UnicodeNumBan2Eng("khatian ১২৩/৪৫-০৯"));
        }

        [Fact]
        public void EncodePassword_IsOneWayAndStable()
        {
            // The same input gives the same output, one changed letter gives a different one, and
            // the plain text does not appear in the result.
            string enc1 = AppCustomFunctions.EncodePassword("ADMINsecret");
            Assert.Equal(enc1, AppCustomFunctions.EncodePassword("ADMINsecret"));
            Assert.NotEqual(enc1, AppCustomFunctions.EncodePassword("ADMINsecreT"));
            Assert.DoesNotContain("secret", enc1);
        }

        [Fact]
        public void XmlSerialize_RoundTripsParamsAndDataSet()
        {
            List<KhatPlotListViewItem> plots1 = new List<KhatPlotListViewItem> { Plot("১২", "১") };
            ProcessAccessParams pap1 = new uimLisLandInfo().SetParamForUpdateKhatianPlotInfo("4100", "100001", "301020001", "5", plots1);
            // A byte array is added so that the round trip also covers parmBin01.
            pap1.parmBin01 = new byte[] { 1, 2, 3 };
            ProcessAccessParams pap2 = AppCustomFunctions.XmlDeserialize<ProcessAccessParams>(AppCustomFunctions.XmlSerialize(pap1));
            // parm04 is not set by this builder and stays null after deserialising.
            Assert.Equal(("4100", "UPDATE_KHTPLOT01", "301020001", null), (pap2.comCod, pap2.ProcID, pap2.parm02, pap2.parm04));
            Assert.Equal(pap1.parmBin01, pap2.parmBin01);
            // The Bangla plot number ১২ was converted to 12 in tbl1 by the builder and survives
            // the round trip.
            Assert.Equal("12", pap2.parmXml01.Tables["tbl1"].Rows[0]["pltnum"]);

            // The DataSet alone also round trips, keeping its name ds1 and the English slnum.
            DataSet ds2 = AppCustomFunctions.XmlDeserialize<DataSet>(AppCustomFunctions.XmlSerialize(pap1.parmXml01));
            Assert.Equal("ds1", ds2.DataSetName);
            Assert.Equal("1", ds2.Tables[0].Rows[0]["slnum"]);
        }

        /// <summary>
        /// The sample uses Bangla digits, a thousands comma and a padded remark, so the builders'
        /// normalising can be checked.
        /// </summary>
        static KhatPlotListViewItem Plot(string pltnum, string slnum)
        {
            return new KhatPlotListViewItem
            {
                pltnum = pltnum, slnum = slnum, lutype = "কৃষি", lucode = "01001", tpltarea = "১,২৩৪.৫০০০",
                khtshare = "০.৫০০", kpltarea = "৬১৭.২৫০০", kpltrmrk = " মন্তব্য ", skhtnum = "১২", spltnum = "৩", cpltnum = "৪"
            };
        }

        [Fact]
        public void KhatianPlotAndOwnerBuilders_MakeEnglishDigitTablesForTheProcedure()
        {
            uimLisLandInfo lin1 = new uimLisLandInfo();
            // The plot number is padded with spaces and written in Bangla, to check trimming and
            // digit conversion together.
            ProcessAccessParams pap1 = lin1.SetParamForUpdateKhatianPlotInfo("4100", "100001", "301020001", "5/1", new List<KhatPlotListViewItem> { Plot(" ১২ ", "২") });
            Assert.Equal(("dbo_lis.SP_LIS_ENTRY_KHATIAN_01", "100001", "5/1"), (pap1.ProcName, pap1.parm01, pap1.parm03));
            DataRow plot1 = pap1.parmXml01.Tables["tbl1"].Rows[0];
            // pltnum, slnum and the areas become English digits without commas: ১,২৩৪.৫০০০ gives
            // 1234.5000. The remark is trimmed, but skhtnum, spltnum and cpltnum stay in Bangla.
            Assert.Equal(new object[] { "12", "2", "কৃষি", "01001", "1234.5000", "0.500", "617.2500", "মন্তব্য", "১২", "৩", "৪" }, plot1.ItemArray);

            KhatOwnerListViewItem own1 = new KhatOwnerListViewItem(_ownrgrp: "১", _ownrnum: "০২", _ownname: " রহিম ", _gender: "পুরুষ", _nidnum: "১২৩",
                _bregnum: "", _fathernam: "করিম", _mothernam: "", _spousenam: "", _phone01: "", _address01: "ঢাকা", _ownrarea: "১,০০০.২৫০");
            ProcessAccessParams pap2 = lin1.SetParamForUpdateKhatianOwnerInfo("4100", "100001", "301020001", "5", new List<KhatOwnerListViewItem> { own1 });
            Assert.Equal("UPDATE_KHTOWNAR01", pap2.ProcID);
            DataTable tbl2 = pap2.parmXml01.Tables["tbl1"];
            // The owner table's columns follow this fixed order.
            Assert.Equal("ownrgrp,ownrnum,ownname,gender,nidnum,bregnum,fathernam,mothernam,spousenam,phone01,address01,ownrarea",
                string.Join(",", tbl2.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            // Group, number and area are converted to English digits with the comma dropped, the
            // name is trimmed, and nidnum stays in Bangla.
            Assert.Equal(("1", "02", "রহিম", "১২৩", "1000.250"), ((string)tbl2.Rows[0]["ownrgrp"], (string)tbl2.Rows[0]["ownrnum"], (string)tbl2.Rows[0]["ownname"], (string)tbl2.Rows[0]["nidnum"], (string)tbl2.Rows[0]["ownrarea"]));
        }

        [Fact]
        public void PrepareCompBrnSecList_ReadsCompanyBranchesAndSections()
        {
            // The three tables are read by position: company, branches, then sections.
            DataSet ds1 = new DataSet();
            DataTable t0 = ds1.Tables.Add();
            foreach (string c in "comcod,comsnam,comnam,comadd1,comadd2,comadd3,comadd4,sisterof,activcom,comsl,slnum,comlogo,comlabel,comcpcod".Split(','))
                t0.Columns.Add(c, c == "comlogo" || c == "comlabel" ? typeof(byte[]) : typeof(string));
            t0.Rows.Add("4100", "ভূমি", "ভূমি জরিপ অধিদপ্তর", "ঢাকা", "", "", "", "4100", "1", "2", "01", new byte[] { 9 }, DBNull.Value, "");
            DataTable t1 = ds1.Tables.Add();
            foreach (string c in "comcod,brncod,brnsnam,brnnam,brnadd,brntel,brnactive,brntype,brnsl,brnlogo,brnlabel".Split(','))
                t1.Columns.Add(c, c == "brnlogo" || c == "brnlabel" ? typeof(byte[]) : c == "brnactive" || c == "brnsl" ? typeof(long) : typeof(string));
            t1.Rows.Add("4100", "01", "প্রধান", "প্রধান কার্যালয়", "", "", 1L, "H", 1L, DBNull.Value, DBNull.Value);
            DataTable t2 = ds1.Tables.Add();
            foreach (string c in "comcod,sectcod,sectname,sectdesc".Split(','))
                t2.Columns.Add(c);
            t2.Rows.Add("4100", "410001001", "প্রশাসন", "");
            t2.Rows.Add("4100", "410001002", "জরিপ", "");

            CompInfCodeBook com1 = new uimLisGeneral().PrepareCompBrnSecList(ds1).Single();
            // The strings 1 and 2 become the int fields activcom and comsl. The DBNull label
            // becomes null.
            Assert.Equal(("4100", 1, 2, null), (com1.comcod, com1.activcom, com1.comsl, com1.comlabel));
            Assert.Equal(new byte[] { 9 }, com1.comlogo);
            Assert.Equal(1, com1.BranchList.Single().brnsl);
            // Sections keep their row order.
            Assert.Equal(new[] { "প্রশাসন", "জরিপ" }, com1.SectionList.Select(s => s.sectname));
        }

        [Fact]
        public void LandSurveyMenu_HasFourGroupsOfForms()
        {
            List<AppMenuItem> menu1 = GetCommonMenuItemList("LandSurvey");
            // The LandSurvey menu has four groups, with 7, 2, 3 and 8 items.
            Assert.Equal(new[] { 7, 2, 3, 8 }, menu1.Select(m => m.Items.Count));
            Assert.All(menu1, m => Assert.Equal("MenuItemGroup", m.Uid));
            // An item's Uid is comma-separated, and its first part names the form.
            Assert.Equal("frmEntryKhatian101_3", menu1[0].Items[3].Uid.Split(',')[0]);
            // With no argument the menu list is empty.
            Assert.Empty(GetCommonMenuItemList());
        }

        [Fact]
        public void UserInterfaceAuth_NumbersMainItemsAndSubItems()
        {
            List<UserInterfaceAuth.uiObjInfo> list1 = new UserInterfaceAuth().uiObjInfoList;
            // Main items are numbered NN.0. and shown bold.
            Assert.Equal(("01.0.", "Bold"), (list1[0].slnum, list1[0].fontbold));
            UserInterfaceAuth.uiObjInfo sub1 = list1.Single(i => i.uicode == "WPF_frmResCodeBook1_chkAdEd");
            // Sub-items take a letter in place of 0 and a normal font.
            Assert.Equal(("16.a.", "Normal"), (sub1.slnum, sub1.fontbold));
            Assert.Equal("25.c.", list1.Single(i => i.uicode == "WPF_frmMISHospital1_frmMISHospital101_btnPrintMultiLedger").slnum);
        }
    }
}
