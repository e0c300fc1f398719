/*
 * Declares serializable data-holder classes, nested inside AppReportClasses, that carry rows of
 * values as public auto-properties with no logic of their own. Nothing in them computes, validates
 * or links values: an instance returns exactly what was assigned, and unset strings stay null
 * while unset numbers stay 0. Each nested class carries its own [Serializable] attribute, because
 * the attribute on the outer class does not extend to nested types. The same property name often
 * has different types across classes (int, string or decimal, DateTime or string), so moving a
 * value from one class to another can need an explicit conversion.
 */
namespace LandSurveyCal
{
    using System;

    /// <summary>
    /// Every property in these classes is an auto-property, so field-based serializers such as the
    /// runtime's binary formatter store the compiler-generated backing field named after each
    /// property; renaming a property stops data written under the old name from being read back
    /// into it.
    /// </summary>
    [Serializable]
    public class AppReportClasses
    {
        /// <summary>
        /// Empty public constructor; the outer class holds no state and only scopes the nested
        /// types, which are referred to as AppReportClasses.TypeName.
        /// </summary>
        public AppReportClasses() { }
        // -------------------------------------------------------------------------
        [Serializable]
        public class ReportGeneralInfo
        {
            /// <summary>
            /// Every property here is a string that starts as null, so code that prints them must
            /// handle unset values; no property constrains or fills another.
            /// </summary>
            public String RptCompName { get; set; }
            public String RptCompAdd1 { get; set; }
            public String RptCompAdd2 { get; set; }
            public String RptCompAdd3 { get; set; }
            public String RptCompAdd4 { get; set; }
            public String RptHeader1 { get; set; }
            public String RptHeader2 { get; set; }
            public String RptFooter1 { get; set; }
            public String RptFooter2 { get; set; }
            /// <summary>
            /// RptParVal1 through RptParVal8 are eight independent string slots; the class gives
            /// them no type, format or order rule beyond their numbering.
            /// </summary>
            public String RptParVal1 { get; set; }
            public String RptParVal2 { get; set; }
            public String RptParVal3 { get; set; }
            public String RptParVal4 { get; set; }
            public String RptParVal5 { get; set; }
            public String RptParVal6 { get; set; }
            public String RptParVal7 { get; set; }
            public String RptParVal8 { get; set; }

        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptAreaCodeBook1
        {
            /// <summary>
            /// slnum is a string here and in most row classes, so ordering by it sorts as text
            /// rather than as numbers: "10" comes before "9".
            /// </summary>
            public String slnum { get; set; }
            public String comcod { get; set; }
            public String unitcod { get; set; }
            public String unitnam { get; set; }
            public String unitrefs { get; set; }
            public String resanum { get; set; }
            public String geocode { get; set; }
            public String areatype { get; set; }
            public String areatypedes { get; set; }
            /// <summary>
            /// unitcod1 and unitdesc1 are separate properties from unitcod and unitnam; nothing
            /// here keeps them equal or related.
            /// </summary>
            public String unitcod1 { get; set; }
            public String unitdesc1 { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptLandUseList1
        {
            public String slnum { get; set; }
            public String mlucode { get; set; }
            public String mluname { get; set; }
            public String lucode { get; set; }
            /// <summary>
            /// lucodeb is independent storage beside lucode; assigning one never updates the other.
            /// </summary>
            public String lucodeb { get; set; }
            public String luname { get; set; }
            public String lutype { get; set; }
            public String ludesc { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptResCodeBook1
        {
            /// <summary>
            /// Same eight string properties, with the same names and order, as RptSectCodeBook1,
            /// yet the two are distinct types: an instance of one cannot be assigned or cast to the
            /// other, so values must be copied property by property.
            /// </summary>
            public String slnum { get; set; }
            public String comcod { get; set; }
            public String brncod { get; set; }
            public String brnsnam { get; set; }
            public String sectcod { get; set; }
            public String sectcod1 { get; set; }
            public String sectname { get; set; }
            public String sectdesc { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptSectCodeBook1
        {
            public String slnum { get; set; }
            public String comcod { get; set; }
            public String brncod { get; set; }
            public String brnsnam { get; set; }
            public String sectcod { get; set; }
            public String sectcod1 { get; set; }
            public String sectname { get; set; }
            public String sectdesc { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptSurveyInfo01
        {
            public String slnum { get; set; }
            public String rsnum { get; set; }
            public String rsnumb { get; set; }
            public String rsname { get; set; }
            public String rsdesc { get; set; }
            /// <summary>
            /// rsstatus is free text; no set of allowed values is enforced here.
            /// </summary>
            public String rsstatus { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptPlotInf01
        {
            public string comcod { get; set; }
            public string unitcod { get; set; }
            public string versnum { get; set; }
            public string pltnum { get; set; }
            public string shetnum { get; set; }
            /// <summary>
            /// tpltarea is decimal, so it defaults to 0 rather than null, and an unset area cannot
            /// be told apart from an assigned zero.
            /// </summary>
            public decimal tpltarea { get; set; }
            public string usrid { get; set; }
            public string usrses { get; set; }
            public string termid { get; set; }
            public long rowid { get; set; }
            /// <summary>
            /// rowtime is a DateTime that holds DateTime.MinValue when never set; the property of
            /// the same name in RptKhatianList1 is a string, so copying between them needs
            /// formatting or parsing.
            /// </summary>
            public DateTime rowtime { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhatian1b
        {
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string divides { get; set; }
            public string distdes { get; set; }
            public string thanades { get; set; }
            public string mouzades { get; set; }
            public string jlnum { get; set; }
            public string resanum { get; set; }
            public string khtnum { get; set; }
            public string ekhtnum { get; set; }
            public string pkhtnum { get; set; }
            public string rsname { get; set; }
            public string shetnum { get; set; }
            public string khtstatus { get; set; }
            /// <summary>
            /// Every area property in this class is a string, unlike the decimal properties of the
            /// same stem elsewhere, so arithmetic on them needs parsing first.
            /// </summary>
            public string townrarea { get; set; }
            public string tkpltarea { get; set; }
            public string tkpltarea1 { get; set; }
            public string tkpltarea2 { get; set; }

            /// <summary>
            /// These two _color strings share their stems with tkpltarea and townrarea but are not
            /// linked to those values by this class.
            /// </summary>
            public string tkpltarea_color { get; set; }
            public string townrarea_color { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhatian1a
        {
            public string comcod { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            public string slnum { get; set; }
            /// <summary>
            /// ownrgrp is a string here but an int in RptKhatDraftOwner1 and RptKhtSearch01b;
            /// ownrnum is a string here and in RptKhatDraftOwner1 but an int in RptKhtSearch01b.
            /// </summary>
            public string ownrgrp { get; set; }
            public string ownrnum { get; set; }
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
            public string luname { get; set; }
            public string pltnum { get; set; }
            public string kriuse { get; set; }
            public string nkriuse { get; set; }
            /// <summary>
            /// tpltarea and kpltarea are decimal while tpltarea1, tpltarea2, kpltarea1 and
            /// kpltarea2 are strings; the class keeps no link between them, so whoever fills the
            /// decimal must also fill each string that will be read.
            /// </summary>
            public decimal tpltarea { get; set; }
            public string tpltarea1 { get; set; }
            public string tpltarea2 { get; set; }
            /// <summary>
            /// khtshare is a string here but a decimal in RptEntPlotList1, RptKhatDraftPlot1,
            /// RptKhtVarify01b and RptKhtSearch01c.
            /// </summary>
            public string khtshare { get; set; }
            public decimal kpltarea { get; set; }
            public string kpltarea1 { get; set; }
            public string kpltarea2 { get; set; }
            public string kremark { get; set; }
            /// <summary>
            /// skhtnum, spltnum and cpltnum also appear as strings in RptEntPlotList1,
            /// RptKhatDraftPlot1 and RptKhtSearch01c.
            /// </summary>
            public string skhtnum { get; set; }
            public string spltnum { get; set; }
            public string cpltnum { get; set; }

            /// <summary>
            /// Sixteen _color properties, each named after one data property above (ownname_color
            /// after ownname, and so on); they are independent strings that stay null unless set.
            /// </summary>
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
            public string luname_color { get; set; }
            public string pltnum_color { get; set; }
            public string tpltarea_color { get; set; }
            public string khtshare_color { get; set; }
            public string kpltarea_color { get; set; }
            public string kremark_color { get; set; }

            /// <summary>
            /// The _sthru group covers the same sixteen stems, in the same order, as the _color
            /// group; keeping the two groups parallel means editing both by hand.
            /// </summary>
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
            public string luname_sthru { get; set; }
            public string pltnum_sthru { get; set; }
            public string tpltarea_sthru { get; set; }
            public string khtshare_sthru { get; set; }
            public string kpltarea_sthru { get; set; }
            public string kremark_sthru { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhatianList1
        {
            /// <summary>
            /// mark1 is the only int in this class and defaults to 0.
            /// </summary>
            public int mark1 { get; set; }
            public string slnum { get; set; }
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string shetnum { get; set; }
            public string shetnumb { get; set; }
            public string khtnum { get; set; }
            public string khtnumb { get; set; }
            public string ekhtnum { get; set; }
            public string ekhtnumb { get; set; }
            public string pkhtnum { get; set; }
            public string khtstatus { get; set; }
            public string khtstatusp { get; set; }
            public string ltcode { get; set; }
            public string ltname { get; set; }
            public string ownname { get; set; }
            public string address01 { get; set; }
            /// <summary>
            /// tkpltarea is decimal here, unlike RptKhatian1b and RptKhatDraftMain1b where the same
            /// name is a string; tkpltareab, tkpltareab1 and tkpltareab2 are separate strings that
            /// are not derived from it.
            /// </summary>
            public decimal tkpltarea { get; set; }
            public string tkpltareab { get; set; }
            public string tkpltareab1 { get; set; }
            public string tkpltareab2 { get; set; }
            public string usrid { get; set; }
            public string signinnam { get; set; }
            public string usrses { get; set; }
            public string termid { get; set; }
            /// <summary>
            /// rowtime is a string here, not the DateTime used in RptPlotInf01.
            /// </summary>
            public string rowtime { get; set; }

            /// <summary>
            /// Only two _color properties, matching khtstatus and khtstatusp by name.
            /// </summary>
            public string khtstatus_color { get; set; }
            public string khtstatusp_color { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptEntPlotList1
        {
            public string comcod { get; set; }
            public string unitcod { get; set; }
            public string slnum { get; set; }
            public string pltnum { get; set; }
            public string lucode { get; set; }
            public string luname { get; set; }
            public string khtnum { get; set; }
            public string pkhtnum { get; set; }
            /// <summary>
            /// tpltarea, khtshare and kpltarea are all decimal here, with none of the string
            /// companions that RptKhatian1a carries.
            /// </summary>
            public decimal tpltarea { get; set; }
            public decimal khtshare { get; set; }
            public decimal kpltarea { get; set; }
            public string ownname { get; set; }
            public string address01 { get; set; }
            public string kpltrmrk { get; set; }
            public string skhtnum { get; set; }
            public string spltnum { get; set; }
            public string cpltnum { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhatDraftMain1b
        {
            /// <summary>
            /// Holds every data property of RptKhatian1b, all as strings, plus ltcode, ltdesc and
            /// kremark, but none of its _color properties.
            /// </summary>
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string divides { get; set; }
            public string distdes { get; set; }
            public string thanades { get; set; }
            public string mouzades { get; set; }
            public string jlnum { get; set; }
            public string resanum { get; set; }
            public string khtnum { get; set; }
            public string rsname { get; set; }
            public string shetnum { get; set; }
            public string ekhtnum { get; set; }
            public string pkhtnum { get; set; }
            public string townrarea { get; set; }
            public string tkpltarea { get; set; }
            public string tkpltarea1 { get; set; }
            public string tkpltarea2 { get; set; }
            public string ltcode { get; set; }
            public string ltdesc { get; set; }
            public string kremark { get; set; }
            public string khtstatus { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhatDraftOwner1
        {
            /// <summary>
            /// Unlike RptKhatian1a, this class has no comcod property.
            /// </summary>
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            /// <summary>
            /// ownrgrp is an int here, so an unset value reads as 0.
            /// </summary>
            public int ownrgrp { get; set; }
            public string ownrnum { get; set; }
            public string ownname { get; set; }
            public string gender { get; set; }
            public string nidnum { get; set; }
            public string bregnum { get; set; }
            public string fathernam { get; set; }
            public string mothernam { get; set; }
            public string spousenam { get; set; }
            public string phone01 { get; set; }
            public string address01 { get; set; }
            /// <summary>
            /// ownrarea is decimal here, with ownrarea1 as a separate string; in RptKhatian1a
            /// ownrarea is itself a string.
            /// </summary>
            public decimal ownrarea { get; set; }
            public string ownrarea1 { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhatDraftPlot1
        {
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            public string slnum { get; set; }
            public string pltnum { get; set; }
            public string lutype { get; set; }
            public string lucode { get; set; }
            public string kriuse { get; set; }
            public string nkriuse { get; set; }
            public string luname { get; set; }
            /// <summary>
            /// Each decimal (khtshare, tpltarea, kpltarea) sits beside one or two strings whose
            /// names add a digit; nothing here computes those strings from the decimals.
            /// </summary>
            public decimal khtshare { get; set; }
            public string khtshare1 { get; set; }
            public decimal tpltarea { get; set; }
            public string tpltarea1 { get; set; }
            public string tpltarea2 { get; set; }
            public decimal kpltarea { get; set; }
            public string kpltarea1 { get; set; }
            public string kpltarea2 { get; set; }
            public string skhtnum { get; set; }
            public string spltnum { get; set; }
            public string cpltnum { get; set; }
            public string kpltrmrk { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhtVarify01a
        {
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string shetnum { get; set; }
            /// <summary>
            /// khtcount through maxpltno are int, so each defaults to 0 and cannot hold a value
            /// above 2147483647.
            /// </summary>
            public int khtcount { get; set; }
            public int minkhtno { get; set; }
            public int maxkhtno { get; set; }
            public int pltcount { get; set; }
            public int minpltno { get; set; }
            public int maxpltno { get; set; }
            public decimal tkpltarea { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhtVarify01b
        {
            /// <summary>
            /// Shares rsnum, unitcod and shetnum with RptKhtVarify01a; it holds pltnum and khtnum
            /// as strings, while RptKhtVarify01a holds only int counts and bounds.
            /// </summary>
            public string group1 { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string shetnum { get; set; }
            public string pltnum { get; set; }
            public decimal tpltarea { get; set; }
            public decimal khtshare { get; set; }
            public decimal kpltarea { get; set; }
            public string khtnum { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhtSearch01a
        {
            /// <summary>
            /// slnum1 (long) and khtnum1 (decimal) are numeric while khtnum is a string: ordering
            /// by khtnum1 puts 9 before 10, whereas ordering by khtnum puts "10" before "9".
            /// </summary>
            public long slnum1 { get; set; }
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string distdes { get; set; }
            public string thanades { get; set; }
            public string mouzades { get; set; }
            public string khtnum { get; set; }
            public string khtnumb { get; set; }
            public string ekhtnum { get; set; }
            public string pkhtnum { get; set; }
            public string shetnum { get; set; }
            public string ltcode { get; set; }
            public string ptitle { get; set; }
            public string kremark { get; set; }
            public string khtstatus { get; set; }
            public decimal khtnum1 { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhtSearch01b
        {
            /// <summary>
            /// The three search classes share slnum1, comcod, rsnum, unitcod, khtnum and khtnum1
            /// with the same types.
            /// </summary>
            public long slnum1 { get; set; }
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            /// <summary>
            /// ownrgrp and ownrnum are both int here, so unset values read as 0 rather than null.
            /// </summary>
            public int ownrgrp { get; set; }
            public int ownrnum { get; set; }
            public string ownname { get; set; }
            public string nidnum { get; set; }
            public string bregnum { get; set; }
            public string fathernam { get; set; }
            public string mothernam { get; set; }
            public string spousenam { get; set; }
            public string phone01 { get; set; }
            public string address01 { get; set; }
            public decimal ownrarea { get; set; }
            public decimal khtnum1 { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class RptKhtSearch01c
        {
            /// <summary>
            /// Only this search class adds pltnum1, a decimal beside the string pltnum, and it also
            /// carries a string slnum next to the long slnum1.
            /// </summary>
            public long slnum1 { get; set; }
            public string comcod { get; set; }
            public string rsnum { get; set; }
            public string unitcod { get; set; }
            public string khtnum { get; set; }
            public string slnum { get; set; }
            public string pltnum { get; set; }
            public string lucode { get; set; }
            public string lutype { get; set; }
            public string luname { get; set; }
            public decimal tpltarea { get; set; }
            public decimal khtshare { get; set; }
            public decimal kpltarea { get; set; }
            public string kpltrmrk { get; set; }
            public string skhtnum { get; set; }
            public string spltnum { get; set; }
            public string cpltnum { get; set; }
            public decimal khtnum1 { get; set; }
            public decimal pltnum1 { get; set; }
        }
        // -------------------------------------------------------------------------
        [Serializable]
        public class UserLogInfo
        {
            public String slnum { get; set; }
            public String comcod { get; set; }
            /// <summary>
            /// logsl is a ulong, the only unsigned property in these classes: it cannot hold a
            /// negative number, and an explicit cast of a negative long wraps under unchecked
            /// arithmetic, so -1 becomes 18446744073709551615.
            /// </summary>
            public ulong logsl { get; set; }
            /// <summary>
            /// logtime is a string, so nothing here parses or checks it as a time.
            /// </summary>
            public String logtime { get; set; }
            public String logbyid { get; set; }
            public String logbyname { get; set; }
            public String signinnam { get; set; }
            public String logses { get; set; }
            public String logtrm { get; set; }
            public String trnnum { get; set; }
            public String logref { get; set; }
        }

    }
}
