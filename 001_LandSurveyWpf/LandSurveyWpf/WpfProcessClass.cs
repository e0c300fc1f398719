/*
 * Holds application-wide state in static fields and sends the data requests made here through
 * GetLmsDataSet. That method picks a transport, turns the reply into a DataSet, and records
 * server-side errors in DatabaseErrorInfoList instead of throwing. GetAppConfigInfo must run first
 * to set AppComCode and VersionType, and CompInfList must be loaded before the other loaders,
 * which read CompInfList[0]. GetSignedInUserList turns the sign-in reply into permission lists
 * matched against FormsList, CreateUserControl maps a form name to its control, and the report
 * helpers show rendered reports in viewer windows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using LandSurveyUil;
using Newtonsoft.Json;
using LandSurveyRpt;

namespace LandSurveyWpf
{
    public static class WpfProcessClass
    {
        public static string AppTitle = "অনলাইন ভুমি জরিপ পদ্ধতি";
        public static string AppVersion = "200920.1";
        /// <summary>
        /// Defaults only; GetAppConfigInfo replaces AppComCode and VersionType from the config
        /// file.
        /// </summary>
        public static string VersionType = "1";
        public static string AppComCode = "4100";
        public static string AppLocalDocsPath = "";
        /// <summary>
        /// Each cached list stays null until its loader succeeds; GetCompanyInfoList,
        /// GetCompanyStaffList and GetSignedInUserList skip the request when their list is already
        /// filled.
        /// </summary>
        public static List<CompInfCodeBook> CompInfList;
        public static List<AppDocsUrlInfo> AppDocsUrlList;
        /// <summary>
        /// Non-null only while the most recent GetLmsDataSet call ended in an error;
        /// ShowDatabaseErrorMessage clears it.
        /// </summary>
        public static List<DatabaseErrorInfo> DatabaseErrorInfoList;
        public static List<SignInInfo> SignedInUserList;
        public static List<LandSurveyCal.AppCustomClasses.UserInterfaceAuth.uiObjSignInAuth> SignedInUserAuthList;
        public static List<string> AppFormsList;

        public readonly static int AppUserLogLevel = 9;

        public static List<AppMenuItem> AppMenuItemList;
        public static List<ResInfCodeBook> StaffList;
        private static LandSurveyUil.uimLisGeneral uimGen1 = new LandSurveyUil.uimLisGeneral();

        public static List<uimLisGeneral.AreaListViewItem> DivisionAreaList;
        public static List<uimLisGeneral.AreaListViewItem> DistrictAreaList;
        public static List<uimLisGeneral.AreaListViewItem> ThanaAreaList;

        public static List<uimLisGeneral.LandTypeListViewItem> LandTypeCategoryList;
        public static List<LandSurveyCal.AppReportClasses.RptLandUseList1> LandUseCategoryList;

        public static LandSurveyService1.LandSurveyServiceClient LmsDataService = new LandSurveyService1.LandSurveyServiceClient();
        /// <summary>
        /// While this is null, requests go through the service client with a company code argument;
        /// once assigned, the same request types go straight to this object without one.
        /// </summary>
        public static LandSurveyDal.ProcessAccess LmsDataServicepa1 = null;

        public static string GetTestServiceData()
        {
            return LmsDataService.GetData(0);
        }

        /// <summary>
        /// ParamPassType chooses how pap1 reaches the server: CLASS passes the object, PARAMETERS
        /// spreads its fields into separate arguments, XML and JSON send a serialized string and
        /// parse the reply back into a DataSet, and NONQUERY uses the non-query call. The case
        /// comparison ignores letter case. The method returns null on any failure, leaving the
        /// reason in DatabaseErrorInfoList, or after shutting the app down.
        /// </summary>
        public static DataSet GetLmsDataSet(ProcessAccessParams pap1, string ParamPassType = "CLASS")
        {
            try
            {
                // Before the company list is loaded, the configured AppComCode identifies the
                // company; afterwards, the code from the first company row is used.
                string comcod1 = (CompInfList == null ? AppComCode : CompInfList[0].comcod);
                DatabaseErrorInfoList = null;
                DataSet ds1 = new DataSet();
                switch (ParamPassType.ToUpper())
                {
                    case "CLASS":
                        if (LmsDataServicepa1 == null)
                        {
                            ds1 = LmsDataService.GetDataSetResult(pap1, comcod1);
                        }
                        else
                        {
                            ds1 = LmsDataServicepa1.GetDataSetResult(pap1);
                        }
                        break;
                    case "PARAMETERS":
                        ds1 = LmsDataService.GetDataSetResultWeb(
                                pap1.comCod, pap1.ProcName, pap1.ProcID,
                                pap1.parmXml01, pap1.parmXml02, pap1.parmBin01,
                                pap1.parm01, pap1.parm02, pap1.parm03, pap1.parm04,
                                pap1.parm05, pap1.parm06, pap1.parm07, pap1.parm08,
                                pap1.parm09, pap1.parm10, pap1.parm11, pap1.parm12,
                                pap1.parm13, pap1.parm14, pap1.parm15, pap1.parm16,
                                pap1.parm17, pap1.parm18, pap1.parm19, pap1.parm20, comcod1
                                    );
                        break;
                    case "XML":
                        string parm1 = LandSurveyCal.AppCustomFunctions.XmlSerialize(pap1);
                        string ds0;
                        if (LmsDataServicepa1 == null)
                        {
                            ds0 = LmsDataService.GetXmlStrResult(parm1, comcod1);
                        }
                        else
                            ds0 = LmsDataServicepa1.GetXmlStrResult(parm1);
                        ds1 = LandSurveyCal.AppCustomFunctions.XmlDeserialize<DataSet>(ds0);
                        break;
                    case "JSON":
                        string parm2 = JsonConvert.SerializeObject(pap1, Formatting.Indented);
                        // The names of the two XML parameter DataSets travel separately from the
                        // JSON text; a missing DataSet is sent as an empty name.
                        string DataSetName01 = (pap1.parmXml01 == null ? "" : pap1.parmXml01.DataSetName);
                        string DataSetName02 = (pap1.parmXml02 == null ? "" : pap1.parmXml02.DataSetName);
                        string ds2 = "";
                        if (LmsDataServicepa1 == null)
                        {
                            ds2 = LmsDataService.GetJsonStrResult(parm2, DataSetName01, DataSetName02, comcod1);
                        }
                        else
                            ds2 = LmsDataServicepa1.GetJsonStrResult(parm2, DataSetName01, DataSetName02);
                        
                        ds1 = JsonConvert.DeserializeObject<DataSet>(ds2);
                        break;
                    case "NONQUERY":
                        if (LmsDataServicepa1 == null)
                        {
                            ds1 = LmsDataService.GetDataSetNonQuerySQL(pap1, comcod1);
                        }
                        else
                        {
                            ds1 = LmsDataServicepa1.GetDataSetNonQuerySQL(pap1);
                        }
                        break;
                    // An unrecognised type leaves ds1 as the empty DataSet created above. For
                    // example, "CSV" reaches the Tables.Count check with zero tables and is
                    // reported as "Unknown Error Occurred".
                    default:
                        break;
                }
                // An empty reply gets a single synthetic error entry so callers that check
                // DatabaseErrorInfoList see a failure; DatabaseErrorInfoList is non-null exactly
                // when this method returns null without an exception.
                if (ds1.Tables.Count == 0)
                {
                    string Tmsg1 = "Unknown Error Occurred";
                    DatabaseErrorInfoList = new List<DatabaseErrorInfo>();
                    DatabaseErrorInfoList.Add(new DatabaseErrorInfo
                    {
                        errornumber = 0,
                        errorseverity = 0,
                        errorstate = 0,
                        process_id = "",
                        errorline = 0,
                        errormessage = Tmsg1,
                        errorprocedure = ""
                    }
                        );
                    return null;
                }
                else if (ds1.Tables[0].TableName.ToUpper().Contains("ERRORTABLE"))
                {
                    // The server signals errors by returning a first table whose name contains
                    // ERRORTABLE in any case; its rows become the error list.
                    DatabaseErrorInfoList = LandSurveyCal.AppCustomFunctions.DataTableToList<DatabaseErrorInfo>(ds1.Tables[0]);
                    return null;
                }
                else
                    return ds1;
            }
            catch (Exception ex)
            {
                // Any exception, including transport or deserialization failures, is fatal: the
                // message is shown, shutdown is requested and null is returned to the caller.
                Xceed.Wpf.Toolkit.MessageBox.Show("WpfProAcc-01: " + ex.Message.ToString(), AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                Application.Current.Shutdown();
                return null;
            }

        }

        public static void ShowDatabaseErrorMessage(string customMsg = "")
        {
            DatabaseErrorInfoList = null;
            // An empty customMsg falls back to the built-in connection-lost message.
            string Tmsg1 = (customMsg.Length > 0 ? customMsg : "ডাটাবেইজ-এর সাথে যোগাযোগ বিচ্ছিন্ন হয়েছে।\nএপ্লিকেশন লগ ফাইলে বিস্তারি দেখুন, ধন্যবাদ।");
            Xceed.Wpf.Toolkit.MessageBox.Show(Tmsg1, AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);

        }
        /// <summary>
        /// PDF, WORD and EXCEL are rendered to a file by Rdlc2FilePrint and the method returns
        /// without opening a window. PDF2 renders to a PDF file and then shows that file in the
        /// viewer. Any other mode passes the report itself and the mode to the viewer.
        /// </summary>
        public static void ViewReportInWindow(Microsoft.Reporting.WinForms.LocalReport rpt1, string WindowTitle1 = "Report Preview", string ShowAs = "Unknown_Normal_Dialog", string RptDisplayMode = "PrintLayout", string RenderFileName1 = "", bool OpenFile1 = true, bool IsTopMost = false)
        {
            string PdfFileName1 = "XXXXXXXXXXXXXX   ";
            if (RptDisplayMode == "PDF")
            {
                Rdlc2FilePrint.PrintPDFView(rpt1, RenderFileName1, OpenFile1);
                return;
            }
            else if (RptDisplayMode == "PDF2")
            {
                PdfFileName1 = Rdlc2FilePrint.PrintPdfFile(rpt1, RenderFileName1, OpenFile1);
            }
            else if (RptDisplayMode == "WORD")
            {
                Rdlc2FilePrint.PrintWordView(rpt1, RenderFileName1, OpenFile1);
                return;
            }
            else if (RptDisplayMode == "EXCEL")
            {
                Rdlc2FilePrint.PrintExcelView(rpt1, RenderFileName1, OpenFile1);
                return;
            }

            Window NewWindow1 = new Window();
            // The plain Window created above is always replaced by a frmReportViewer1 in one of
            // these two branches.
            if (RptDisplayMode == "PDF2")
                NewWindow1 = new LandSurveyWpf.General.frmReportViewer1("PDF", PdfFileName1) { Title = WindowTitle1 };
            else
                NewWindow1 = new LandSurveyWpf.General.frmReportViewer1(rpt1, RptDisplayMode) { Title = WindowTitle1 };

            NewWindow1.Show();
            // Topmost is applied after Show, so the window first appears with default z-order and
            // is then raised if requested.
            NewWindow1.Topmost = IsTopMost;
        }

        public static void ViewPdfFileInWindow(string PdfFileName1, string WindowTitle1 = "Report Preview", bool IsTopMost = false)
        {
            Window NewWindow1 = new Window();
            NewWindow1 = new LandSurveyWpf.General.frmReportViewer1("PDF", PdfFileName1) { Title = WindowTitle1 };
            NewWindow1.Show();
            NewWindow1.Topmost = IsTopMost;
        }

        public static void GetAppConfigInfo()
        {
            string sasbinpath1 = System.IO.Path.Combine(System.Environment.CurrentDirectory,
                System.Windows.Forms.Application.ProductName + ".EXE");
            // The config is opened for the executable named after the product in the current
            // working directory, so starting from another directory looks for the file there.
            System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(sasbinpath1);
            // VersionType in appSettings holds "<company>.<version>"; for example, "4100.0" gives
            // AppComCode "4100" and VersionType "0", which turns on the splash screen. A value
            // without a dot makes verinf[1] throw, and a missing key makes the Value access throw.
            var verinf = configuration.AppSettings.Settings["VersionType"].Value.ToString().Trim().Split(new string[] { "." }, StringSplitOptions.None);
            AppComCode = verinf[0].ToString();
            VersionType = verinf[1].ToString();
            AppLocalDocsPath = configuration.AppSettings.Settings["AppLocalDocsPath"].Value.ToString().Trim();           
        }

        public static bool VerifyTerminalInfo()
        {
            List<uimLisGeneral.TerminalInfo> terinf1 = uimGen1.TerminalConfigure();
            return true;
        }

        public static void GetAppDocsUrlInfo()
        {
            // Uses AppComCode from config rather than CompInfList; on failure AppDocsUrlList keeps
            // its previous value.
            ProcessAccessParams sp1 = uimGen1.SetParamDocsUrlInf(AppComCode);
            DataSet ds1 = GetLmsDataSet(sp1, "CLASS");
            if (ds1 != null)
            {
                AppDocsUrlList = LandSurveyCal.AppCustomFunctions.DataTableToList<AppDocsUrlInfo>(ds1.Tables[0]);
            }
        }

        public static void GetCompanyInfoList()
        {
            // Queries only once; when the request fails, the list stays null and a later call
            // retries. The app version is sent along with the company code and version type.
            if (CompInfList == null)
            {
                ProcessAccessParams sp1 = uimGen1.SetParamCompBrnSecCodeBook(AppComCode, VersionType, AppVersion);
                DataSet ds1 = GetLmsDataSet(sp1, "CLASS");
                if (ds1 != null)
                {
                    CompInfList = uimGen1.PrepareCompBrnSecList(ds1);
                }
            }
        }

        public static void GetCompanyStaffList()
        {
            // Needs the company code from CompInfList[0], so it does nothing until the company
            // list is loaded.
            if (CompInfList == null)
                return;
            if (StaffList == null)
            {
                ProcessAccessParams sp1 = uimGen1.SetParamResInfCodeBook(CompInfList[0].comcod, "9[56]%", "5", "");
                DataSet ds1 = GetLmsDataSet(sp1, "CLASS");
                if (ds1 != null)
                {
                    StaffList = LandSurveyCal.AppCustomFunctions.DataTableToList<ResInfCodeBook>(ds1.Tables[0]);
                }
            }
        }

        /// <summary>
        /// Runs five requests in sequence: division, district and thana areas (levels 1 to 3), then
        /// land types, then land uses. The first failure returns at once, so later lists keep their
        /// previous values. It requires CompInfList to be non-null, since each request reads
        /// CompInfList[0].
        /// </summary>
        public static void GetDivisionDistrictThanaList()
        {
            ProcessAccessParams sp1 = uimGen1.SetParamAreaInfCodeBook(CompCode: CompInfList[0].comcod, AreaManinGroup1: "%", AreaLevel1: "1");
            DataSet ds1 = GetLmsDataSet(sp1, "CLASS");
            if (ds1 == null)
                return;
            DivisionAreaList = LandSurveyCal.AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(ds1.Tables[0]);

            sp1 = uimGen1.SetParamAreaInfCodeBook(CompCode: CompInfList[0].comcod, AreaManinGroup1: "%", AreaLevel1: "2");
            ds1 = GetLmsDataSet(sp1, "CLASS");
            if (ds1 == null)
                return;
            DistrictAreaList = LandSurveyCal.AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(ds1.Tables[0]);

            sp1 = uimGen1.SetParamAreaInfCodeBook(CompCode: CompInfList[0].comcod, AreaManinGroup1: "%", AreaLevel1: "3");
            ds1 = GetLmsDataSet(sp1, "CLASS");
            if (ds1 == null)
                return;
            ThanaAreaList = LandSurveyCal.AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(ds1.Tables[0]);

            sp1 = uimGen1.SetParamLandTypeCodeBook(CompCode: CompInfList[0].comcod);
            ds1 = GetLmsDataSet(sp1, "CLASS");
            if (ds1 == null)
                return;
            LandTypeCategoryList = LandSurveyCal.AppCustomFunctions.DataTableToList<uimLisGeneral.LandTypeListViewItem>(ds1.Tables[0]);

            sp1 = uimGen1.SetParamLandUseCodeBook(CompCode: CompInfList[0].comcod);
            ds1 = GetLmsDataSet(sp1, "CLASS");
            if (ds1 == null)
                return;
            LandUseCategoryList = LandSurveyCal.AppCustomFunctions.DataTableToList<LandSurveyCal.AppReportClasses.RptLandUseList1>(ds1.Tables[0]);

        }

        /// <summary>
        /// Signs in once per cached session; while SignedInUserList is set, later calls do nothing.
        /// The reply's first table holds the user row and its second holds the permission blob. The
        /// results land in SignedInUserList, SignedInUserAuthList and AppFormsList.
        /// </summary>
        public static void GetSignedInUserList(string SignInName = "ADMIN", string hcPass = "XXXX", string TerminalID = "UNKNOWN", string newPass1 = "ABCD", string newPass2 = "EFGH")
        {
            if (CompInfList == null)
                return;
            if (SignedInUserList == null)
            {
                ProcessAccessParams sp1 = uimGen1.SetParamSignIn(CompCode: CompInfList[0].comcod, SignInName: SignInName, hcPass: hcPass, TerminalID: TerminalID, newPass1: newPass1, newPass2: newPass2);
                DataSet ds1 = GetLmsDataSet(sp1, "CLASS");
                if (ds1 == null)
                    return;
                // An empty first table means the sign-in was not accepted; all three lists keep
                // their previous values.
                if (ds1.Tables[0].Rows.Count == 0)
                    return;
                string comcod2 = ds1.Tables[0].Rows[0]["comcod"].ToString().Trim();
                string rescode2 = ds1.Tables[0].Rows[0]["rescode"].ToString().Trim();
                // The user list is set before the permission checks below, so a user whose
                // permissions fail to match still ends up with SignedInUserList filled and both
                // permission lists null.
                SignedInUserList = LandSurveyCal.AppCustomFunctions.DataTableToList<SignInInfo>(ds1.Tables[0]);
                SignedInUserAuthList = null;
                AppFormsList = null;
                // Reads the second table's first row, so the reply must contain at least two
                // tables and that row must exist.
                if (ds1.Tables[1].Rows[0]["perdesc"] is System.DBNull)
                {
                    // With no stored permissions, only these four resource codes get access, and
                    // they get every form in FormsList and every UI object with objallow true; any
                    // other code keeps both permission lists null.
                    if (rescode2 == "950100101001" || rescode2 == "950100101002" || rescode2 == "950600801001" || rescode2 == "950600801002")
                    {
                        AppFormsList = FormsList();

                        var uiObjInfoList = new LandSurveyCal.AppCustomClasses.UserInterfaceAuth().uiObjInfoList;
                        SignedInUserAuthList = new List<LandSurveyCal.AppCustomClasses.UserInterfaceAuth.uiObjSignInAuth>();
                        foreach (var item in uiObjInfoList)
                            SignedInUserAuthList.Add(new LandSurveyCal.AppCustomClasses.UserInterfaceAuth.uiObjSignInAuth()
                            {
                                moduleid = item.moduleid,
                                uicode = item.uicode,
                                objallow = true
                            });
                    }
                }
                else
                {
                    // The stored permission bytes are decoded with the system default encoding and
                    // their characters reversed to produce the XML text parsed below.
                    string encperdxml01 = Encoding.Default.GetString((byte[])ds1.Tables[1].Rows[0]["perdesc"]);

                    char[] chararray1 = encperdxml01.ToCharArray().Reverse().ToArray();
                    string encperdxml02 = new string(chararray1);

                    DataSet dsper1 = new DataSet();
                    StringReader reader = new StringReader(encperdxml02);
                    // Loads the XML with DTD processing ignored and no resolver, so external
                    // entities and DTDs are not fetched.
                    dsper1.ReadXml(System.Xml.XmlReader.Create(reader, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }));
                    string comcod3 = dsper1.Tables[1].Rows[0]["comcod"].ToString().Trim();
                    string rescode3 = dsper1.Tables[1].Rows[0]["rescode"].ToString().Trim();
                    // The second table of the permission data must name the same company and
                    // resource code as the sign-in row; a mismatch leaves both permission lists
                    // null.
                    if (comcod2 != comcod3 || rescode2 != rescode3)
                        return;
                    DataView dv1 = dsper1.Tables[0].DefaultView;
                    // Keeps only the objects that are allowed; if none remain, the method returns
                    // with both permission lists null.
                    dv1.RowFilter = "objallow=True";
                    DataTable dt1 = dv1.ToTable();
                    if (dt1.Rows.Count == 0)
                        return;
                    SignedInUserAuthList = LandSurveyCal.AppCustomFunctions.DataTableToList<LandSurveyCal.AppCustomClasses.UserInterfaceAuth.uiObjSignInAuth>(dt1);
                    AppFormsList = new List<string>();
                    List<string> frmlist = FormsList();
                    foreach (LandSurveyCal.AppCustomClasses.UserInterfaceAuth.uiObjSignInAuth item in SignedInUserAuthList)
                    {
                        // Builds a form name by joining the trimmed moduleid, a dot and the
                        // trimmed uicode without its first four characters; for example, moduleid
                        // "Khatian" with uicode "wxyzfrmReportKhatian101" gives
                        // "Khatian.frmReportKhatian101", which is listed. A uicode shorter than
                        // four characters throws.
                        string item1 = frmlist.Find(x => x == item.moduleid.Trim() + "." + item.uicode.Trim().Substring(4));
                        if (item1 != null)
                            AppFormsList.Add(item.moduleid.Trim() + "." + item.uicode.Trim().Substring(4));
                    }
                }
            }
        }

        /// <summary>
        /// Defaults act as "not given" markers: once a user is signed in, the all-zero id, an empty
        /// session and an empty terminal take that user's values. Without a signed-in user, the
        /// terminal falls back to the machine name and the session to "[NONE]". CompInfList must be
        /// loaded, and the result is the DataSet from GetLmsDataSet, or null on failure.
        /// </summary>
        public static DataSet UpdateUserLogInfo(string logbyid1 = "000000000000", string logses1 = "", string logtrm1 = "", string trnnum1 = "000000000000000000", string logref1 = "", DataSet logdata1 = null)
        {
            if (SignedInUserList != null)
            {
                logbyid1 = (logbyid1 == "000000000000" ? SignedInUserList[0].rescode : logbyid1);
                logses1 = (logses1.Length == 0 ? SignedInUserList[0].sessionID : logses1);
                logtrm1 = (logtrm1.Length == 0 ? SignedInUserList[0].terminalID : logtrm1);
                // With a signed-in user, the reference is always rewritten as "<sign-in name> :
                // <logref1> at WST : <local time to milliseconds>".
                logref1 = SignedInUserList[0].signinnam.Trim() + " : " + logref1.Trim() + " at WST : " + System.DateTime.Now.ToString("dddd dd-MMM-yyyy hh:mm:ss.fff tt");
            }
            // Checked after the user defaults, so an empty terminal with no user, or a user whose
            // terminal ID is blank, ends up as the upper-cased machine name.
            logtrm1 = (logtrm1.Trim().Length == 0 ? System.Environment.MachineName.ToString().Trim().ToUpper() : logtrm1);
            logses1 = (logses1.Trim().Length == 0 ? "[NONE]" : logses1);
            ProcessAccessParams sp1 = uimGen1.SetParamUpdateUserLog
                              (CompCode: CompInfList[0].comcod,
                              logbyid1a: logbyid1,
                              logses1a: logses1,
                              logtrm1a: logtrm1,
                              trnnum1a: trnnum1,
                              logref1a: logref1,
                              logdata1a: logdata1                              
                              );
            DataSet ds1 = GetLmsDataSet(sp1, "CLASS");
            return ds1;
        }

        public static List<LandSurveyCal.AppReportClasses.ReportGeneralInfo> GetRptGenInfo(DateTime ServerTime = new DateTime(), string InputSource = "")
        {
            // Builds a single header/footer row for reports from the first company and the
            // signed-in user, so both lists must be loaded. The footer prefixes "Input Source: X /
            // " only when InputSource is non-empty. It uses ServerTime when that is later than
            // year 1900; the default DateTime has year 1, so an omitted time falls back to the
            // local clock.
            return new List<LandSurveyCal.AppReportClasses.ReportGeneralInfo> {new LandSurveyCal.AppReportClasses.ReportGeneralInfo
            {
                RptCompName = CompInfList[0].comnam,
                RptCompAdd1 = CompInfList[0].comadd1,
                RptCompAdd2 = CompInfList[0].comadd2,
                RptCompAdd3 = CompInfList[0].comadd3,
                RptCompAdd4 = CompInfList[0].comadd4,

                RptFooter1 = (InputSource.Length > 0 ? "Input Source: " + InputSource + " / " : "") + 
                             "Print Source: " + SignedInUserList[0].terminalID + ", " 
                            + SignedInUserList[0].signinnam + ", " 
                            + SignedInUserList[0].sessionID + ", " 
                            + (ServerTime.Year > 1900 ? ServerTime.ToString("dd-MMM-yyyy hh:mm:ss tt") : System.DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt"))
                            ,
            }
            };
        }

        /// <summary>
        /// A call with no argument binds to this overload rather than the one with an optional
        /// parameter; both pass "NOTHING".
        /// </summary>
        public static List<AppMenuItem> GetCommonMenuItemList()
        {
            return LandSurveyCal.AppCustomClasses.GetCommonMenuItemList("NOTHING");
        }

        public static List<AppMenuItem> GetCommonMenuItemList(string ModuleOption1 = "NOTHING")
        {
            return LandSurveyCal.AppCustomClasses.GetCommonMenuItemList(ModuleOption1);
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it freely. Each entry has the
        /// form "&lt;module&gt;.&lt;form&gt;" and is the name that sign-in permissions are matched
        /// against and that CreateUserControl accepts.
        /// </summary>
        public static List<string> FormsList()
        {
            List<string> formlist = new List<string>
            {
                "Khatian.frmEntryKhatian101_0",
                "Khatian.frmEntryKhatian101_1",
                "Khatian.frmEntryKhatian101_2",
                "Khatian.frmEntryKhatian101_3",
                "Khatian.frmEntryKhatian101_4",
                "Khatian.frmEntryKhatian101_5",
                "Khatian.frmEntryKhatian201",
                "Khatian.frmReportKhatian101",
                "Khatian.frmReportKhatian102",
                "Survey.frmEntrySurvey101",
                "Survey.frmEntryMouMap101",
                "Survey.frmTestEntry01_2",
                "Survey.frmTestEntry01_6",

                "General.frmAreaCodeBook1",
                "General.frmResCodeBook1",
                "General.frmSectCodeBook1",
                "General.frmLUseCodeBook1",
                "General.frmUserLogReport1",
                "General.frmUserConfig1",
                "General.frmTerminalConfig1",
                "General.frmFileManager1"

            };
            return formlist;
        }



        public static UserControl CreateUserControl(string ucName1)
        {
            UserControl returnObj1 = null;
            // Only the text before the first comma selects the control; any later parts are
            // ignored here.
            var fp1 = ucName1.Split(',');
            switch (fp1[0])
            {
                // Khatian Section Start ////////////////////                
                case "Khatian.frmEntryKhatian101_0":
                    returnObj1 = new LandInfo.frmEntryKhatian101(0);
                    break;
                case "Khatian.frmEntryKhatian101_1":
                    returnObj1 = new LandInfo.frmEntryKhatian101(1);
                    break;
                case "Khatian.frmEntryKhatian101_2":
                    returnObj1 = new LandInfo.frmEntryKhatian101(2);
                    break;
                case "Khatian.frmEntryKhatian101_3":
                    returnObj1 = new LandInfo.frmEntryKhatian101(3);
                    break;
                case "Khatian.frmEntryKhatian101_4":
                    returnObj1 = new LandInfo.frmEntryKhatian101(4);
                    break;
                case "Khatian.frmEntryKhatian101_5":
                    returnObj1 = new LandInfo.frmEntryKhatian101(5);
                    break;

                case "Khatian.frmEntryKhatian201":
                    returnObj1 = new LandInfo.frmEntryKhatian201();
                    break;

                case "Khatian.frmReportKhatian101":
                    returnObj1 = new LandInfo.frmReportKhatian101();
                    break;
                case "Khatian.frmReportKhatian102":
                    returnObj1 = new LandInfo.frmReportKhatian102();
                    break;
                case "Survey.frmEntryMouMap101":
                    returnObj1 = new LandInfo.frmEntryMouMap101();
                    break;
                case "Survey.frmEntrySurvey101":
                    returnObj1 = new LandInfo.frmEntrySurvey101();
                    break;

                case "Survey.frmTestEntry01_2":
                    returnObj1 = new LandSurveyWpf.EntryForms.frmTestEntry01();
                    break;
                ////////////////////////////////// Khatian Section End /////////////////////////////////////

                //////////////////////////////////// General ///////////////////////////////////////////////
                case "General.frmAreaCodeBook1":
                    returnObj1 = new LandSurveyWpf.General.frmAreaCodeBook1();
                    break;

                case "General.frmResCodeBook1":
                    returnObj1 = new LandSurveyWpf.General.frmResCodeBook1();
                    break;

                case "General.frmSectCodeBook1":
                    returnObj1 = new LandSurveyWpf.General.frmSectCodeBook1();
                    break;

                case "General.frmLUseCodeBook1":
                    returnObj1 = new LandSurveyWpf.General.frmLUseCodeBook1();
                    break;


                case "General.frmUserConfig1":
                    returnObj1 = new LandSurveyWpf.General.frmUserConfig1();
                    break;

                case "General.frmTerminalConfig1":
                    returnObj1 = new LandSurveyWpf.General.frmTerminalConfig1();
                    break;

                case "General.frmUserLogReport1":
                    returnObj1 = new LandSurveyWpf.General.frmUserLogReport1();
                    break;

                case "General.frmFileManager1":
                    returnObj1 = new LandSurveyWpf.General.frmFileManager1();
                    break;

                ////////////////////////////////////////////////////////////////////////////////////////////
                default:
                    // Any name not matched above yields a new frmTestEntry01, so the method never
                    // returns null.
                    returnObj1= new LandSurveyWpf.EntryForms.frmTestEntry01();
                    break;
            }
            return returnObj1;
        }


    }
}
