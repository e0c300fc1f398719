/*
 * Builds ProcessAccessParams request objects for land-record reads and writes; each one names a
 * stored procedure, a ProcID that picks the branch inside it, and positional string slots parm01
 * to parm17. Every builder makes a fresh instance per call, and nothing is shared between calls.
 * Builders that send row lists first flatten the list into a DataSet with string columns and
 * attach it as parmXml01. The nested classes are the row types these lists carry.
 * BackupsOfKahtInfo loads a four-table DataSet of versioned khatian rows and marks, field by
 * field, what changed between consecutive versions using a colour and a strike-through flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;

namespace LandSurveyUil
{
    /// <summary>
    /// Has no fields, so every builder's result depends only on its arguments. Each public builder
    /// pairs comCod with one of three procedure names, SP_LIS_REPORT_KHATIAN_01,
    /// SP_LIS_REPORT_KHATIAN_02 or SP_LIS_ENTRY_KHATIAN_01, and a fixed or derived ProcID. Callers
    /// must fill the slots in the exact order shown.
    /// </summary>
    [Serializable()]
    public class uimLisLandInfo
    {
        // get ReportParam for the khatian tranfer list 
        public ProcessAccessParams SetParamShowKhatianTransList
        (string _CompCode, string _rsnum1, string _unitcod1, string _shetnum1, string _lantype1, string _khtstatus1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The slot order is the contract with the procedure: survey number, unit code, sheet,
            // land type, then status in parm01 to parm05. Every argument is a string, so swapping
            // two arguments compiles without error and silently sends values to the wrong
            // positions.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_02";
            parms1.ProcID = "KHATIANLIST01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _shetnum1;
            parms1.parm04 = _lantype1;
            parms1.parm05 = _khtstatus1;

            return parms1;
        }

        // get ReportParam for the khatian transfer plot list 
        public ProcessAccessParams SetParamShowEntPlotList(
          string _CompCode, string _rsnum1, string _unitcod1, string _shetnum1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Uses the same report procedure and the same first three slots as the transfer list,
            // with a different ProcID. No land type or status is sent, so parm04 and parm05 keep
            // whatever value ProcessAccessParams gives them by default.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_02";
            parms1.ProcID = "ENTPLOTLIST01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _shetnum1;

            return parms1;
        }

        // get ReportParam for the khatian verify
        public ProcessAccessParams SetParamShowKhatianVerify(
           string _CompCode, string _rsnum1, string _unitcod1, string _verify1 = "")
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // _verify1 defaults to an empty string. When the caller omits it, parm03 is therefore
            // explicitly "" and not left at the ProcessAccessParams default.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_02";
            parms1.ProcID = "KHATVERIFY01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _verify1;

            return parms1;
        }

        // get ReportParam for the khatian info 
        public ProcessAccessParams SetParamShowKhatianInfo(
           string _CompCode, string _khtver, string _rsnum1, 
           string _unitcod1, string _khatnum1, string _shetnum1)
        {
            // get the procedure id from the given khtver
            string ProcedureID1 = _khtver.Contains("DATA") ? "INDKHATIAN" + _khtver :
                _khtver.Contains("REMARKS") ? "INDKHATIANRMRK01" : _khtver.Contains("BACKUPS01") ? "INDKHATIANBKPS01" : "INDKHATIANINF01";
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Unlike the list reports above, these khatian-detail reads go to
            // SP_LIS_REPORT_KHATIAN_01, with the khatian number in parm03 and the sheet in parm04.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            // ProcedureID1 comes from ordered, case-sensitive substring checks: DATA first, then
            // REMARKS, then BACKUPS01. So "DATA02" gives "INDKHATIANDATA02", a value containing
            // "REMARKS" gives "INDKHATIANRMRK01", "BACKUPS01" gives "INDKHATIANBKPS01", and
            // anything else, "" included, gives "INDKHATIANINF01". A value containing both DATA
            // and REMARKS takes the first branch. A null _khtver throws NullReferenceException
            // before any parameter object exists.
            parms1.ProcID = ProcedureID1;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khatnum1;
            parms1.parm04 = _shetnum1;

            return parms1;
        }

        // get ReportParam for the khatian owner info 
        public ProcessAccessParams SetParamShowKhatianOwnerInfo(
           string _CompCode, string _rsnum1, string _unitcod1, string _khatnum1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Identifies one khatian by survey number, unit code and khatian number in the first
            // three slots. Nothing else is sent.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "INDKHATOWNERINF01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khatnum1;

            return parms1;
        }

        // get ReportParam for the khatian info print 
        public ProcessAccessParams SetParamPrintKhatianInfo(
           string _CompCode, string _rsnum1, string _unitcod1, 
           string _khatnum1, string _printtype1 = "STANDARD")
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_02";
            // Only the exact, case-sensitive string "DRAFT" selects DRAFTKHATIAN01. The default
            // "STANDARD", "draft" and any other value all select KHATIANPRINT01.
            parms1.ProcID = _printtype1 == "DRAFT" ? "DRAFTKHATIAN01" : "KHATIANPRINT01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khatnum1;

            return parms1;
        }

        // get ReportParam to update the khatian status with same name
        public ProcessAccessParams SetParamForFinalUpdateKhatianStatus(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khtnum1, string _khtstatus1, 
           string _usrid1, string _usrses1, string _termid1,
           string _khtstatus1n)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Sends the current status in parm04 and the user, session and terminal in parm05 to
            // parm07. The new status comes last, in parm08, after those three audit slots, not
            // beside the current status.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "FINAL_UPDATE_KHAT01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtnum1;
            parms1.parm04 = _khtstatus1;
            parms1.parm05 = _usrid1;
            parms1.parm06 = _usrses1;
            parms1.parm07 = _termid1;
            parms1.parm08 = _khtstatus1n;

            return parms1;
        }
        // get ReportParam to update the khatian link
        public ProcessAccessParams SetParamForUpdateKhatianLinks(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _pkhtnum1, List<RptKhatianList1> _khatLinkList1,
           string _addRemoveLink1 = "ADDLINK")
        {
            // Flattens the link list into one string column, khtnum, in table tbl1 of dataset ds1.
            // Each value is trimmed but not passed through UnicodeNumBan2Eng, unlike the reassign
            // builder. An empty list yields a zero-row table. A null element or null khtnum throws
            // NullReferenceException.
            DataSet ds1 = new DataSet("ds1");
            DataTable tbl1 = new DataTable("tbl1");
            tbl1.Columns.Add("khtnum", typeof(string));
            foreach (RptKhatianList1 dr1 in _khatLinkList1)
            {
                DataRow dr2 = tbl1.NewRow();
                dr2["khtnum"] = dr1.khtnum.Trim(); 
                tbl1.Rows.Add(dr2);
            }
            ds1.Tables.Add(tbl1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_KHATLINK01";
            // The linked khatian numbers travel only in parmXml01; the parent khatian number is in
            // parm03. _addRemoveLink1 defaults to "ADDLINK", and any other string is passed
            // through unchanged in parm04.
            parms1.parmXml01 = ds1;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _pkhtnum1;
            parms1.parm04 = _addRemoveLink1;

            return parms1;
        }

        // get ReportParam to update the khatian number
        public ProcessAccessParams SetParamForReplaceKhatianNumber(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khtnum1, string _khtnum2)
        { 
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The first khatian number goes in parm03 and the second in parm04. Neither is trimmed
            // or converted here, so callers must pass them in the form the procedure expects.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "REPLACE_KHATNUMBER01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtnum1;
            parms1.parm04 = _khtnum2;

            return parms1;
        }

        // get ReportParam to update the khatian
        public ProcessAccessParams SetParamForUpdatePrimaryKhatianInfo(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khtnum1, string _shetnum1, string _ltcode1,
           string _kremark1, string _khtstatus1, 
           string _usrid1, string _usrses1, string _termid1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Fills ten slots. The khatian key takes parm01 to parm03, sheet, land type code,
            // remark and status take parm04 to parm07, and the user, session and terminal take
            // parm08 to parm10.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_KHTPRIMARY01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtnum1;
            parms1.parm04 = _shetnum1;
            parms1.parm05 = _ltcode1;
            parms1.parm06 = _kremark1;
            parms1.parm07 = _khtstatus1;
            parms1.parm08 = _usrid1;
            parms1.parm09 = _usrses1;
            parms1.parm10 = _termid1;

            return parms1;
        }

        // function to make khatian owner dataviewer item list from string list
        private DataSet GetKhatOwnerDataSetFromList(List<KhatOwnerListViewItem> khatOwnerList1)
        {
            // declare a temporary dataset
            DataSet ds1 = new DataSet("ds1");
            // declare a temporary datatable
            DataTable tbl1 = new DataTable("tbl1");
            // define datatable columns
            tbl1.Columns.Add("ownrgrp", typeof(string));
            // These twelve column names, all typed string, are what the entry procedure reads from
            // the owner table, so renaming one changes the contract. Areas and numbers also travel
            // as text.
            tbl1.Columns.Add("ownrnum", typeof(string));
            tbl1.Columns.Add("ownname", typeof(string));
            tbl1.Columns.Add("gender", typeof(string));
            tbl1.Columns.Add("nidnum", typeof(string));
            tbl1.Columns.Add("bregnum", typeof(string));
            tbl1.Columns.Add("fathernam", typeof(string));
            tbl1.Columns.Add("mothernam", typeof(string));
            tbl1.Columns.Add("spousenam", typeof(string));
            tbl1.Columns.Add("phone01", typeof(string));
            tbl1.Columns.Add("address01", typeof(string));
            tbl1.Columns.Add("ownrarea", typeof(string));

            // set row values
            foreach (KhatOwnerListViewItem row1 in khatOwnerList1)
            {
                // Every string property read below is trimmed, so a null value throws
                // NullReferenceException. Items made with the parameterless constructor must have
                // all twelve of these properties set. ownver, khtstatus and the colour and
                // strike-through fields are not sent.
                DataRow dr1 = tbl1.NewRow();
                // Owner group and owner number go through UnicodeNumBan2Eng, the counterpart of
                // the UnicodeNumEng2Ban applied when BackupsOfKahtInfo loads owner rows. Name and
                // address fields are only trimmed.
                dr1["ownrgrp"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.ownrgrp.Trim());
                dr1["ownrnum"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.ownrnum.Trim());
                dr1["ownname"] = row1.ownname.Trim();
                dr1["gender"] = row1.gender.Trim();
                dr1["nidnum"] = row1.nidnum.Trim();
                dr1["bregnum"] = row1.bregnum.Trim();
                dr1["fathernam"] = row1.fathernam.Trim();
                dr1["mothernam"] = row1.mothernam.Trim();
                dr1["spousenam"] = row1.spousenam.Trim();
                dr1["phone01"] = row1.phone01.Trim();
                dr1["address01"] = row1.address01.Trim();
                // The area is not trimmed; its commas are removed before UnicodeNumBan2Eng. This
                // strips the grouping that the "#,##0.000" pattern adds on load, so "1,234.500"
                // becomes "1234.500".
                dr1["ownrarea"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.ownrarea.Replace(",", ""));
                tbl1.Rows.Add(dr1);
            }
            // return the table in dataset
            ds1.Tables.Add(tbl1);
            // The caller receives dataset "ds1" holding exactly one table, "tbl1", with one row
            // per list item in list order.
            return ds1;
        }
        /// <summary>
        /// One version of a khatian's primary data. BackupsOfKahtInfo creates one per row of its
        /// second table, with khtver converted to an integer and kremark trimmed.
        /// </summary>
        [Serializable()]
        public class KhatPrimaryInfo
        {
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            public Int32 khtver { get; set; }
            public string ltcode { get; set; }
            public string ltname { get; set; }
            public string kremark { get; set; }
            public string khtstatus { get; set; }
            public string usrid { get; set; }
            public string usrses { get; set; }
            public string termid { get; set; }
            public long rowid { get; set; }
            public DateTime rowtime { get; set; }

            // default constructor
            public KhatPrimaryInfo()
            { }
        } // end of KhatPrimaryInfo class

        /// <summary>
        /// A display row for one owner in one version. Each of the ten shown fields has a _color
        /// string and a _sthru string beside it, and the version-comparison methods in
        /// BackupsOfKahtInfo rewrite those companions.
        /// </summary>
        [Serializable()]
        // class for the khatian owner list view item
        public class KhatOwnerListViewItem
        {
            /// <summary>
            /// ownver holds the integer version. RefreshOwnerStatus pairs each row with the row of
            /// the same group and number at ownver minus one.
            /// </summary>
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            public string ownrgrp { get; set; }
            public string ownrnum { get; set; }
            public Int32 ownver { get; set; }
            public string ownname { get; set; }
            public string gender { get; set; }
            public string nidnum { get; set; }
            public string bregnum { get; set; }
            public string fathernam { get; set; }
            public string mothernam { get; set; }
            public string spousenam { get; set; }
            public string phone01 { get; set; }
            public string address01 { get; set; }
            public string ownrarea { get; set; }
            public string khtstatus { get; set; }
            //convert while appending
            public string ownname_color { get; set; }
            public string gender_color { get; set; }
            public string nidnum_color { get; set; }
            public string bregnum_color { get; set; }
            public string fathernam_color { get; set; }
            public string mothernam_color { get; set; }
            public string spousenam_color { get; set; }
            public string phone01_color { get; set; }
            public string address01_color { get; set; }
            public string ownrarea_color { get; set; }
            //convert while using
            public string ownname_sthru { get; set; }
            public string gender_sthru { get; set; }
            public string nidnum_sthru { get; set; }
            public string bregnum_sthru { get; set; }
            public string fathernam_sthru { get; set; }
            public string mothernam_sthru { get; set; }
            public string spousenam_sthru { get; set; }
            public string phone01_sthru { get; set; }
            public string address01_sthru { get; set; }
            public string ownrarea_sthru { get; set; }

            //default constructor
            public KhatOwnerListViewItem()
            { }
            /// <summary>
            /// There are two constructors. By C# overload rules, new KhatOwnerListViewItem() binds
            /// to the parameterless one, which leaves every string, the colours included, null.
            /// Passing any argument binds to this one, which applies the colour and strike-through
            /// fallbacks.
            /// </summary>
            public KhatOwnerListViewItem(
                string _rsnum = "", string _unitcod = "", string _khtnum = "", string _ownrgrp = "",
                string _ownrnum = "", Int32 _ownver = 0, string _ownname = "", string _gender = "",
                string _nidnum = "", string _bregnum = "", string _fathernam = "", string _mothernam = "",
                string _spousenam = "", string _phone01 = "", string _address01 = "", string _ownrarea = "",
                string _khtstatus = "",string _ownname_color = "", string _gender_color = "", 
                string _nidnum_color = "", string _bregnum_color = "", string _fathernam_color = "",
                string _mothernam_color = "",string _spousenam_color = "", string _phone01_color = "",
                string _address01_color = "", string _ownrarea_color = "",string _ownname_sthru = "",
                string _gender_sthru = "", string _nidnum_sthru = "", string _bregnum_sthru = "",
                string _fathernam_sthru = "",string _mothernam_sthru = "", string _spousenam_sthru = "",
                string _phone01_sthru = "",string _address01_sthru = "", string _ownrarea_sthru = "",
                string _common_color = "DarkBlue",string _common_sthru = "Collapsed")
            {
                // Values are copied as given, with no trimming or digit conversion.
                // BackupsOfKahtInfo converts owner group, number and area before calling.
                rsnum = _rsnum; unitcod = _unitcod; khtnum = _khtnum; ownrgrp = _ownrgrp;
                ownrnum = _ownrnum; ownver = _ownver; ownname = _ownname; gender = _gender;
                nidnum = _nidnum; bregnum = _bregnum; fathernam = _fathernam; mothernam = _mothernam;
                spousenam = _spousenam; phone01 = _phone01; address01 = _address01;
                ownrarea = _ownrarea; khtstatus = _khtstatus; 
                // A field colour left as "" falls back to _common_color, which defaults to
                // DarkBlue. BackupsOfKahtInfo passes "" for all ten and its version colour as the
                // common value, so every field starts in that version's colour. An explicit null
                // throws on .Length.
                ownname_color = _ownname_color.Length == 0 ? _common_color : _ownname_color;
                gender_color = _gender_color.Length == 0 ? _common_color : _gender_color;
                nidnum_color = _nidnum_color.Length == 0 ? _common_color : _nidnum_color; 
                bregnum_color = _bregnum_color.Length == 0 ? _common_color : _bregnum_color;
                fathernam_color = _fathernam_color.Length == 0 ? _common_color : _fathernam_color;
                mothernam_color = _mothernam_color.Length == 0 ? _common_color : _mothernam_color;
                spousenam_color = _spousenam_color.Length == 0 ? _common_color : _spousenam_color;
                phone01_color = _phone01_color.Length == 0 ? _common_color : _phone01_color;
                address01_color = _address01_color.Length == 0 ? _common_color : _address01_color;
                ownrarea_color = _ownrarea_color.Length == 0 ? _common_color : _ownrarea_color;
                // The strike-through fields follow the same fallback with _common_sthru, which
                // defaults to "Collapsed". SetOwnerStrikeThrough later changes a field's value to
                // "Visible" only when that field differs from the newer version.
                ownname_sthru = _ownname_sthru.Length == 0 ? _common_sthru : _ownname_sthru;
                gender_sthru = _gender_sthru.Length == 0 ? _common_sthru : _gender_sthru;
                nidnum_sthru = _nidnum_sthru.Length == 0 ? _common_sthru : _nidnum_sthru;
                bregnum_sthru = _bregnum_sthru.Length == 0 ? _common_sthru : _bregnum_sthru;
                fathernam_sthru = _fathernam_sthru.Length == 0 ? _common_sthru : _fathernam_sthru;
                mothernam_sthru = _mothernam_sthru.Length == 0 ? _common_sthru : _mothernam_sthru;
                spousenam_sthru = _spousenam_sthru.Length == 0 ? _common_sthru : _spousenam_sthru;
                phone01_sthru = _phone01_sthru.Length == 0 ? _common_sthru : _phone01_sthru;
                address01_sthru = _address01_sthru.Length == 0 ? _common_sthru : _address01_sthru;
                ownrarea_sthru = _ownrarea_sthru.Length == 0 ? _common_sthru : _ownrarea_sthru;
            }
        } // end of KhatOwnerListViewItem class

        // get ReportParam to update the khatian owner info
        public ProcessAccessParams SetParamForUpdateKhatianOwnerInfo(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khatnum1, List<KhatOwnerListViewItem> _khatOwnerList1)
        {
            // get the dataset of the given khatian owner list view items
            DataSet parmXml01 = GetKhatOwnerDataSetFromList(_khatOwnerList1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The owner rows go only in parmXml01, built by GetKhatOwnerDataSetFromList just
            // above. The khatian they belong to is identified by survey number, unit code and
            // khatian number in parm01 to parm03.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_KHTOWNAR01";
            parms1.parmXml01 = parmXml01;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khatnum1;

            return parms1;
        }

        // function to make khatian plot dataviewer item list from string list
        private DataSet GetKhatPlotDataSetFromList(List<KhatPlotListViewItem> khatPlotList1)
        {
            // declare a temporary dataset
            DataSet ds1 = new DataSet("ds1");
            // declare a temporary datatable
            DataTable tbl1 = new DataTable("tbl1");
            // define datatable columns
            tbl1.Columns.Add("pltnum", typeof(string));
            // These eleven string columns make up the plot table's contract with the entry
            // procedure. pltver, kriuse, nkriuse, luname and khtstatus are not sent.
            tbl1.Columns.Add("slnum", typeof(string));
            tbl1.Columns.Add("lutype", typeof(string));
            tbl1.Columns.Add("lucode", typeof(string));
            tbl1.Columns.Add("tpltarea", typeof(string));
            tbl1.Columns.Add("khtshare", typeof(string));
            tbl1.Columns.Add("kpltarea", typeof(string));
            tbl1.Columns.Add("kpltrmrk", typeof(string));
            tbl1.Columns.Add("skhtnum", typeof(string));
            tbl1.Columns.Add("spltnum", typeof(string));
            tbl1.Columns.Add("cpltnum", typeof(string));

            // set row values
            foreach (KhatPlotListViewItem row1 in khatPlotList1)
            {
                // Every value is read with Trim or Replace, so a null property throws
                // NullReferenceException. Items built with the parameterless constructor need all
                // eleven properties set.
                DataRow dr1 = tbl1.NewRow();
                // Plot number, serial number and share go through UnicodeNumBan2Eng. Land-use
                // fields, the remark and the linked numbers are only trimmed.
                dr1["pltnum"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.pltnum.Trim());
                dr1["slnum"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.slnum.Trim());
                dr1["lutype"] = row1.lutype.Trim();
                dr1["lucode"] = row1.lucode.Trim();
                // Both areas have commas removed, not trimmed, so "1,234.5000" becomes "1234.5000"
                // before conversion. khtshare is trimmed but keeps any commas, for example from a
                // "#,##0.000" value of 1000 or more.
                dr1["tpltarea"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.tpltarea.Replace(",", ""));
                dr1["khtshare"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.khtshare.Trim());
                dr1["kpltarea"] = AppCustomFunctions.UnicodeNumBan2Eng(row1.kpltarea.Replace(",", ""));
                dr1["kpltrmrk"] = row1.kpltrmrk.Trim();
                dr1["skhtnum"] = row1.skhtnum.Trim();
                dr1["spltnum"] = row1.spltnum.Trim();
                dr1["cpltnum"] = row1.cpltnum.Trim();
                tbl1.Rows.Add(dr1);
            }
            // return the table in dataset
            ds1.Tables.Add(tbl1);
            return ds1;
        }

        // get ReportParam to update the khatian plot info
        public ProcessAccessParams SetParamForUpdateKhatianPlotInfo(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khatnum1, List<KhatPlotListViewItem> _khatPlotList1)
        {
            // get the dataset of the given khatian plot list view items
            DataSet parmXml01 = GetKhatPlotDataSetFromList(_khatPlotList1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Builds the plot DataSet first, then sends it in parmXml01, with the khatian key in
            // parm01 to parm03.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_KHTPLOT01";
            parms1.parmXml01 = parmXml01;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khatnum1;

            return parms1;
        }

        // get ReportParam to backup the khatian info
        public ProcessAccessParams SetParamForBackupKhatianInfo(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khtnum1, string _bkpref1, 
           string _usrid1, string _usrses1, string _termid1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The backup reference goes in parm04, ahead of the user, session and terminal in
            // parm05 to parm07.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "BACKUP_KHATIAN_INFO01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtnum1;
            parms1.parm04 = _bkpref1;
            parms1.parm05 = _usrid1;
            parms1.parm06 = _usrses1;
            parms1.parm07 = _termid1;
            return parms1;
        }

        // get ReportParam to delete the khatian info
        public ProcessAccessParams SetParamForDeleteKhatianInfo(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khtnum1, string _usrid1, 
           string _usrses1, string _termid1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // With no status or reference slot, the user, session and terminal move forward to
            // parm04 to parm06. Each builder sets its own slot positions.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "DELETE_KHATIAN_INFO01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtnum1;
            parms1.parm04 = _usrid1;
            parms1.parm05 = _usrses1;
            parms1.parm06 = _termid1;

            return parms1;
        }

        // get ReportParam to reasign khatian number
        public ProcessAccessParams SetParamForReassignPrimaryKhatianNum(
           string _CompCode, string _rsnum1, string _unitcod1,
           List<RptKhatianList1> _newKhtTransList1)
        {
            // Each row pairs an ekhtnum with a khtnum. Both are trimmed and passed through
            // UnicodeNumBan2Eng, so the two columns reach the procedure in the same digit form.
            DataSet ds1 = new DataSet("ds1");
            DataTable tbl1 = new DataTable("tbl1");
            tbl1.Columns.Add("ekhtnum", typeof(string));
            tbl1.Columns.Add("khtnum", typeof(string));
            foreach (RptKhatianList1 rownk1 in _newKhtTransList1)
            {
                DataRow dr1 = tbl1.NewRow();
                dr1["ekhtnum"] = AppCustomFunctions.UnicodeNumBan2Eng(rownk1.ekhtnum.Trim());
                dr1["khtnum"] = AppCustomFunctions.UnicodeNumBan2Eng(rownk1.khtnum.Trim());
                tbl1.Rows.Add(dr1);
            }
            ds1.Tables.Add(tbl1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // No khatian number is sent in the scalar slots here; all numbers travel in parmXml01.
            // An empty list sends a zero-row table.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "REASSIGN_KHATIAN_NUM01";
            parms1.parmXml01 = ds1;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;

            return parms1;
        }

        // get ReportParam for the survey mouza map list 
        public ProcessAccessParams SetParamForMapInfoList(
           string _CompCode, string _rsnum1, string _unitcod1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Needs only survey number and unit code. The sheet slot used by the two data-sheet
            // reports below is not set.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "MAPINFOLIST01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;

            return parms1;
        }

        // get ReportParam for the plot data sheet list 
        public ProcessAccessParams SetParamForPlotDataSheet(
           string _CompCode, string _rsnum1, string _unitcod1, string _shetnum1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The plot data-sheet and map data-sheet builders fill identical slots and differ only
            // in ProcID, PLOTDATASHEET01 here and MAPDATASHEET01 in the next builder.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "PLOTDATASHEET01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _shetnum1;

            return parms1;
        }

        // get ReportParam for the map data sheet list 
        public ProcessAccessParams SetParamForMapDataSheet(
           string _CompCode, string _rsnum1, string _unitcod1, string _shetnum1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Same slot layout as the plot data-sheet request. Only the ProcID selects the map
            // sheet branch.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "MAPDATASHEET01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _shetnum1;

            return parms1;
        }

        // get ReportParam for the survey thana info list 
        public ProcessAccessParams SetParamForSurveyThanaInfoList(
           string _CompCode, string _rsnum1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Sends only the survey number in parm01, so this list is not narrowed by unit.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "ALLSURVEYTHANALIST01";
            parms1.parm01 = _rsnum1;

            return parms1;
        }

        // get ReportParam for the rs mouza info list 
        public ProcessAccessParams SetParamForRsMouzaInfoList(
           string _CompCode, string _rsnum1, string _unitcod1, string _listtype1 = "GENERAL")
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            // Only the exact string "GENERAL", which is also the default, selects
            // INDTHANARSLIST01. Any other value selects SURVEYMOUZALIST01.
            parms1.ProcID = _listtype1 == "GENERAL" ? "INDTHANARSLIST01" : "SURVEYMOUZALIST01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;

            return parms1;
        }

        // get ReportParam for the khatian plot data 
        public ProcessAccessParams SetParamForUpdatePlotData(
           string _CompCode, List<PlotDataListViewItem> _PlotDataList1, string _rsnum1,
           string _unitcod1, string _shetnum1, string _usrid1, string _usrses1, string _termid1, string _AddEdit1)
        {
            // get dataset containing all params to update in khatinfo
            DataSet parmXml01 = GetPlotDataSetFromList(_PlotDataList1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The add/edit flag is placed in parm10, as in the other add/edit builders, even
            // though parm07 to parm09 are not set here.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_PLOT_DATA01"; 
            parms1.parmXml01 = parmXml01;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _shetnum1;
            parms1.parm04 = _usrid1;
            parms1.parm05 = _usrses1;
            parms1.parm06 = _termid1;
            parms1.parm10 = _AddEdit1;
            return parms1;
        }

        // function to make dataset from datagrid items to to add data entities
        private DataSet GetPlotDataSetFromList(List<PlotDataListViewItem> mapDataList1)
        {
            // declare a temporary dataset
            DataSet ds1 = new DataSet("dsPlot");
            // declare a temporary datatable
            DataTable tbl1 = new DataTable("t");
            // define datatable columns
            tbl1.Columns.Add("n", typeof(string));
            // Uses dataset "dsPlot" with table "t" and single-letter columns n, a and u, which
            // hold plot number, area and land-use code. Unlike the khatian plot table, the area is
            // only trimmed: no comma removal and no UnicodeNumBan2Eng.
            tbl1.Columns.Add("a", typeof(string));
            tbl1.Columns.Add("u", typeof(string));
            // set row values
            foreach (PlotDataListViewItem dr in mapDataList1)
            {
                // A null pltnum, pltarea or lucode throws NullReferenceException. slnum, pltnum2,
                // lutype and luname are not sent.
                DataRow dr1 = tbl1.NewRow();
                dr1["n"] = dr.pltnum.Trim();
                dr1["a"] = dr.pltarea.Trim();
                dr1["u"] = dr.lucode.Trim();
                
                // add datarow to datatable
                tbl1.Rows.Add(dr1);
            }
            // add datatable to the dataset
            ds1.Tables.Add(tbl1);

            // return the temporary dataset object
            return ds1;
        }

        // get ReportParam for the khatian map data 
        public ProcessAccessParams SetParamForUpdateMapData(
           string _CompCode, List<MapDataListViewItem> _MapDataList1, string _unitcod1, 
           string _rsnum1, string _shetnum1, string _mapref1, string _mapurl1, 
           string _usrid1, string _usrses1, string _termid1, string _AddEdit1)
        {
            // get dataset containing all params to update in khatinfo
            DataSet parmXml01 = _MapDataList1.Count == 0 ? null : GetMapDataSetFromList(_MapDataList1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // An empty map list sends parmXml01 as null, not as a zero-row DataSet; the plot and
            // map-file builders always send a DataSet. For example, 0 points give null and 3
            // points give a three-row table "t".
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_MAP_DATA01";
            parms1.parmXml01 = parmXml01;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _shetnum1;
            parms1.parm04 = _mapref1;
            parms1.parm05 = _mapurl1;
            parms1.parm06 = _usrid1;
            parms1.parm07 = _usrses1;
            parms1.parm08 = _termid1;
            parms1.parm10 = _AddEdit1;
            return parms1;
        }

        // function to make mapfile info dataset
        private DataSet GetMapFilesInfoDataSetFromList(List<MapFileListViewItem> mapDataList1)
        {
            // declare a temporary dataset
            DataSet ds1 = new DataSet("dsMfile");
            // declare a temporary datatable
            DataTable tbl1 = new DataTable("t");
            // define datatable columns
            tbl1.Columns.Add("num", typeof(string));
            // Uses dataset "dsMfile" with table "t" and six three-letter columns, taken from file
            // number, name, type, type code, description and time. slnum and maptypedesc are not
            // sent.
            tbl1.Columns.Add("nam", typeof(string));
            tbl1.Columns.Add("typ", typeof(string));
            tbl1.Columns.Add("tcd", typeof(string));
            tbl1.Columns.Add("dsc", typeof(string));
            tbl1.Columns.Add("tim", typeof(string));
            // set row values
            foreach (MapFileListViewItem dr in mapDataList1)
            {
                DataRow dr1 = tbl1.NewRow();
                // Each value is trimmed, so any null among the six properties read throws
                // NullReferenceException.
                dr1["num"] = dr.mapfilenum.Trim();
                dr1["nam"] = dr.mapfilename.Trim();
                dr1["typ"] = dr.mapfiletype.Trim();
                dr1["tcd"] = dr.maptypecode.Trim();
                dr1["dsc"] = dr.mapfiledesc.Trim();
                dr1["tim"] = dr.mapfiletime.Trim();
                // add datarow to datatable
                tbl1.Rows.Add(dr1);
            }
            // add datatable to the dataset
            ds1.Tables.Add(tbl1);
            // return the temporary dataset object
            return ds1;
        }

        // get ReportParam for the khatian map files 
        public ProcessAccessParams SetParamForUpdateMapFilesInfo(
           string _CompCode, List<MapFileListViewItem> _MapDataList1, string _unitcod1, string _rsnum1,
           string _shetnum1, string _mapref1, string _mapurl1, string _usrid1, string _usrses1, string _termid1, string _AddEdit1)
        {
            // get dataset containing all params to update in khatinfo
            DataSet parmXml01 = GetMapFilesInfoDataSetFromList(_MapDataList1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Slots follow this method's parameter order: unit code in parm01, survey number in
            // parm02, then sheet, map reference, map URL, user, session and terminal in parm03 to
            // parm08, and the add/edit flag in parm10.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_MAP_FILESINFO01";
            parms1.parmXml01 = parmXml01;
            parms1.parm01 = _unitcod1;
            parms1.parm02 = _rsnum1;
            parms1.parm03 = _shetnum1;
            parms1.parm04 = _mapref1;
            parms1.parm05 = _mapurl1;
            parms1.parm06 = _usrid1;
            parms1.parm07 = _usrses1;
            parms1.parm08 = _termid1;
            parms1.parm10 = _AddEdit1;
            return parms1;
        }

        // function to make dataset from datagrid items to to add data entities
        private DataSet GetMapDataSetFromList(List<MapDataListViewItem> mapDataList1)
        {
            // declare a temporary dataset
            DataSet ds1 = new DataSet("dsMap");
            // declare a temporary datatable
            DataTable tbl1 = new DataTable("t");
            // define datatable columns
            tbl1.Columns.Add("i", typeof(string));
            // Uses dataset "dsMap" with table "t" and columns i, x, y, z and e, taken from id, the
            // three index values and the code. slnum is not sent.
            tbl1.Columns.Add("x", typeof(string));
            tbl1.Columns.Add("y", typeof(string));
            tbl1.Columns.Add("z", typeof(string));
            tbl1.Columns.Add("e", typeof(string));
            // set row values
            foreach (MapDataListViewItem dr in mapDataList1)
            {
                DataRow dr1 = tbl1.NewRow();
                // Unlike the other flatteners, the values are stored as they are, without Trim,
                // comma removal or digit conversion.
                dr1["i"] = dr.idnum; 
                dr1["x"] = dr.xindex; dr1["y"] = dr.yindex; 
                dr1["z"] = dr.zindex; dr1["e"] = dr.ecode;
                
                // add datarow to datatable
                tbl1.Rows.Add(dr1);
            }
            // add datatable to the dataset
            ds1.Tables.Add(tbl1);

            // return the temporary dataset object
            return ds1;
        }

        // get ReportParam for the update surveyinfo 
        public ProcessAccessParams SetParamUpdateSurveyInf(
           string _CompCode, string _rsnum1, string _rsname1, string _rsdesc1, string _rsstatus1,
           string _usrid1, string _usrses1, string _termid1, string _addEdit1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Has no unit code; name, description and status follow the survey number in parm02 to
            // parm04. The add/edit flag is in parm10, and parm08 and parm09 are not set.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_SURVEYINF01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _rsname1;
            parms1.parm03 = _rsdesc1;
            parms1.parm04 = _rsstatus1;
            parms1.parm05 = _usrid1;
            parms1.parm06 = _usrses1;
            parms1.parm07 = _termid1;
            parms1.parm10 = _addEdit1;
            return parms1;
        }

        // get ReportParam for the update MouzaSurveyInf 
        public ProcessAccessParams SetParamUpdateMouzaSurveyInf(
           string _CompCode, string _rsnum1, string _unitcod1, string _startdat1,
           string _finishdat1, string _ursstatus1, string _remarks1, 
           string _usrid1, string _usrses1, string _termid1, string _addEdit1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Start and finish dates are passed as strings without parsing, so their format is
            // whatever the caller supplies.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_SURVEYMOUZA01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _startdat1;
            parms1.parm04 = _finishdat1;
            parms1.parm05 = _ursstatus1;
            parms1.parm06 = _remarks1; 
            parms1.parm07 = _usrid1;
            parms1.parm08 = _usrses1;
            parms1.parm09 = _termid1;
            parms1.parm10 = _addEdit1;

            return parms1;
        }

        // get ReportParam for the survey info 
        public ProcessAccessParams SetParamForSurveyPrimaryInfo(
           string _CompCode, string _rsnum1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Sends only the survey number to SURVEYINFOLIST01.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "SURVEYINFOLIST01";
            parms1.parm01 = _rsnum1;

            return parms1;
        }

        // function to make dataset from datagrid items to to update user khat allocations
        private DataSet GetUserKhatDataSetForUpdate(
          List<UserKhatListViewItem> _userKhatList1, List<UserKhatListViewSum> _userKhatSumList1)
        {
            // declare a temporary dataset
            DataSet ds1 = new DataSet("dsUKht");
            // declare a temporary datatable
            DataTable tbl1 = new DataTable("t");
            // define datatable columns
            tbl1.Columns.Add("k", typeof(string));
            // The first table, "t", has k, the khatian number from khtnumb passed through
            // UnicodeNumBan2Eng, and u, the trimmed useride. Each row assigns one khatian to one
            // user.
            tbl1.Columns.Add("u", typeof(string));
            // set row values
            foreach (UserKhatListViewItem dr in _userKhatList1)
            {
                DataRow dr1 = tbl1.NewRow();
                // A null khtnumb or useride throws NullReferenceException. An empty list still
                // adds a zero-row "t".
                dr1["k"] = AppCustomFunctions.UnicodeNumBan2Eng(dr.khtnumb.Trim());
                dr1["u"] = dr.useride.Trim();

                // add datarow to datatable
                tbl1.Rows.Add(dr1);
            }
            // add datatable to the dataset
            ds1.Tables.Add(tbl1);

            // declare a temporary datatable
            DataTable tbll = new DataTable("tbll");
            // define datatable columns
            tbll.Columns.Add("userid", typeof(string));
            // The second table, "tbll", holds one row per user: userid, and entrylock converted
            // from int to text, so 1 becomes "1". Both tables are always added to "dsUKht" in this
            // order, even when a list is empty.
            tbll.Columns.Add("entrylock", typeof(string));
            // set row values
            foreach (UserKhatListViewSum dr in _userKhatSumList1)
            {
                DataRow dr1 = tbll.NewRow();
                dr1["userid"] = dr.useride.Trim(); 
                dr1["entrylock"] = dr.entrylock.ToString().Trim();

                // add datarow to datatable
                tbll.Rows.Add(dr1);
            }
            // add datatable to the dataset
            ds1.Tables.Add(tbll);

            // return the temporary dataset object
            return ds1;
        }

        // get ReportParam for the user khatian assign
        public ProcessAccessParams SetParamUpdateKhatAssignInf(
           string _CompCode, string _rsnum1, string _unitcod1, string _khtstatus1,
            List<UserKhatListViewItem> _userKhatList1, List<UserKhatListViewSum> _userKhatSumList1,
           string _usrid1, string _usrses1, string _termid1)
        {
            // get dataset containing all params to update in khatinfo
            DataSet parmXml01 = GetUserKhatDataSetForUpdate(_userKhatList1, _userKhatSumList1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Sends the two-table assignment DataSet in parmXml01. The status filter is in parm03
            // and the user, session and terminal in parm04 to parm06.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "UPDATE_USRKHTASIGN01";
            parms1.parmXml01 = parmXml01;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtstatus1;
            parms1.parm04 = _usrid1;
            parms1.parm05 = _usrses1;
            parms1.parm06 = _termid1;

            return parms1;
        }

        // get ReportParam for the userkhatianlist 
        public ProcessAccessParams SetParamShowUserKhatianInfo(
           string _CompCode, string _rsnum1, string _unitcod1,
           string _khtstatus1, string _userid1 = "")
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // _userid1 defaults to "", so parm04 is always set, empty when the caller omits it.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "USERKHATIANLIST01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtstatus1;
            parms1.parm04 = _userid1;

            return parms1;
        }

        // get ReportParam for the khatian entry progress list 
        public ProcessAccessParams SetParamShowKhatianEntryProgressInfo(
          string _CompCode, string _rsnum1, string _unitcod1, string _khtstatus1)
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // Takes survey number, unit code and status in parm01 to parm03, the same first three
            // slots as the user khatian list, with no user slot.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_01";
            parms1.ProcID = "MOUZAKHATENTRYLIST01";
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;
            parms1.parm03 = _khtstatus1;

            return parms1;
        }

        // get ReportParam for the khatian search 
        public ProcessAccessParams SetParamSearchKhatianInfo(string _CompCode,
            string _01rsnum1, string _02unitcod1 = "XXXXXX", string _03khatnum1 = "%",
            string _04khtstatus1 = "%", string _05owner1 = "%", string _06father1 = "%",
            string _07mother1 = "%", string _08spouse1 = "%", string _09nid1 = "%",
            string _10breg1 = "%", string _11addr1 = "%", string _12dagno1 = "%",
            string _13skhatnum1 = "%", string _14sdagno1 = "%",
            string _15csdagno1 = "%", string _16ltcode1 = "%", string _17phone01a = "%")
        {
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The numeric prefixes of the parameter names match their slots, so _09nid1 goes to
            // parm09. Every filter except the survey number has a default: "XXXXXX" for unit code
            // and "%" for the rest. Callers can use named arguments, for example _09nid1, to set
            // one filter and leave the others at their defaults.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_REPORT_KHATIAN_02";
            parms1.ProcID = "KHATSEARCH01";
            parms1.parm01 = _01rsnum1;
            parms1.parm02 = _02unitcod1;
            parms1.parm03 = _03khatnum1;
            parms1.parm04 = _04khtstatus1;
            parms1.parm05 = _05owner1;
            parms1.parm06 = _06father1;
            parms1.parm07 = _07mother1;
            parms1.parm08 = _08spouse1;
            parms1.parm09 = _09nid1;
            parms1.parm10 = _10breg1;
            parms1.parm11 = _11addr1;
            parms1.parm12 = _12dagno1;
            parms1.parm13 = _13skhatnum1;
            parms1.parm14 = _14sdagno1;
            parms1.parm15 = _15csdagno1;
            parms1.parm16 = _16ltcode1;
            parms1.parm17 = _17phone01a;

            return parms1;
        }

        // function to make dataset from datagrid items for the khatian final publication
        private DataSet GetKhatDataSetForFinalUpdate(List<RptKhatianList1> _khatList1)
        {
            // declare a temporary dataset
            DataSet ds1 = new DataSet("ds1");
            // declare a temporary datatable
            DataTable tbl1 = new DataTable("tbl1");
            // define datatable columns
            tbl1.Columns.Add("kn", typeof(string));

            // set row values
            foreach (RptKhatianList1 dr in _khatList1)
            {
                // The final-publication table "tbl1" has a single column, kn, holding each khatian
                // number trimmed but not converted. A null khtnum throws NullReferenceException.
                DataRow dr1 = tbl1.NewRow();
                dr1["kn"] = dr.khtnum.Trim();  
                // add datarow to datatable
                tbl1.Rows.Add(dr1);
            }
            // add datatable to the dataset
            ds1.Tables.Add(tbl1);

            // return the temporary dataset object
            return ds1;
        }

        // get ReportParam for khatian final publication 
        public ProcessAccessParams SetParamForKhatianFinalPublication(
           string _CompCode, string _rsnum1, string _unitcod1,
           List<RptKhatianList1> _KhatList1)
        {
            // get dataset containing all params to update in khatinfo
            DataSet parmXml01 = GetKhatDataSetForFinalUpdate(_KhatList1);
            // create the report parameter instance
            ProcessAccessParams parms1 = new ProcessAccessParams();
            // The khatians to publish travel only in parmXml01. Survey number and unit code go in
            // parm01 and parm02.
            parms1.comCod = _CompCode;
            parms1.ProcName = "dbo_lis.SP_LIS_ENTRY_KHATIAN_01";
            parms1.ProcID = "FINALPUB_KHATIAN_INFO01";
            parms1.parmXml01 = parmXml01;
            parms1.parm01 = _rsnum1;
            parms1.parm02 = _unitcod1;

            return parms1;
        }

        /// <summary>
        /// Holds one khatian's header, from the first row of the first table, and its version
        /// history as primary, plot and owner lists. The DataSet constructor fills the lists and
        /// marks the differences between consecutive versions.
        /// </summary>
        [Serializable()]
        public class BackupsOfKahtInfo
        {
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            public string ekhtnum { get; set; }
            public string pkhtnum { get; set; }
            public string shetnum { get; set; }
            public string ltcode { get; set; }
            public string kremark { get; set; }
            public string khtstatus { get; set; }
            public string usrid { get; set; }
            public string usrses { get; set; }
            public string termid { get; set; }
            public long rowid { get; set; }
            public DateTime rowtime { get; set; }
            public Int32 curkhtver { get; set; }
            public List<KhatPrimaryInfo> BkpPrimayList { get; set; }
            public List<KhatPlotListViewItem> BkpPlotList { get; set; }
            public List<KhatOwnerListViewItem> BkpOwnerList { get; set; }
            // default constructor
            public BackupsOfKahtInfo()
            {
                // The parameterless constructor still creates all three lists, so the lists are
                // non-null and empty, unlike the fields that remain unset.
                BkpPrimayList = new List<KhatPrimaryInfo>();
                BkpPlotList = new List<KhatPlotListViewItem>();
                BkpOwnerList = new List<KhatOwnerListViewItem>();
            }
            // modified constructor
            public BackupsOfKahtInfo(DataSet kds1)
            {
                // read the primary info from the first table
                DataRow row1 = kds1.Tables[0].Rows[0];
                // The DataSet constructor needs at least four tables with the listed columns. A
                // missing table or column throws. An empty first table throws
                // IndexOutOfRangeException at Rows[0]. DBNull turns into "" through ToString, but
                // rowid, rowtime or curkhtver as DBNull make Convert throw InvalidCastException.
                comcod = row1["comcod"].ToString();
                rsnum = row1["rsnum"].ToString();
                unitcod = row1["unitcod"].ToString();
                khtnum = row1["khtnum"].ToString();
                ekhtnum = row1["ekhtnum"].ToString();
                pkhtnum = row1["pkhtnum"].ToString();
                shetnum = row1["shetnum"].ToString();
                ltcode = row1["ltcode"].ToString();
                // kremark is the only header string that is trimmed, which matches how the
                // primary-list rows below treat it.
                kremark = row1["kremark"].ToString().Trim();
                khtstatus = row1["khtstatus"].ToString();
                usrid = row1["usrid"].ToString();
                usrses = row1["usrses"].ToString();
                termid = row1["termid"].ToString();
                rowid = Convert.ToInt64(row1["rowid"]);
                rowtime = Convert.ToDateTime(row1["rowtime"]);
                curkhtver = Convert.ToInt32(row1["curkhtver"]);
                BkpPrimayList = new List<KhatPrimaryInfo>();
                // The second table becomes BkpPrimayList in row order, with khtver converted to
                // Int32. These rows get no colour or comparison treatment.
                foreach (DataRow dr in kds1.Tables[1].Rows)
                {
                    // add to the temp collection list
                    BkpPrimayList.Add(new KhatPrimaryInfo
                    {
                        comcod = dr["comcod"].ToString(),
                        rsnum = dr["rsnum"].ToString(),
                        unitcod = dr["unitcod"].ToString(),
                        khtnum = dr["khtnum"].ToString(),
                        khtver = Convert.ToInt32(dr["khtver"]),
                        ltcode = dr["ltcode"].ToString(),
                        ltname = dr["ltname"].ToString(),
                        kremark = dr["kremark"].ToString().Trim(),
                        khtstatus = dr["khtstatus"].ToString(),
                        usrid = dr["usrid"].ToString(),
                        usrses = dr["usrses"].ToString(),
                        termid = dr["termid"].ToString(),
                        rowid = Convert.ToInt64(dr["rowid"]),
                        rowtime = Convert.ToDateTime(dr["rowtime"])
                    });
                }
                // Version colours are picked by khtver as an index: 0 DarkBlue, 1 Red, 2 Maroon, 3
                // DarkViolet, 4 Black. Any khtver below 0 or above 4 throws
                // IndexOutOfRangeException. Version 0's DarkBlue is the same as the constructors'
                // default common colour.
                string[] Colors = new string[] { "DarkBlue", "Red", "Maroon", "DarkViolet","Black" };

                // populate the khatplotlist1 listview
                BkpPlotList = new List<KhatPlotListViewItem>();
                // superscribe the data
                foreach (DataRow dr in kds1.Tables[2].Rows)
                {
                    // pick the color
                    string dbColor = Colors[Convert.ToInt32(dr["khtver"])];
                    // add to the temp collection list
                    BkpPlotList.Add(new KhatPlotListViewItem(
                        dr["rsnum"].ToString(),
                        dr["unitcod"].ToString(),
                        dr["khtnum"].ToString(),
                        AppCustomFunctions.UnicodeNumEng2Ban(dr["slnum"].ToString()),
                        Convert.ToInt32(dr["khtver"]),
                        AppCustomFunctions.UnicodeNumEng2Ban(dr["pltnum"].ToString().Trim()),
                        dr["kriuse"].ToString(),
                        dr["nkriuse"].ToString(),
                        dr["lutype"].ToString(),
                        dr["lucode"].ToString(),
                        dr["luname"].ToString(),
                        AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", dr["tpltarea"])),
                        AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", dr["khtshare"])),
                        AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.0000}", dr["kpltarea"])),
                        dr["kpltrmrk"].ToString(),
                        dr["skhtnum"].ToString(),
                        dr["spltnum"].ToString(),
                        dr["cpltnum"].ToString(),
                        dr["khtstatus"].ToString(),
                        "", "", "", "", "", "", "", "", "", "", "", "",
                        "", "", "", "", "", "", "", "", "", "", "", "",
                        dbColor,
                        "Collapsed"
                    )); ;
                }
                // Levels run in ascending order so that colours chain. For a value that never
                // changes, the level-1 pass gives version 1 version 0's DarkBlue and blanks
                // version 0. The level-2 pass then gives version 2 version 1's inherited DarkBlue
                // and blanks version 1. The value shows once, in the colour of the version that
                // last changed it. Reversing the order would blank version 1 before it was
                // compared with version 0.
                RefreshPlotStatus(1);
                RefreshPlotStatus(2);
                RefreshPlotStatus(3);
                RefreshPlotStatus(4);
                // populate the khatownerlist1 listview
                BkpOwnerList = new List<KhatOwnerListViewItem>();
                // The fourth table fills BkpOwnerList with the same pattern. Owner group, number
                // and area get the same display conversions, and the version colour is the common
                // colour.
                foreach (DataRow dr in kds1.Tables[3].Rows)
                {
                    // pick the color
                    string dbColor = Colors[Convert.ToInt32(dr["khtver"])];
                    BkpOwnerList.Add(new KhatOwnerListViewItem(
                        dr["rsnum"].ToString(),
                        dr["unitcod"].ToString(),
                        dr["khtnum"].ToString(),
                        AppCustomFunctions.UnicodeNumEng2Ban(dr["ownrgrp"].ToString()),
                        AppCustomFunctions.UnicodeNumEng2Ban(dr["ownrnum"].ToString()),
                        Convert.ToInt32(dr["khtver"]),
                        dr["ownname"].ToString(),
                        dr["gender"].ToString(),
                        dr["nidnum"].ToString(),
                        dr["bregnum"].ToString(),
                        dr["fathernam"].ToString(),
                        dr["mothernam"].ToString(),
                        dr["spousenam"].ToString(),
                        dr["phone01"].ToString(),
                        dr["address01"].ToString(),
                        AppCustomFunctions.UnicodeNumEng2Ban(string.Format("{0:#,##0.000}", dr["ownrarea"])),
                        dr["khtstatus"].ToString(),
                        "", "", "", "", "", "", "", "", "", "",
                        "", "", "", "", "", "", "", "", "", "",
                        dbColor,
                        "Collapsed"
                    )); ;
                }
                // The owner comparison passes follow the same ascending level order as the plot
                // passes, for the same chaining reason.
                RefreshOwnerStatus(1);
                RefreshOwnerStatus(2);
                RefreshOwnerStatus(3);
                RefreshOwnerStatus(4);
            }
            /// <summary>
            /// Takes every plot row at version level1 and looks for rows at level1 - 1 with the
            /// same slnum. Both sides were converted the same way on load, so equal serials still
            /// match. Level 0, or a row with no older match, is left untouched.
            /// </summary>
            public void RefreshPlotStatus(Int32 level1 = 1)
            {
                List<KhatPlotListViewItem> LPL = BkpPlotList.FindAll((x) => x.pltver == level1).OrderBy((y) => y.slnum).ToList();
                foreach (KhatPlotListViewItem itmp1 in LPL)
                {
                    // Pairing is by slnum alone. If several older rows share a serial, OrderBy is
                    // stable and only the first in BkpPlotList order is used.
                    List<KhatPlotListViewItem> LPLDif = BkpPlotList.FindAll((x) => x.pltver == level1 - 1 && x.slnum == itmp1.slnum).OrderBy((y) => y.slnum).ToList();
                    if (LPLDif.Count > 0)
                    {
                        // The colour exchange must run before the strike-through. The
                        // strike-through blanks fields of the older row, and after that the
                        // equality tests would fail and no colours would be inherited.
                        ExchangePlotColor(itmp1, LPLDif[0]);
                        SetPlotStrikeThrough(itmp1, LPLDif[0]);
                    }
                }
            }
            /// <summary>
            /// For each of the twelve shown fields, an unchanged trimmed value gives the newer row
            /// the older row's colour, and a changed value keeps the newer row's own version
            /// colour. For example, an unchanged plot number at version 1 turns from Red to
            /// DarkBlue.
            /// </summary>
            public void ExchangePlotColor(KhatPlotListViewItem itmp1, KhatPlotListViewItem itmp0)
            {
                itmp1.pltnum_color = itmp1.pltnum.Trim() == itmp0.pltnum.Trim() ? itmp0.pltnum_color : itmp1.pltnum_color;
                itmp1.kriuse_color = itmp1.kriuse.Trim() == itmp0.kriuse.Trim() ? itmp0.kriuse_color : itmp1.kriuse_color;
                itmp1.nkriuse_color = itmp1.nkriuse.Trim() == itmp0.nkriuse.Trim() ? itmp0.nkriuse_color : itmp1.nkriuse_color;
                itmp1.lutype_color = itmp1.lutype.Trim() == itmp0.lutype.Trim() ? itmp0.lutype_color : itmp1.lutype_color;
                itmp1.luname_color = itmp1.luname.Trim() == itmp0.luname.Trim() ? itmp0.luname_color : itmp1.luname_color;
                itmp1.tpltarea_color = itmp1.tpltarea.Trim() == itmp0.tpltarea.Trim() ? itmp0.tpltarea_color : itmp1.tpltarea_color;
                itmp1.khtshare_color = itmp1.khtshare.Trim() == itmp0.khtshare.Trim() ? itmp0.khtshare_color : itmp1.khtshare_color;
                itmp1.kpltarea_color = itmp1.kpltarea.Trim() == itmp0.kpltarea.Trim() ? itmp0.kpltarea_color : itmp1.kpltarea_color;
                itmp1.kpltrmrk_color = itmp1.kpltrmrk.Trim() == itmp0.kpltrmrk.Trim() ? itmp0.kpltrmrk_color : itmp1.kpltrmrk_color;
                itmp1.skhtnum_color = itmp1.skhtnum.Trim() == itmp0.skhtnum.Trim() ? itmp0.skhtnum_color : itmp1.skhtnum_color;
                itmp1.spltnum_color = itmp1.spltnum.Trim() == itmp0.spltnum.Trim() ? itmp0.spltnum_color : itmp1.spltnum_color;
                itmp1.cpltnum_color = itmp1.cpltnum.Trim() == itmp0.cpltnum.Trim() ? itmp0.cpltnum_color : itmp1.cpltnum_color;
            }
            /// <summary>
            /// Changes the older row: a field equal to the newer row's trimmed value is set to "",
            /// and a differing field keeps its old text. The _sthru flags then mark the text that
            /// remains. An unchanged plot number becomes "" and Collapsed, and an area that moved
            /// from 0.5 to 0.4 keeps "0.5" and Visible.
            /// </summary>
            public void SetPlotStrikeThrough(KhatPlotListViewItem itmp1, KhatPlotListViewItem itmp0)
            {
                itmp0.pltnum = itmp1.pltnum.Trim() == itmp0.pltnum.Trim() ? "" : itmp0.pltnum;
                itmp0.kriuse = itmp1.kriuse.Trim() == itmp0.kriuse.Trim() ? "" : itmp0.kriuse;
                itmp0.nkriuse = itmp1.nkriuse.Trim() == itmp0.nkriuse.Trim() ? "" : itmp0.nkriuse;
                itmp0.lutype = itmp1.lutype.Trim() == itmp0.lutype.Trim() ? "" : itmp0.lutype;
                // lucode is compared and blanked like the other fields, but KhatPlotListViewItem
                // has no lucode colour or strike-through field, so nothing else records it.
                itmp0.lucode = itmp1.lucode.Trim() == itmp0.lucode.Trim() ? "" : itmp0.lucode;
                itmp0.luname = itmp1.luname.Trim() == itmp0.luname.Trim() ? "" : itmp0.luname;
                itmp0.tpltarea = itmp1.tpltarea.Trim() == itmp0.tpltarea.Trim() ? "" : itmp0.tpltarea;
                itmp0.khtshare = itmp1.khtshare.Trim() == itmp0.khtshare.Trim() ? "" : itmp0.khtshare;
                itmp0.kpltarea = itmp1.kpltarea.Trim() == itmp0.kpltarea.Trim() ? "" : itmp0.kpltarea;
                itmp0.kpltrmrk = itmp1.kpltrmrk.Trim() == itmp0.kpltrmrk.Trim() ? "" : itmp0.kpltrmrk;
                itmp0.skhtnum = itmp1.skhtnum.Trim() == itmp0.skhtnum.Trim() ? "" : itmp0.skhtnum;
                itmp0.spltnum = itmp1.spltnum.Trim() == itmp0.spltnum.Trim() ? "" : itmp0.spltnum;
                itmp0.cpltnum = itmp1.cpltnum.Trim() == itmp0.cpltnum.Trim() ? "" : itmp0.cpltnum;
                // The flags are computed from the values just blanked, so these lines must follow
                // the blanking. A field that is empty in both versions also ends up Collapsed.
                itmp0.pltnum_sthru = itmp0.pltnum.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.kriuse_sthru = itmp0.kriuse.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.nkriuse_sthru = itmp0.nkriuse.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.lutype_sthru = itmp0.lutype.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.luname_sthru = itmp0.luname.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.tpltarea_sthru = itmp0.tpltarea.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.khtshare_sthru = itmp0.khtshare.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.kpltarea_sthru = itmp0.kpltarea.Trim().Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.kpltrmrk_sthru = itmp0.kpltrmrk.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.skhtnum_sthru = itmp0.skhtnum.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.spltnum_sthru = itmp0.spltnum.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmp0.cpltnum_sthru = itmp0.cpltnum.Trim().Length > 0 ? "Visible" : "Collapsed";
            }
            /// <summary>
            /// Takes owners at version level1 ordered by group and then number, and pairs each with
            /// older-version owners that match on both ownrgrp and ownrnum. Level 0 has no older
            /// version, so it changes nothing.
            /// </summary>
            public void RefreshOwnerStatus(Int32 level1 = 1)
            {
                List<KhatOwnerListViewItem> LOL = BkpOwnerList.FindAll((x) => x.ownver == level1).
                    OrderBy((y) => y.ownrgrp).ThenBy((z) => z.ownrnum).ToList();
                foreach (KhatOwnerListViewItem itmo1 in LOL)
                {
                    // Where several older owners share a group and number, the stable sort keeps
                    // list order and only the first is compared.
                    List<KhatOwnerListViewItem> LOLDif = BkpOwnerList.FindAll((x) => x.ownver == level1 - 1 && 
                        x.ownrgrp == itmo1.ownrgrp && x.ownrnum == itmo1.ownrnum).
                        OrderBy((y) => y.ownrgrp).ThenBy((z) => z.ownrnum).ToList();
                    if (LOLDif.Count > 0)
                    {
                        // Colours are exchanged before blanking for the same reason as for plots:
                        // blanking first would make every compared field differ.
                        ExchangeOwnerColor(itmo1, LOLDif[0]);
                        SetOwnerStrikeThrough(itmo1, LOLDif[0]);
                    }
                }
            }
            /// <summary>
            /// Works like the plot exchange over the ten owner fields. Unchanged trimmed values
            /// inherit the older owner's colour, and changed ones keep the newer version's colour.
            /// </summary>
            public void ExchangeOwnerColor(KhatOwnerListViewItem itmo1, KhatOwnerListViewItem itmo0)
            {
                itmo1.ownname_color = itmo1.ownname.Trim() == itmo0.ownname.Trim() ? itmo0.ownname_color : itmo1.ownname_color;
                itmo1.gender_color = itmo1.gender.Trim() == itmo0.gender.Trim() ? itmo0.gender_color : itmo1.gender_color;
                itmo1.nidnum_color = itmo1.nidnum.Trim() == itmo0.nidnum.Trim() ? itmo0.nidnum_color : itmo1.nidnum_color;
                itmo1.bregnum_color = itmo1.bregnum.Trim() == itmo0.bregnum.Trim() ? itmo0.bregnum_color : itmo1.bregnum_color;
                itmo1.fathernam_color = itmo1.fathernam.Trim() == itmo0.fathernam.Trim() ? itmo0.fathernam_color : itmo1.fathernam_color;
                itmo1.mothernam_color = itmo1.mothernam.Trim() == itmo0.mothernam.Trim() ? itmo0.mothernam_color : itmo1.mothernam_color;
                itmo1.spousenam_color = itmo1.spousenam.Trim() == itmo0.spousenam.Trim() ? itmo0.spousenam_color : itmo1.spousenam_color;
                itmo1.phone01_color = itmo1.phone01.Trim() == itmo0.phone01.Trim() ? itmo0.phone01_color : itmo1.phone01_color;
                itmo1.address01_color = itmo1.address01.Trim() == itmo0.address01.Trim() ? itmo0.address01_color : itmo1.address01_color;
                itmo1.ownrarea_color = itmo1.ownrarea.Trim() == itmo0.ownrarea.Trim() ? itmo0.ownrarea_color : itmo1.ownrarea_color;
            }
            /// <summary>
            /// Blanks each older-owner field that the newer owner repeats, then sets that field's
            /// _sthru to "Visible" only where text remains, meaning the value changed in the newer
            /// version.
            /// </summary>
            public void SetOwnerStrikeThrough(KhatOwnerListViewItem itmo1, KhatOwnerListViewItem itmo0)
            {
                itmo0.ownname = itmo1.ownname.Trim() == itmo0.ownname.Trim() ? "" : itmo0.ownname;
                itmo0.gender = itmo1.gender.Trim() == itmo0.gender.Trim() ? "" : itmo0.gender;
                itmo0.nidnum = itmo1.nidnum.Trim() == itmo0.nidnum.Trim() ? "" : itmo0.nidnum;
                itmo0.bregnum = itmo1.bregnum.Trim() == itmo0.bregnum.Trim() ? "" : itmo0.bregnum;
                itmo0.fathernam = itmo1.fathernam.Trim() == itmo0.fathernam.Trim() ? "" : itmo0.fathernam;
                itmo0.mothernam = itmo1.mothernam.Trim() == itmo0.mothernam.Trim() ? "" : itmo0.mothernam;
                itmo0.spousenam = itmo1.spousenam.Trim() == itmo0.spousenam.Trim() ? "" : itmo0.spousenam;
                itmo0.phone01 = itmo1.phone01.Trim() == itmo0.phone01.Trim() ? "" : itmo0.phone01;
                itmo0.address01 = itmo1.address01.Trim() == itmo0.address01.Trim() ? "" : itmo0.address01;
                itmo0.ownrarea = itmo1.ownrarea.Trim() == itmo0.ownrarea.Trim() ? "" : itmo0.ownrarea;
                itmo0.ownname_sthru = itmo0.ownname.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.gender_sthru = itmo0.gender.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.nidnum_sthru = itmo0.nidnum.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.bregnum_sthru = itmo0.bregnum.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.fathernam_sthru = itmo0.fathernam.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.mothernam_sthru = itmo0.mothernam.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.spousenam_sthru = itmo0.spousenam.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.phone01_sthru = itmo0.phone01.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.address01_sthru = itmo0.address01.Trim().Length > 0 ? "Visible" : "Collapsed";
                itmo0.ownrarea_sthru = itmo0.ownrarea.Trim().Length > 0 ? "Visible" : "Collapsed";
            }
        } // end of BackupsOfKahtInfo class
        // thana map sheet info list 
        public class MapSheetInfoList
        {
            /// <summary>
            /// A plain row for a sheet's map reference and URL. Nothing here sets rsnumb, shetnumb
            /// or shetdesc.
            /// </summary>
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string shetnum { get; set; }
            public string mapref { get; set; }
            public string mapurl { get; set; }
            // derived properties
            public string rsnumb { get; set; }
            public string shetnumb { get; set; }
            public string shetdesc { get; set; }
            // default constructor to initialize
            public MapSheetInfoList()
            { }
        } // end of MapSheetInfoList class

        // listview itemsource record for the entity plot data 
        [Serializable()]
        public class PlotDataListViewItem
        {
            /// <summary>
            /// GetPlotDataSetFromList reads only pltnum, pltarea and lucode from this row.
            /// </summary>
            public string slnum { get; set; }
            public string pltnum { get; set; }
            public string pltnum2 { get; set; }
            public string pltarea { get; set; }
            public string lutype { get; set; }
            public string lucode { get; set; }
            public string luname { get; set; }

            // default constructor to initialize
            public PlotDataListViewItem()
            { }
        } // end of PlotDataListViewItem class

        // listview itemsource record for the entity mapfiles 
        [Serializable()]
        public class MapFileListViewItem
        {
            /// <summary>
            /// The map-file flattener reads the file number, name, type, type code, description and
            /// time. slnum and maptypedesc are not sent.
            /// </summary>
            public string slnum { get; set; }
            public string mapfilenum { get; set; }
            public string mapfilename { get; set; }
            public string mapfiletype { get; set; }
            public string maptypecode { get; set; }
            public string maptypedesc { get; set; }
            public string mapfiledesc { get; set; }
            public string mapfiletime { get; set; }

            // default constructor to initialize
            public MapFileListViewItem()
            { }
        } // end of MapFileListViewItem class

        // listview itemsource record for the entity map data 
        [Serializable()]
        public class MapDataListViewItem
        {
            /// <summary>
            /// All point values are strings and are sent untrimmed by GetMapDataSetFromList.
            /// </summary>
            public string slnum { get; set; }
            public string idnum { get; set; }
            public string xindex { get; set; }
            public string yindex { get; set; }
            public string zindex { get; set; }
            public string ecode { get; set; }

            // default constructor to initialize
            public MapDataListViewItem()
            { }
        } // end of MapDataListViewItem class

        // listview itemsource record for the entity tplotarea 
        [Serializable()]
        public class TPlotAreaListViewItem
        {
            /// <summary>
            /// tpltarea is a decimal here, whereas the plot list items carry areas as formatted
            /// strings.
            /// </summary>
            public string slnum { get; set; }
            public string unitcod { get; set; }
            public string pltnum { get; set; }
            public decimal tpltarea { get; set; }

            // default constructor to initialize
            public TPlotAreaListViewItem()
            { }
        } // end of TPlotAreaListViewItem class

        /// <summary>
        /// A display row for one plot in one version. Each shown field except lucode has _color and
        /// _sthru companions that the comparison methods in BackupsOfKahtInfo rewrite.
        /// </summary>
        [Serializable()]
        // class for the khatian plot listview item
        public class KhatPlotListViewItem
        {
            // inderlying properties
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            public string slnum { get; set; }
            /// <summary>
            /// pltver is the version number used for pairing. BackupsOfKahtInfo fills it from the
            /// row's khtver.
            /// </summary>
            public Int32 pltver { get; set; }
            public string pltnum { get; set; }
            public string kriuse { get; set; }
            public string nkriuse { get; set; }
            public string lutype { get; set; }
            public string lucode { get; set; }
            public string luname { get; set; }
            public string tpltarea { get; set; }
            public string khtshare { get; set; }
            public string kpltarea { get; set; }
            public string kpltrmrk { get; set; }
            public string skhtnum { get; set; }
            public string spltnum { get; set; }
            public string cpltnum { get; set; }
            public string khtstatus { get; set; }
            // convert in constructor
            public string pltnum_color { get; set; }
            public string kriuse_color { get; set; }
            public string nkriuse_color { get; set; }
            public string lutype_color { get; set; }
            public string luname_color { get; set; }
            public string tpltarea_color { get; set; }
            public string khtshare_color { get; set; }
            public string kpltarea_color { get; set; }
            public string kpltrmrk_color { get; set; }
            public string skhtnum_color { get; set; }
            public string spltnum_color { get; set; }
            public string cpltnum_color { get; set; }
            // convert while using
            public string pltnum_sthru { get; set; }
            public string kriuse_sthru { get; set; }
            public string nkriuse_sthru { get; set; }
            public string lutype_sthru { get; set; }
            public string luname_sthru { get; set; }
            public string tpltarea_sthru { get; set; }
            public string khtshare_sthru { get; set; }
            public string kpltarea_sthru { get; set; }
            public string kpltrmrk_sthru { get; set; }
            public string skhtnum_sthru { get; set; }
            public string spltnum_sthru { get; set; }
            public string cpltnum_sthru { get; set; }
            // default constructor
            public KhatPlotListViewItem()
            { }
            /// <summary>
            /// As with the owner row, new KhatPlotListViewItem() binds to the parameterless
            /// constructor and leaves colours null. Any argument binds to this one.
            /// BackupsOfKahtInfo passes 24 empty strings for the per-field colours and flags, then
            /// its version colour and "Collapsed".
            /// </summary>
            public KhatPlotListViewItem(string _rsnum = "", string _unitcod = "", string _khtnum = "", string _slnum ="",
                Int32 _pltver = 0, string _pltnum = "", string _kriuse = "", string _nkriuse = "", 
                string _lutype = "", string _lucode = "", string _luname = "",string _tpltarea = "",
                string _khtshare = "",string _kpltarea = "",string _kpltrmrk = "",
                string _skhtnum = "",string _spltnum = "",string _cpltnum = "",
                string _khtstatus = "",string _pltnum_color = "",string _kriuse_color = "",
                string _nkriuse_color = "",string _lutype_color = "",string _luname_color = "",
                string _tpltarea_color = "",string _khtshare_color = "", string _kpltarea_color = "",
                string _kpltrmrk_color = "",string _skhtnum_color = "",string _spltnum_color = "",
                string _cpltnum_color = "",string _pltnum_sthru = "",string _kriuse_sthru = "",
                string _nkriuse_sthru = "",string _lutype_sthru = "",string _luname_sthru = "",
                string _tpltarea_sthru = "",string _khtshare_sthru = "",string _kpltarea_sthru = "",
                string _kpltrmrk_sthru = "",string _skhtnum_sthru = "",string _spltnum_sthru = "",
                string _cpltnum_sthru = "", string _common_color = "DarkBlue",string _common_sthru = "Collapsed")
            {
                // Values are copied as given; conversion and number formatting happen in the
                // caller.
                rsnum = _rsnum; unitcod = _unitcod; khtnum = _khtnum; slnum = _slnum;
                pltver = _pltver; pltnum = _pltnum; kriuse = _kriuse; nkriuse = _nkriuse;  
                lutype = _lutype; lucode = _lucode; luname = _luname; tpltarea = _tpltarea;
                khtshare = _khtshare; kpltarea = _kpltarea; kpltrmrk = _kpltrmrk; skhtnum = _skhtnum;
                spltnum = _spltnum; cpltnum = _cpltnum; khtstatus = _khtstatus;
                // A per-field colour left as "" falls back to _common_color, which defaults to
                // DarkBlue. An explicit null throws on .Length.
                pltnum_color = _pltnum_color.Length == 0 ? _common_color : _pltnum_color;
                kriuse_color = _kriuse_color.Length == 0 ? _common_color : _kriuse_color; 
                nkriuse_color = _nkriuse_color.Length == 0 ? _common_color : _nkriuse_color; 
                lutype_color = _lutype_color.Length == 0 ? _common_color : _lutype_color; 
                luname_color = _luname_color.Length == 0 ? _common_color : _luname_color;
                tpltarea_color = _tpltarea_color.Length == 0 ? _common_color : _tpltarea_color; 
                khtshare_color = _khtshare_color.Length == 0 ? _common_color : _khtshare_color; 
                kpltarea_color = _kpltarea_color.Length == 0 ? _common_color : _kpltarea_color;
                kpltrmrk_color = _kpltrmrk_color.Length == 0 ? _common_color : _kpltrmrk_color;
                skhtnum_color = _skhtnum_color.Length == 0 ? _common_color : _skhtnum_color; 
                spltnum_color = _spltnum_color.Length == 0 ? _common_color : _spltnum_color; 
                cpltnum_color = _cpltnum_color.Length == 0 ? _common_color : _cpltnum_color;
                // Strike-through flags fall back to _common_sthru, which defaults to "Collapsed",
                // until SetPlotStrikeThrough reassigns them.
                pltnum_sthru = _pltnum_sthru.Length == 0 ? _common_sthru : _pltnum_sthru;
                kriuse_sthru = _kriuse_sthru.Length == 0 ? _common_sthru : _kriuse_sthru; 
                nkriuse_sthru = _nkriuse_sthru.Length == 0 ? _common_sthru : _nkriuse_sthru;
                lutype_sthru = _lutype_sthru.Length == 0 ? _common_sthru : _lutype_sthru;
                luname_sthru = _luname_sthru.Length == 0 ? _common_sthru : _luname_sthru;
                tpltarea_sthru = _tpltarea_sthru.Length == 0 ? _common_sthru : _tpltarea_sthru;
                khtshare_sthru = _khtshare_sthru.Length == 0 ? _common_sthru : _khtshare_sthru;
                kpltarea_sthru = _kpltarea_sthru.Length == 0 ? _common_sthru : _kpltarea_sthru;
                kpltrmrk_sthru = _kpltrmrk_sthru.Length == 0 ? _common_sthru : _kpltrmrk_sthru;
                skhtnum_sthru = _skhtnum_sthru.Length == 0 ? _common_sthru : _skhtnum_sthru;
                spltnum_sthru = _spltnum_sthru.Length == 0 ? _common_sthru : _spltnum_sthru;
                cpltnum_sthru = _cpltnum_sthru.Length == 0 ? _common_sthru : _cpltnum_sthru;
            }
        } // end of KhatPlotListViewItem class

        // listview itemsource record for the user  
        [Serializable()]
        public class UserKhatListViewItem
        {
            /// <summary>
            /// GetUserKhatDataSetForUpdate reads only khtnumb, converted with UnicodeNumBan2Eng,
            /// and useride from this row.
            /// </summary>
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtstatus { get; set; }
            public string slnum { get; set; }
            public string khtnume { get; set; }
            public decimal khtnumes { get; set; }
            public string khtnumb { get; set; }
            public string useride { get; set; }
            public string useridb { get; set; }
            public string usernam { get; set; }
            public string khtrmrks { get; set; }
            public string signinnam { get; set; }
            // default constructor to initialize
            public UserKhatListViewItem()
            { }
        } // end of UserKhatListViewItem class

        // listview itemsource record for the user  
        [Serializable()]
        public class UserKhatListViewSum
        {
            /// <summary>
            /// Only useride and entrylock are sent. entrylock is an int and is written as text in
            /// the "tbll" table.
            /// </summary>
            public string slnum { get; set; }
            public string useride { get; set; }
            public string useridb { get; set; }
            public string usernam { get; set; }
            public string khtrang { get; set; }
            public string totkhtb { get; set; }
            public string entrykhtb { get; set; }
            public string dueskhtb { get; set; }
            public int entrylock { get; set; }
            // default constructor to initialize
            public UserKhatListViewSum()
            { }
        } // end of UserKhatListViewSum class
    } // end of uimLisLandInfo class
} // end of namespace LandSurveyUil
