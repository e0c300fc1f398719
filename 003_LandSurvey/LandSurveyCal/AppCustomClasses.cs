/*
 * Builds a two-level menu tree for a named module and a fixed, numbered catalogue of forms, check
 * boxes, buttons and page tabs, and declares serializable data holders for procedure arguments,
 * database errors, company, branch, section, area and resource code books, sign-in details and
 * document locations. GetCommonMenuItemList picks a builder by module name, and the builder adds
 * group AppMenuItem nodes whose Items hold the leaf entries. UserInterfaceAuth fills its list in
 * its constructor, then walks it once to stamp serial numbers and font weights. Every call and
 * every construction builds new lists, so no state is shared between callers.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LandSurveyCal
{
    /// <summary>
    /// Outer container for nested types. [Serializable] is not inherited by nested types, so each
    /// nested class below carries its own attribute.
    /// </summary>
    [Serializable]
    public class AppCustomClasses
    {
        /// <summary>
        /// Returns a new menu list for the given module name. "LandSurvey" yields four groups.
        /// "LandInfoMgt", any unknown name, the default "NOTHING" and blank or whitespace-only
        /// input all yield an empty list.
        /// </summary>
        public static List<AppMenuItem> GetCommonMenuItemList(string ModuleOption1 = "NOTHING")
        {
            List<AppMenuItem> MenuItemList2 = new List<AppMenuItem>();
            // The equality test runs first, but a null argument still reaches Trim() and throws
            // NullReferenceException. Input such as "   " trims to length 0 and returns the empty
            // list.
            if (ModuleOption1 == "NOTHING" || ModuleOption1.Trim().Length == 0) return MenuItemList2;

            // Matching is exact and case-sensitive, and there is no default branch. " LandSurvey"
            // with a leading space, or "landsurvey", falls through and the empty list is returned.
            switch (ModuleOption1)
            {
                case "LandSurvey":
                    // The builder adds to the list it receives and returns that same instance, so
                    // reassigning the variable here does not replace it.
                    MenuItemList2 = LandSurvey(MenuItemList2);
                    break;
                case "LandInfoMgt":
                    // This builder currently adds nothing, so this case gives the same empty list
                    // as an unknown name.
                    MenuItemList2 = LandInfoMgt(MenuItemList2);
                    break;
            }

            return MenuItemList2;
        }

        /// <summary>
        /// Appends four group nodes, in this order, to the caller's list and returns that list. The
        /// groups hold 7, 2, 3 and 8 child items, giving 4 top-level entries and 20 leaves.
        /// </summary>
        private static List<AppMenuItem> LandSurvey(List<AppMenuItem> MenuItemList1a)
        {
            // Group nodes share the Uid "MenuItemGroup" and have no Tag. Leaf nodes instead carry
            // a per-screen Uid, so the two kinds can be told apart by Uid.
            AppMenuItem MainMenuItem2 = new AppMenuItem
            {
                Header = "খতিয়ান প্রতিবেদন প্রস্তুতকরণ",
                Uid = "MenuItemGroup"
            };
            // A leaf Uid packs two parts separated by a comma: a form identifier such as
            // frmEntryKhatian101_0, then a longer caption. Tag holds a short caption. Keep the
            // comma separator when adding entries. The form identifiers match the uicode values in
            // UserInterfaceAuth once the WPF_ prefix is dropped.
            MainMenuItem2.Items.Add(new AppMenuItem { Header = "ᶱ বুঝারত স্তর খতিয়ান তথ্য গ্রহণ", Uid = "frmEntryKhatian101_0,ম্যাপের আলোকে প্রাথমিক (বুঝারত স্তর) খতিয়ান তথ্য গ্রহণ", Tag = "বুঝারত স্তর খতিয়ান" });
            MainMenuItem2.Items.Add(new AppMenuItem { Header = "ᶱ তসদিক স্তর খতিয়ান সংশোধন", Uid = "frmEntryKhatian101_1,প্রথম ধাপ (তসদিক স্তর) খতিয়ান তথ্য সংশোধন", Tag = "তসদিক স্তর খতিয়ান" });
            MainMenuItem2.Items.Add(new AppMenuItem { Header = "ᶱ খসড়া প্রকাশনা স্তর সম্পাদন", Uid = "frmEntryKhatian101_2,খসড়া প্রকাশনা স্তর সম্পাদন", Tag = "খতিয়ানের খসড়া প্রকাশনা" });
            MainMenuItem2.Items.Add(new AppMenuItem { Header = "ᶱ আপত্তি স্তর খতিয়ান সংশোধন", Uid = "frmEntryKhatian101_3,দ্বিতীয় ধাপ (আপত্তি স্তর) খতিয়ান তথ্য সংশোধন", Tag = "আপত্তি স্তর খতিয়ান" });
            MainMenuItem2.Items.Add(new AppMenuItem { Header = "ᶱ আপীল স্তর খতিয়ান সংশোধন", Uid = "frmEntryKhatian101_4,শেষ ধাপ (আপীল স্তর) খতিয়ান তথ্য সংশোধন", Tag = "আপীল স্তর খতিয়ান" });
            MainMenuItem2.Items.Add(new AppMenuItem { Header = "ᶱ চূড়ান্ত প্রকাশনা স্তর সম্পাদন", Uid = "frmEntryKhatian101_5,চূড়ান্ত প্রকাশনা স্তর সম্পাদন", Tag = "খতিয়ানের চূড়ান্ত প্রকাশনা" });
            MainMenuItem2.Items.Add(new AppMenuItem { Header = "ᶱ খতিয়ান বিষয়ক প্রতিবেদন", Uid = "frmReportKhatian101,খতিয়ান বিষয়ক প্রতিবেদন", Tag = "খতিয়ান বিষয়ক প্রতিবেদন" });
            // The group is appended after its children are filled. The list holds the reference,
            // so the group and its children are still one shared object graph.
            MenuItemList1a.Add(MainMenuItem2);

            // The second group has only two leaves. The second leaf's Uid form identifier,
            // frmTestEntry01_2, also appears as WPF_frmTestEntry01_2 under the Survey module in
            // the catalogue.
            AppMenuItem MainMenuItem3 = new AppMenuItem
            {
                Header = "মৌজা জরিপ ও ম্যাপের তথ্য গ্রহণ",
                Uid = "MenuItemGroup"
            };
            MainMenuItem3.Items.Add(new AppMenuItem { Header = "ᶱ ম্যাপ ও দাগের তথ্য উপস্থাপন", Uid = "frmEntryMouMap101,মৌজা ম্যাপ ও দাগের তথ্য গ্রহণ ও উপস্থাপন", Tag = "ম্যাপ ও দাগের তথ্য" });
            MainMenuItem3.Items.Add(new AppMenuItem { Header = "ᶱ জরিপ সংক্রান্ত প্রতিবেদন", Uid = "frmTestEntry01_2,মৌজা ম্যপ সংক্রান্ত বিস্তারিত প্রতিবেদন", Tag = "জরিপ সংক্রান্ত প্রতিবেদন" });
            MenuItemList1a.Add(MainMenuItem3);

            AppMenuItem MainMenuItem4 = new AppMenuItem
            {
                Header = "খতিয়ান অনুসন্ধান ও বিবিধ",
                Uid = "MenuItemGroup"
            };
            MainMenuItem4.Items.Add(new AppMenuItem { Header = "ᶱ খতিয়ানের তথ্য অনুসন্ধান", Uid = "frmReportKhatian102,খতিয়ানের তথ্য অনুসন্ধান", Tag = "খতিয়ান তথ্য অনুসন্ধান" });
            MainMenuItem4.Items.Add(new AppMenuItem { Header = "ᶱ অ্যাপ্লিকেশন লগ পতিবেদন", Uid = "frmUserLogReport1,অ্যাপ্লিকেশন লগ পতিবেদন দেখা ও মুদ্রণ", Tag = "লগ পতিবেদন" });
            MainMenuItem4.Items.Add(new AppMenuItem { Header = "ᶱ নেটওয়ার্ক ফাইল ম্যানেজার", Uid = "frmFileManager1,অফিস কর্মকর্তাদের নেটওয়ার্ক ফাইল ম্যানেজমেন্ট ফর্ম", Tag = "ফাইল ম্যানেজার" });
            MenuItemList1a.Add(MainMenuItem4);

            // The last group gathers eight leaves. Their form identifiers appear in the catalogue
            // under the Khatian, Survey and General modules.
            AppMenuItem MainMenuItem5 = new AppMenuItem
            {
                Header = "অ্যাডমিন প্যানেল",
                Uid = "MenuItemGroup"
            };
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ ব্যবহারকারীদের অনুমতি প্রদান", Uid = "frmUserConfig1,অ্যাপ্লিকেশন ব্যবহারকারীদের অনুমতি প্রদান", Tag = "ব্যবহারকারীদের অনুমতি" });
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ জরিপের প্রাথমিক তথ্য গ্রহণ", Uid = "frmEntrySurvey101,জরিপের প্রাথমিক তথ্য গ্রহণ ও উপস্থাপন", Tag = "জরিপের প্রাথমিক তথ্য" });
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ খতিয়ান সমুহের অনুমতি বন্টন", Uid = "frmEntryKhatian201,খতিয়ান সমুহের অনুমতি ব্যবহারকারীদের নিকট বন্টন", Tag = "খতিয়ান সমুহের অনুমতি" });
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ মৌজা অন্তর্ভূক্তকরণ", Uid = "frmAreaCodeBook1,ভূমি রেকর্ড ও জরিপের মৌজাসমূহ অন্তর্ভূক্তকরণ ফরম", Tag = "মৌজা অন্তর্ভূক্তকরণ" });
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ মানব সম্পদ পুনঃবিন্যাস", Uid = "frmResCodeBook1,দাপ্তরিক কাজে ব্যবহৃত মানব সম্পদ পুনঃবিন্যাস ফরম", Tag = "মানব সম্পদ পুনঃবিন্যাস" });
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ দপ্তর বিন্যাসের কোড বহি", Uid = "frmSectCodeBook1,প্রতিষ্ঠানের দপ্তরসমুহ বিন্যাসের কোড বহি প্রস্তুতকরন ফরম", Tag = "দপ্তর বিন্যাস কোড বহি" });
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ ভূমির জরিপের শ্রেণিবিন্যাস", Uid = "frmLUseCodeBook1,ভূমির জরিপের শ্রেণিবিন্যাসের কোড বহি প্রস্তুতকরন ফরম", Tag = "ভূমির শ্রেণিবিন্যাস" });
            MainMenuItem5.Items.Add(new AppMenuItem { Header = "ᶱ কম্পিউটার টার্মিনাল নিবন্ধন", Uid = "frmTerminalConfig1,অ্যাপ্লিকেশন ব্যবহাররের জন্য টার্মিনাল নিবন্ধন", Tag = "টার্মিনাল নিবন্ধন" });
            MenuItemList1a.Add(MainMenuItem5);

            return MenuItemList1a;
        }


        /// <summary>
        /// Placeholder builder. It returns the list untouched, so the caller still receives an
        /// empty list.
        /// </summary>
        private static List<AppMenuItem> LandInfoMgt(List<AppMenuItem> MenuItemList1a)
        {
            return MenuItemList1a;
        }



        /// <summary>
        /// Generic argument bag with fixed slots: a company code, a procedure name and id, two
        /// DataSet slots, one byte-array slot and twenty string slots. Slot meaning is positional
        /// and set by whoever fills and reads it.
        /// </summary>
        [Serializable]
        public class ProcessAccessParams
        {
            public string comCod { get; set; }
            public string ProcName { get; set; }
            public string ProcID { get; set; }
            /// <summary>
            /// DataSet and byte[] are reference types, so the constructor stores the caller's
            /// objects, not copies. Later changes by the caller show through this object.
            /// </summary>
            public DataSet parmXml01 { get; set; }
            public DataSet parmXml02 { get; set; }
            public byte[] parmBin01 { get; set; }
            public string parm01 { get; set; }
            public string parm02 { get; set; }
            public string parm03 { get; set; }
            public string parm04 { get; set; }
            public string parm05 { get; set; }
            public string parm06 { get; set; }
            public string parm07 { get; set; }
            public string parm08 { get; set; }
            public string parm09 { get; set; }
            public string parm10 { get; set; }
            public string parm11 { get; set; }
            public string parm12 { get; set; }
            public string parm13 { get; set; }
            public string parm14 { get; set; }
            public string parm15 { get; set; }
            public string parm16 { get; set; }
            public string parm17 { get; set; }
            public string parm18 { get; set; }
            public string parm19 { get; set; }
            public string parm20 { get; set; }
            /// <summary>
            /// new ProcessAccessParams() with no arguments binds here, not to the optional-argument
            /// constructor, because C# prefers the overload that needs no default values. Every
            /// property then stays null rather than taking the "XXXX" or "" defaults.
            /// </summary>
            public ProcessAccessParams() { }
            /// <summary>
            /// Reached when at least one argument is given. Omitted strings become "" and omitted
            /// ids become the placeholders "XXXX"/"XXXXXX". DataSets and byte array default to
            /// null. For example, new ProcessAccessParams("1234") leaves ProcName as "XXXXXX" and
            /// parm01 through parm20 as "".
            /// </summary>
            public ProcessAccessParams(
                string _comCod = "XXXX",
                string _ProcName = "XXXXXX",
                string _ProcID = "XXXXXX",
                DataSet _parmXml01 = null,
                DataSet _parmXml02 = null,
                byte[] _parmBin01 = null,
                string _parm01 = "",
                string _parm02 = "",
                string _parm03 = "",
                string _parm04 = "",
                string _parm05 = "",
                string _parm06 = "",
                string _parm07 = "",
                string _parm08 = "",
                string _parm09 = "",
                string _parm10 = "",
                string _parm11 = "",
                string _parm12 = "",
                string _parm13 = "",
                string _parm14 = "",
                string _parm15 = "",
                string _parm16 = "",
                string _parm17 = "",
                string _parm18 = "",
                string _parm19 = "",
                string _parm20 = ""
                )
            {
                comCod = _comCod;
                ProcName = _ProcName;
                ProcID = _ProcID;
                parmXml01 = _parmXml01;
                parmXml02 = _parmXml02;
                parmBin01 = _parmBin01;

                parm01 = _parm01;
                parm02 = _parm02;
                parm03 = _parm03;
                parm04 = _parm04;
                parm05 = _parm05;
                parm06 = _parm06;
                parm07 = _parm07;
                parm08 = _parm08;
                parm09 = _parm09;
                parm10 = _parm10;
                parm11 = _parm11;
                parm12 = _parm12;
                parm13 = _parm13;
                parm14 = _parm14;
                parm15 = _parm15;
                parm16 = _parm16;
                parm17 = _parm17;
                parm18 = _parm18;
                parm19 = _parm19;
                parm20 = _parm20;

            }
        }


        [Serializable]
        public class AppCaptions
        {
            /// <summary>
            /// These properties have no access modifier and so are private. Only code inside
            /// AppCaptions can read or set them.
            /// </summary>
            string CapId { get; set; }
            string CapTitleBan { get; set; }
            string CapTitleEng { get; set; }
            string CapDecription { get; set; }
            bool CapActive { get; set; }
            
            /// <summary>
            /// An empty argument list picks this parameterless constructor, which leaves every
            /// string null and CapActive false, rather than the optional-argument defaults below.
            /// </summary>
            public AppCaptions() { }
            public AppCaptions(
                string _CapId = "XXXX",
                string _CapTitleBan = "অনির্ধারিত",
                string _CapTitleEng = "UNKNOWN",
                string _CapDecription = "প্রযোজ্য নয়",
                bool _CapActive = true
                )
            {
                CapId = _CapId;
                CapTitleBan = _CapTitleBan;
                CapTitleEng = _CapTitleEng;
                CapDecription = _CapDecription;
                CapActive = _CapActive;
            }

            /// <summary>
            /// Returns a new single-entry list. Its entry passes "" explicitly for all three texts,
            /// so those fields are empty strings, not the constructor's default wording.
            /// </summary>
            public static List<AppCaptions> CaptionList()
            {
                List<AppCaptions> CaptionList1 = new List<AppCaptions>()
                {
                        new AppCaptions("1001","","","",true),
                };

                return CaptionList1;
            }
        }


        [Serializable]
        public class AppMessages
        {
            string MsgId { get; set; }
            string MsgTitleBan { get; set; }
            string MsgTitleEng { get; set; }
            string MsgDecription { get; set; }
            bool MsgActive { get; set; }

            /// <summary>
            /// This is the only constructor, so new AppMessages() uses it with all defaults: id
            /// "XXXX", the two default titles, the default description and MsgActive true. This
            /// differs from AppCaptions, whose parameterless constructor leaves the fields null.
            /// </summary>
            public AppMessages(
                string _MsgId = "XXXX",
                string _MsgTitleBan = "অনির্ধারিত",
                string _MsgTitleEng = "UNKNOWN",
                string _MsgDecription = "প্রযোজ্য নয়",
                bool _MsgActive = true
                )
            {
                MsgId = _MsgId;
                MsgTitleBan = _MsgTitleBan;
                MsgTitleEng = _MsgTitleEng;
                MsgDecription = _MsgDecription;
                MsgActive = _MsgActive;
            }

            /// <summary>
            /// Despite the name, it returns AppMessages entries: one new list holding id "1001"
            /// with empty texts. As in AppCaptions, the fields are private and cannot be read by
            /// callers.
            /// </summary>
            public static List<AppMessages> CaptionList()
            {
                List<AppMessages> CaptionList1 = new List<AppMessages>()
                {
                        new AppMessages("1001","","","",true),
                };

                return CaptionList1;
            }
        }


        /// <summary>
        /// Plain holder for one database error report. With no constructor, the int fields start at
        /// 0 and the strings at null until each is assigned.
        /// </summary>
        [Serializable]
        public class DatabaseErrorInfo
        {
            public int errornumber { get; set; }
            public int errorseverity { get; set; }
            public int errorstate { get; set; }
            public string errorprocedure { get; set; }
            public string process_id { get; set; }
            public int errorline { get; set; }
            public string errormessage { get; set; }
        }


        /// <summary>
        /// Plain holder of per-company document location settings, with paired real and local
        /// variants for http, ftp, ip and virtual directory. There is no logic or defaulting, so
        /// unset values are null.
        /// </summary>
        [Serializable]
        public class AppDocsUrlInfo
        {
            public string comcod { get; set; }
            public string realhttp { get; set; }
            public string localhttp { get; set; }
            public string realftp { get; set; }
            public string localftp { get; set; }
            public string realip { get; set; }
            public string localip { get; set; }
            public string servernam { get; set; }
            public string usernam { get; set; }
            public string passwrd { get; set; }
            public string ftpdir { get; set; }
            public string virtualdir { get; set; }

            public string realip_ftp { get; set; }
            public string localip_ftp { get; set; }
            public string realip_virtualdir { get; set; }
            public string localip_virtualdir { get; set; }
        }


        /// <summary>
        /// Company code-book record that can carry its branches and sections as child lists keyed
        /// by the same comcod.
        /// </summary>
        [Serializable]
        public class CompInfCodeBook
        {
            public string comcod { get; set; }
            public string comsnam { get; set; }
            public string comnam { get; set; }
            public string comadd1 { get; set; }
            public string comadd2 { get; set; }
            public string comadd3 { get; set; }
            public string comadd4 { get; set; }
            public string sisterof { get; set; }
            public int activcom { get; set; }
            public int comsl { get; set; }
            public string slnum { get; set; }
            public byte[] comlogo { get; set; }
            public byte[] comlabel { get; set; }
            public string comcpcod { get; set; }

            /// <summary>
            /// Both lists are null after the parameterless constructor, and after the other
            /// constructor unless passed in. Check for null before iterating or adding.
            /// </summary>
            public List<CompBrnCodeBook> BranchList { get; set; }
            public List<CompSecCodeBook> SectionList { get; set; }

            public CompInfCodeBook() { }

            /// <summary>
            /// Every parameter is optional, but new CompInfCodeBook() still binds to the
            /// parameterless overload. The list and byte-array arguments are stored by reference.
            /// </summary>
            public CompInfCodeBook(
                string _comcod = "",
                string _comsnam = "",
                string _comnam = "",
                string _comadd1 = "",
                string _comadd2 = "",
                string _comadd3 = "",
                string _comadd4 = "",
                string _sisterof = "",
                int _activcom = 0,
                int _comsl = 0,
                string _slnum = "",
                byte[] _comlogo = null,
                byte[] _comlabel = null ,
                string _comcpcod = "",
                List<CompBrnCodeBook> _branchlist = null,
                List<CompSecCodeBook> _sectionlist = null
                )
            {
                comcod = _comcod;
                comsnam = _comsnam;
                comnam = _comnam;
                comadd1 = _comadd1;
                comadd2 = _comadd2;
                comadd3 = _comadd3;
                comadd4 = _comadd4;
                sisterof = _sisterof;
                activcom = _activcom;
                comsl = _comsl;
                slnum = _slnum;
                comlogo = _comlogo;
                comlabel = _comlabel;
                comcpcod = _comcpcod;
                BranchList = _branchlist;
                SectionList = _sectionlist;
            }
        }
        /// <summary>
        /// Branch record. comcod links it to its CompInfCodeBook. Calling with no arguments leaves
        /// the strings null, while the optional-argument constructor defaults them to "".
        /// </summary>
        [Serializable]
        public class CompBrnCodeBook
        {
            public string comcod { get; set; }
            public string brncod { get; set; }
            public string brnsnam { get; set; }
            public string brnnam { get; set; }
            public string brnadd { get; set; }
            public string brntel { get; set; }
            public int brnactive { get; set; }
            public string brntype { get; set; }
            public int brnsl { get; set; }
            public byte[] brnlogo { get; set; }
            public byte[] brnlabel { get; set; }
            public CompBrnCodeBook() { }
            public CompBrnCodeBook(
                string _comcod = "",
                string _brncod = "",
                string _brnsnam = "",
                string _brnnam = "",
                string _brnadd = "",
                string _brntel = "",
                int _brnactive = 0,
                string _brntype = "",
                int _brnsl = 0,
                byte[] _brnlogo = null,
                byte[] _brnlabel = null 
                )
            {
                comcod = _comcod;
                brncod = _brncod;
                brnsnam = _brnsnam;
                brnnam = _brnnam;
                brnadd = _brnadd;
                brntel = _brntel;
                brnactive = _brnactive;
                brntype = _brntype;
                brnsl = _brnsl;
                brnlogo = _brnlogo;
                brnlabel = _brnlabel;
            }
        }
        /// <summary>
        /// Section record linked to a company by comcod. rowid is a 64-bit value that defaults to
        /// 0.
        /// </summary>
        [Serializable]
        public class CompSecCodeBook
        {
            public string comcod { get; set; }
            public string sectcod { get; set; }
            public string sectname { get; set; }
            public string sectdesc { get; set; }
            public Int64 rowid { get; set; }
            public CompSecCodeBook() { }
            public CompSecCodeBook(
                string _comcod = "",
                string _sectcod = "",
                string _sectname = "",
                string _sectdesc = "",
                Int64 _rowid = 0
                )
            {
                comcod = _comcod;
                sectcod = _sectcod;
                sectname = _sectname;
                sectdesc = _sectdesc;
                rowid = _rowid;
            }
        }


        /// <summary>
        /// Area code-book row. With no constructor, rowtime is DateTime.MinValue until it is
        /// assigned.
        /// </summary>
        [Serializable]
        public class AreaInfCodeBook
        {
            public string comcod { get; set; }
            public string unitcod { get; set; }
            public string unitnam { get; set; }
            public string unitrefs { get; set; }
            public string rsnum { get; set; }
            public Int64 rowid { get; set; }
            public DateTime rowtime { get; set; }
        }


        /// <summary>
        /// Resource code-book row. rescode1 and resdesc1 are separate slots from rescode and
        /// resdesc, and nothing here links them.
        /// </summary>
        [Serializable]
        public class ResInfCodeBook
        {
            public string slnum { get; set; }
            public string comcod { get; set; }
            public string rescode { get; set; }
            public string resdesc { get; set; }
            public string restype { get; set; }
            public string restdes { get; set; }
            public string resunit { get; set; }
            public Int64 rowid { get; set; }
            public DateTime rowtime { get; set; }
            public string rescode1 { get; set; }
            public string resdesc1 { get; set; }
        }


        /// <summary>
        /// Plain holder for one sign-in: company, resource code, names, remark, session and
        /// terminal identifiers. No logic or defaults apply.
        /// </summary>
        [Serializable]
        public class SignInInfo
        {
            public string comcod { get; set; }
            public string rescode { get; set; }
            public string signinnam { get; set; }
            public string userpass { get; set; }
            public string userrmrk { get; set; }
            public string namesub { get; set; }
            public string username { get; set; }
            public string sessionID { get; set; }
            public string terminalID { get; set; }
        }


        /// <summary>
        /// Catalogue of UI objects that can be allowed per user. Each instance builds and numbers
        /// its own fresh list when constructed.
        /// </summary>
        [Serializable]
        public class UserInterfaceAuth
        {
            public List<uiObjInfo> uiObjInfoList { get; set; }
            /// <summary>
            /// The list is filled and numbered before the constructor returns, so uiObjInfoList is
            /// never null on a constructed instance.
            /// </summary>
            public UserInterfaceAuth()
            {
                Get_uiObjInfoList();
            }


            /// <summary>
            /// Adds the catalogue entries in display order, then numbers them in one pass. The
            /// numbering depends on that order, so insert sub-entries directly after their parent.
            /// All entries start with objallow false and an empty slnum.
            /// </summary>
            void Get_uiObjInfoList()
            {
                uiObjInfoList = new List<uiObjInfo>();
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_0", "Form", "বুঝারত স্তর খতিয়ান তথ্য গ্রহণ", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_1", "Form", "তসদিক স্তর খতিয়ান তথ্য সংশোধন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_2", "Form", "খসড়া প্রকাশনা স্তর সম্পাদন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_3", "Form", "আপত্তি স্তর খতিয়ান তথ্য সংশোধন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_4", "Form", "আপীল স্তর খতিয়ান তথ্য সংশোধন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_5", "Form", "চূড়ান্ত প্রকাশনা স্তর সম্পাদন", false, "Bold"));
                // Numbering looks only at the first character of uidesc, not at uitype. This check
                // box does not start with "-", so it becomes its own top-level entry, 07.0., after
                // the six forms.
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_chkSpecialEdit", "CheckBox", "প্রকাশনা স্তরে বিশেষ সংশোধন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian101_btnKhatListDelete", "Button", "পুর্নঙ্গ খতিয়ান ডিলিট", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmEntryKhatian201", "Form", "খতিয়ান সমুহের অনুমতি ব্যবহারকারীদের নিকট বন্টন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmReportKhatian101", "Form", "খতিয়ান বিষয়ক প্রতিবেদন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Khatian", "WPF_frmReportKhatian102", "Form", "খতিয়ানের তথ্য অনুসন্ধান", false, "Bold"));

                uiObjInfoList.Add(new uiObjInfo("", "Survey", "WPF_frmEntryMouMap101", "Form", "মৌজা ম্যাপ ও দাগের তথ্য গ্রহণ ও উপস্থাপন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Survey", "WPF_frmEntrySurvey101", "Form", "জরিপের প্রাথমিক তথ্য গ্রহণ", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "Survey", "WPF_frmTestEntry01_2", "Form", "জরিপ সংক্রান্ত প্রতিবেদন", false, "Bold"));

                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmAreaCodeBook1", "Form", "এলাকা বিন্যাসের কোড বহি", false, "Bold"));
                // A leading "-" marks a sub-entry of the entry above it. Here the check box nests
                // under the area code-book form and gets that form's number with a letter.
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmAreaCodeBook1_chkAdEd", "CheckBox", "-> সংযোজন/সংশোধন এলাকা কোড", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmResCodeBook1", "Form", "সহায়ক কাজের কোড বহি", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmResCodeBook1_chkAdEd", "CheckBox", "-> সংযোজন/সংশোধন সহায়ক কোড", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmSectCodeBook1", "Form", "দপ্তর বিন্যাসের কোড বহি", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmSectCodeBook1_chkAdEd", "CheckBox", "-> সংযোজন/সংশোধন দপ্তর কোড", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmLUseCodeBook1", "Form", "ভূমির জরিপের শ্রেণিবিন্যাসের কোড বহি", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmLUseCodeBook1_chkAdEd", "CheckBox", "-> সংযোজন/সংশোধন ভূমির শ্রেণির কোড", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmOtherCodeBook1", "Form", "Others Code Book Information Input/Edit Screen", false, "Bold"));

                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmUserConfig1", "Form", "ব্যবহারকারীদের অনুমতি প্রদান", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmUserLogReport1", "Form", "অ্যাপ্লিকেশন লগ পতিবেদন", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmFileManager1", "Form", "নেটওয়ার্ক ফাইল ম্যানেজার", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "General", "WPF_frmTerminalConfig1", "Form", "কম্পিউটার টার্মিনাল নিবন্ধন", false, "Bold"));


                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISGeneral1", "Form", "General Management Reporting", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISGeneral1_frmMISGeneral101", "Page Tab", "-> General MIS Report-101", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISGeneral1_frmMISGeneral102", "Page Tab", "-> General MIS Report-102", false, "Bold"));

                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISHospital1", "Form", "Healthcare Management Reporting", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISHospital1_frmMISHospital101", "Page Tab", "-> Referral Performance", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISHospital1_frmMISHospital101_btnUpdateMark", "Button", "->> Update Marked Referrals", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISHospital1_frmMISHospital101_btnPrintMultiLedger", "Button", "->> Print Multiple Ledgers", false, "Bold"));
                uiObjInfoList.Add(new uiObjInfo("", "MISReports", "WPF_frmMISHospital1_frmMISHospital102", "Page Tab", "-> Quick Invoice Edit", false, "Bold"));


                // slno1 counts top-level entries and slno2 counts sub-entries since the last
                // top-level one.
                int slno1 = 0;
                int slno2 = 0;
                // Index 0 gives "0" for top-level entries, and indexes 1 to 26 give letters for
                // sub-entries. A 27th consecutive sub-entry would index past the end and throw
                // IndexOutOfRangeException.
                string[] slno3 = new string[] { "0", "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };
                foreach (uiObjInfo item in uiObjInfoList)
                {
                    // Substring(0, 1) throws ArgumentOutOfRangeException on an empty uidesc and
                    // NullReferenceException on null, so every entry needs a non-empty
                    // description.
                    if (item.uidesc.Substring(0, 1) != "-")
                    {
                        slno1 += 1;
                        slno2 = 0;
                    }
                    else
                    {
                        slno2 += 1;
                    }
                    // Worked example: the first entry gives slno1 1 and slno2 0, so "01.0.". The
                    // 24th top-level entry followed by one "->" entry gives "24.0." then "24.a.".
                    // A list that began with "-" would produce "00.a.". Above 99 the "00" format
                    // prints three digits.
                    item.slnum = slno1.ToString("00") + "." + slno3[slno2] + ".";
                    // Sub-entries are forced to "Normal". Top-level entries keep the fontbold they
                    // were created with, "Bold" in every entry here.
                    item.fontbold = item.uidesc.Substring(0, 1) == "-" ? "Normal" : item.fontbold;
                }
            }

            /// <summary>
            /// Plain holder for one application user row, with serial, resource code, sign-in name,
            /// designation, remark and password fields.
            /// </summary>
            [Serializable]
            public class AppUserList
            {
                public string slnum { get; set; }
                public string rescode { get; set; }
                public string signinnam { get; set; }
                public string namedsg { get; set; }
                public string userrmrk { get; set; }
                public string userpass { get; set; }
            }


            /// <summary>
            /// One catalogue entry. uicode identifies the screen or control, uitype its kind,
            /// objallow whether it is allowed, and slnum and fontbold are filled by the numbering
            /// pass.
            /// </summary>
            [Serializable]
            public class uiObjInfo
            {
                public string slnum { get; set; }
                public string moduleid { get; set; }
                public string uicode { get; set; }
                public string uitype { get; set; }
                public string uidesc { get; set; }
                public bool objallow { get; set; }
                public string fontbold { get; set; }

                public uiObjInfo() { }
                /// <summary>
                /// All parameters are optional, but new uiObjInfo() binds to the parameterless
                /// overload and leaves fontbold null, not "Bold".
                /// </summary>
                public uiObjInfo(
                    string _slnum = "",
                    string _moduleid = "",
                    string _uicode = "",
                    string _uitype = "",
                    string _uidesc = "",
                    bool _objallow = false,
                    string _fontbold = "Bold"
                    )
                {
                    slnum = _slnum;
                    moduleid = _moduleid;
                    uicode = _uicode;
                    uitype = _uitype;
                    uidesc = _uidesc;
                    objallow = _objallow;
                    fontbold = _fontbold;
                }

            }
            /// <summary>
            /// Carries only the moduleid, uicode and objallow triple that uiObjInfo also has, with
            /// no serial, description or font.
            /// </summary>
            [Serializable]
            public class uiObjSignInAuth
            {
                public string moduleid { get; set; }
                public string uicode { get; set; }
                public bool objallow { get; set; }
            }
        }


        /// <summary>
        /// One menu node. It serves both as a group, with Uid "MenuItemGroup" and children in
        /// Items, and as a leaf, with a comma-separated Uid and a Tag.
        /// </summary>
        [Serializable]
        public class AppMenuItem
        {
            public string Header { get; set; }
            public string Uid { get; set; }
            public string Tag { get; set; }
            /// <summary>
            /// A public field rather than a property, created with each instance. Items.Add inside
            /// an object initializer therefore works without a null check. Header, Uid and Tag stay
            /// null unless set.
            /// </summary>
            public List<AppMenuItem> Items = new List<AppMenuItem>();
        }
    }
}
