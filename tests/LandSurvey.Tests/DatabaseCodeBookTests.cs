/*
 * These integration tests run the parameter builders of uimLisGeneral against a live database
 * through DbFixture's Run and RunError helpers, then convert the returned tables with
 * AppCustomFunctions. They cover code-book reads, sign-in and sessions, storing a user with a
 * permissions blob, writes to resource, section, land-use and area codes, the user log and its
 * report filter, the refusal of unknown process IDs by each listed procedure, and the three
 * ProcessAccess entry points. Tests that write build their codes from DbFixture.NewDigits and then
 * look their rows up by those codes. Other tests rely on seeded rows, such as the admin user
 * 950100101001.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using LandSurveyCal;
using LandSurveyUil;
using Newtonsoft.Json;
using Xunit;
using static LandSurvey.Tests.DbFixture;
using static LandSurveyCal.AppCustomClasses;
using static LandSurveyCal.AppReportClasses;

namespace LandSurvey.Tests
{
    // dbo.SP_LIS_REPORT_CODEBOOK_01 / SP_LIS_ENTRY_CODEBOOK_01 through the uimLisGeneral builders and ProcessAccess
    public class DatabaseCodeBookTests
    {
        private readonly uimLisGeneral gen1 = new uimLisGeneral();
        /// <summary>
        /// This hash has the same 64-hex form that EncodePassword gives. The second sign-in sends
        /// it as is, and the database must accept it.
        /// </summary>
        private const string AdminPass = "0F6B1FCDE8810109BF7392902DFDB48D0E84BAA0879EF06782BBF7DFAF62604C";



        [Fact]
        public void StartUpReadsGiveCompanyDocsStaffAreasAndLandCodes()
        {
            // PrepareCompBrnSecList folds the result sets into companies, each holding its branch
            // and section lists. The first company must be 4100 and must have at least one of
            // each.
            var comp1 = gen1.PrepareCompBrnSecList(Run(gen1.SetParamCompBrnSecCodeBook(DbFixture.ComCod, "1", "200920.1")));
            Assert.Equal("4100", comp1[0].comcod);
            Assert.NotEmpty(comp1[0].BranchList);
            Assert.NotEmpty(comp1[0].SectionList);

            var docs1 = AppCustomFunctions.DataTableToList<AppDocsUrlInfo>(Run(gen1.SetParamDocsUrlInf(DbFixture.ComCod)).Tables[0]);
            // The seeded document address must contain the loopback IP.
            Assert.Contains("127.0.0.1", docs1[0].localip_ftp);

            // The admin must appear exactly once, and resdesc1 must be resdesc after a
            // six-character prefix. No code ending in 000 may come back.
            var staff1 = AppCustomFunctions.DataTableToList<ResInfCodeBook>(Run(gen1.SetParamResInfCodeBook(DbFixture.ComCod, "9[56]%", "5", "")).Tables[0]);
            var admin1 = staff1.Single(x => x.rescode == "950100101001");
            Assert.Equal(admin1.resdesc, admin1.resdesc1.Substring(6).Trim());
            Assert.DoesNotContain(staff1, x => x.rescode.EndsWith("000"));

            var div1 = AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(Run(gen1.SetParamAreaInfCodeBook(DbFixture.ComCod, "%", "1")).Tables[0]);
            var dist1 = AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(Run(gen1.SetParamAreaInfCodeBook(DbFixture.ComCod, "%", "2")).Tables[0]);
            var thana1 = AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(Run(gen1.SetParamAreaInfCodeBook(DbFixture.ComCod, "%", "3")).Tables[0]);
            // Levels 1 to 3 must form a tree: each district's unitcod1 is a division code, and
            // each thana's unitcod1 is a district code. Division codes end in seven zeros, and
            // thana descriptions are a five-character prefix followed by the name.
            Assert.All(div1, x => Assert.EndsWith("0000000", x.unitcod));
            Assert.All(dist1, x => Assert.Contains(div1, d => d.unitcod == x.unitcod1));
            Assert.All(thana1, x => Assert.Contains(dist1, d => d.unitcod == x.unitcod1));
            Assert.All(thana1, x => Assert.Equal(x.unitnam, x.unitdesc1.Substring(5)));

            var lt1 = AppCustomFunctions.DataTableToList<uimLisGeneral.LandTypeListViewItem>(Run(gen1.SetParamLandTypeCodeBook(DbFixture.ComCod)).Tables[0]);
            Assert.Contains(lt1, x => x.ltcode == "02");

            DataSet lu1 = Run(gen1.SetParamLandUseCodeBook(DbFixture.ComCod));
            var luse1 = AppCustomFunctions.DataTableToList<RptLandUseList1>(lu1.Tables[0]);
            // ludesc must be an eight-character prefix followed by luname, and lutype one of the
            // two listed types. Every row in the second table must have an mlucode ending in 000.
            Assert.All(luse1, x => Assert.Equal(x.luname, x.ludesc.Substring(8)));
            Assert.All(luse1, x => Assert.Contains(x.lutype, new[] { "কৃষি", "অকৃষি" }));
            Assert.All(lu1.Tables[1].Rows.Cast<DataRow>(), r => Assert.EndsWith("000", r["mlucode"].ToString()));
        }

        [Fact]
        public void SignInOpensANewSessionAndWrongPasswordIsRefused()
        {
            // The password argument is the hash of the user name followed by the password. A good
            // sign-in returns the user with a numeric sessionID, and a second table whose perdesc
            // is NULL for the admin.
            DataSet ds1 = Run(gen1.SetParamSignIn(DbFixture.ComCod, "ADMIN", AppCustomFunctions.EncodePassword("ADMIN" + "admin123"), "TERM01", "ABCD", "EFGH"));
            SignInInfo user1 = AppCustomFunctions.DataTableToList<SignInInfo>(ds1.Tables[0]).Single();
            Assert.Equal("950100101001", user1.rescode);
            Assert.Equal("TERM01", user1.terminalID);
            Assert.True(long.TryParse(user1.sessionID, out _));
            Assert.IsType<DBNull>(ds1.Tables[1].Rows[0]["perdesc"]);

            DataSet ds2 = Run(gen1.SetParamSignIn(DbFixture.ComCod, "ADMIN", AdminPass, "TERM01", "", ""));
            // A second sign-in at the same terminal must get a different session ID.
            Assert.NotEqual(user1.sessionID, ds2.Tables[0].Rows[0]["sessionID"].ToString());

            DataSet ds3 = Run(gen1.SetParamSignIn(DbFixture.ComCod, "ADMIN", AppCustomFunctions.EncodePassword("ADMIN" + "wrong"), "TERM01", "", ""));
            // A wrong password gives an empty first table, not an ErrorTable.
            Assert.Empty(ds3.Tables[0].Rows.Cast<DataRow>());
        }

        [Fact]
        public void PermissionsBlobComesBackUnchangedAndParsesAsTheClientReadsIt()
        {
            // 9601 plus eight digits gives a twelve-digit rescode, and the user name is U plus six
            // digits.
            string rescode1 = "9601" + DbFixture.NewDigits(8), name1 = "U" + DbFixture.NewDigits(6);
            string pass1 = AppCustomFunctions.EncodePassword(name1 + "pass1");

            // as frmUserConfig1 builds it
            DataTable dt1 = AppCustomFunctions.ListToDataTable(new UserInterfaceAuth().uiObjInfoList.Take(3).Select(x => { x.objallow = true; return x; }).ToList());
            dt1.TableName = "tblAuth";
            dt1.Columns.Remove("slnum"); dt1.Columns.Remove("uidesc"); dt1.Columns.Remove("uitype");
            DataTable dtid1 = new DataTable("tblAuthID");
            dtid1.Columns.Add("comcod", typeof(string));
            dtid1.Columns.Add("rescode", typeof(string));
            dtid1.Rows.Add(DbFixture.ComCod, rescode1);
            DataSet dsAuth1 = new DataSet("DsAuth");
            dsAuth1.Tables.Add(dt1); dsAuth1.Tables.Add(dtid1);
            // The blob is the DataSet's XML reversed character by character and then encoded with
            // Encoding.Default. The reader below undoes the two steps in the opposite order.
            byte[] blob1 = Encoding.Default.GetBytes(new string(dsAuth1.GetXml().Reverse().ToArray()));

            Assert.NotEmpty(Run(gen1.SetParamUpdateUserInf(DbFixture.ComCod, "ADDNEW", rescode1, name1, pass1, "TEST USER", blob1)).Tables[0].Rows.Cast<DataRow>());

            // frmUserConfig1 sends the stored userpass from the user list and empty new passwords
            var users1 = AppCustomFunctions.DataTableToList<UserInterfaceAuth.AppUserList>(Run(gen1.SetParamAppUserList(DbFixture.ComCod, "%")).Tables[0]);
            // Signing in with the userpass taken from the user list must succeed. This shows the
            // list returns the value that sign-in compares against. The blob must come back byte
            // for byte.
            string stored1 = users1.Single(x => x.rescode == rescode1).userpass;
            DataSet ds1 = Run(gen1.SetParamSignIn(DbFixture.ComCod, name1, stored1, "TERM02", "", ""));
            Assert.Equal(rescode1, ds1.Tables[0].Rows[0]["rescode"].ToString());
            byte[] back1 = (byte[])ds1.Tables[1].Rows[0]["perdesc"];
            Assert.Equal(blob1, back1);

            // as WpfProcessClass.GetSignedInUserList reads it
            DataSet dsper1 = new DataSet();
            // Decoding, reversing and reading the XML gives tblAuth as table 0 and tblAuthID as
            // table 1. The ID row must carry the signed-in company and the new rescode.
            dsper1.ReadXml(new StringReader(new string(Encoding.Default.GetString(back1).Reverse().ToArray())));
            Assert.Equal(ds1.Tables[0].Rows[0]["comcod"].ToString().Trim(), dsper1.Tables[1].Rows[0]["comcod"].ToString().Trim());
            Assert.Equal(rescode1, dsper1.Tables[1].Rows[0]["rescode"].ToString().Trim());
            DataView dv1 = dsper1.Tables[0].DefaultView;
            // The row filter keeps only the allowed rows. Row order is kept, so the first code
            // must be the first of the three taken.
            dv1.RowFilter = "objallow=True";
            var auth1 = AppCustomFunctions.DataTableToList<UserInterfaceAuth.uiObjSignInAuth>(dv1.ToTable());
            Assert.Equal("WPF_frmEntryKhatian101_0", auth1[0].uicode);

            // revoking every permission stores NULL; a second ADDNEW of the same user is refused
            Run(gen1.SetParamUpdateUserInf(DbFixture.ComCod, "EDITEXIST", rescode1, name1, pass1, "TEST USER", null));
            // After EDITEXIST with a null blob, perdesc must read back as NULL. This sign-in sends
            // pass1, the hash given at ADDNEW.
            Assert.IsType<DBNull>(Run(gen1.SetParamSignIn(DbFixture.ComCod, name1, pass1, "TERM02", "", "")).Tables[1].Rows[0]["perdesc"]);
            Assert.Contains("already exists", RunError(gen1.SetParamUpdateUserInf(DbFixture.ComCod, "ADDNEW", rescode1, name1, pass1, "", null)).errormessage);
        }

        [Fact]
        public void ResourceCodeAddEditReadBackAndDuplicateRefused()
        {
            // 4 + 5 + 3 gives twelve digits. The code ends in 001, so the code-book read can
            // return it, since that read returns no code ending in 000.
            string code1 = "9602" + DbFixture.NewDigits(5) + "001";
            Run(gen1.SetParamUpdateResInf(DbFixture.ComCod, code1, "কর্মচারী এক", "STAFF", "সার্ভেয়ার", "", "Add"));
            Run(gen1.SetParamUpdateResInf(DbFixture.ComCod, code1, "কর্মচারী দুই", "STAFF", "সার্ভেয়ার", "জন", "Edit"));
            // A read by the code's first nine digits must find only this code, carrying the edited
            // name and unit.
            var res1 = AppCustomFunctions.DataTableToList<ResInfCodeBook>(Run(gen1.SetParamResInfCodeBook(DbFixture.ComCod, code1.Substring(0, 9), "12345", "")).Tables[0]);
            Assert.Equal("কর্মচারী দুই", res1.Single().resdesc);
            Assert.Equal("জন", res1.Single().resunit);

            // A second Add of the same code must fail with this exact message, and the error row
            // must name UPDATE_RESINF01.
            DatabaseErrorInfo err1 = RunError(gen1.SetParamUpdateResInf(DbFixture.ComCod, code1, "x", "", "", "", "Add"));
            Assert.Equal("Code " + code1 + " already exists", err1.errormessage);
            Assert.Equal("UPDATE_RESINF01", err1.process_id);
        }

        [Fact]
        public void SectionLandUseAndAreaWritesReadBack()
        {
            string sect1 = "4101" + DbFixture.NewDigits(8);
            Run(gen1.SetParamUpdateSectInf(DbFixture.ComCod, sect1, "পরীক্ষা", "পরীক্ষা শাখা", "Add"));
            var comp1 = gen1.PrepareCompBrnSecList(Run(gen1.SetParamCompBrnSecCodeBook(DbFixture.ComCod, "1", "200920.1")));
            Assert.Equal("পরীক্ষা শাখা", comp1[0].SectionList.Single(x => x.sectcod == sect1).sectdesc);

            // Replace turns a drawn 000 into 001. For example, 09 with 000 gives 09001, so the
            // code never ends in 000.
            string lu1 = "09" + DbFixture.NewDigits(3).Replace("000", "001");
            Run(gen1.SetParamUpdateLandUseInf(DbFixture.ComCod, lu1, "ডোবা", "অকৃষি", "Add"));
            Run(gen1.SetParamUpdateLandUseInf(DbFixture.ComCod, lu1, "খাল", "অকৃষি", "Edit"));
            var luse1 = AppCustomFunctions.DataTableToList<RptLandUseList1>(Run(gen1.SetParamLandUseCodeBook(DbFixture.ComCod)).Tables[0]);
            Assert.Equal("খাল", luse1.Single(x => x.lucode == lu1).luname);
            Assert.Contains("does not exist", RunError(gen1.SetParamUpdateLandUseInf(DbFixture.ComCod, "09" + "999", "x", "", "Edit")).errormessage);

            // The mouza code is 302616 plus three digits, with 000 turned into 001. Its parent
            // must come back as 302616000, and unitdesc1 as the serial 42 written in three Bengali
            // digits, a dash and the name.
            string mouza1 = "302616" + DbFixture.NewDigits(3).Replace("000", "001");
            Run(gen1.SetParamUpdateAreaInf(DbFixture.ComCod, mouza1, "নতুন মৌজা", "42", "", "", "4", "Add"));
            var areas1 = AppCustomFunctions.DataTableToList<uimLisGeneral.AreaListViewItem>(Run(gen1.SetParamAreaInfCodeBook(DbFixture.ComCod, "302616%", "4")).Tables[0]);
            var area1 = areas1.Single(x => x.unitcod == mouza1);
            Assert.Equal("302616000", area1.unitcod1);
            Assert.Equal("মৌজা", area1.areatypedes);
            Assert.Equal("০৪২ - নতুন মৌজা", area1.unitdesc1);
        }

        [Fact]
        public void UserLogIsWrittenAndFilteredByTheLogReport()
        {
            // The tag carries six digits from NewDigits, written in Bengali numerals, and the
            // filter below looks the row up by this tag.
            string tag1 = "খতিয়ান নম্বর - " + AppCustomFunctions.UnicodeNumEng2Ban(DbFixture.NewDigits(6));
            string ref1 = "ADMIN : জরিপ, বিভাগ : ঢাকা -এর " + tag1 + " সংরক্ষণ at WST : x";
            Run(gen1.SetParamUpdateUserLog(DbFixture.ComCod, "950100101001", "100001", "TERM03", "000000000000000000", ref1, null));

            // The upper bound is 30 days ahead and is formatted with invariant month names, so the
            // text sent does not depend on the machine's culture.
            string to1 = DateTime.Now.AddDays(30).ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            var log1 = AppCustomFunctions.DataTableToList<UserLogInfo>(
                Run(gen1.SetParamUserLogInfo(DbFixture.ComCod, "%", "01-Jan-2019", to1, "%", "জরিপ, বিভাগ : ঢাকা", "%", tag1 + " %")).Tables[0]);
            UserLogInfo row1 = log1.Single();
            Assert.Equal(ref1, row1.logref);
            Assert.Equal("ADMIN", row1.signinnam);
            Assert.True(row1.logsl > 0);
            // A range that ends long before the row was written must return nothing for the same
            // tag.
            Assert.Empty(Run(gen1.SetParamUserLogInfo(DbFixture.ComCod, "%", "01-Jan-2019", "01-Jan-2020", "%", "%", "%", tag1)).Tables[0].Rows.Cast<DataRow>());
        }

        [Theory]
        [InlineData("dbo.SP_LIS_REPORT_CODEBOOK_01")]
        [InlineData("dbo.SP_LIS_ENTRY_CODEBOOK_01")]
        [InlineData("dbo_lis.SP_LIS_REPORT_KHATIAN_01")]
        [InlineData("dbo_lis.SP_LIS_REPORT_KHATIAN_02")]
        [InlineData("dbo_lis.SP_LIS_ENTRY_KHATIAN_01")]
        public void UnknownProcIdIsRefusedAsErrorTable(string procName1)
        {
            // Any builder's parameters will do here, because only the procedure name and ProcID
            // are swapped. Each listed procedure must refuse the unknown ID with SIGNAL error 1644
            // and this message.
            ProcessAccessParams pap1 = gen1.SetParamDocsUrlInf(DbFixture.ComCod);
            pap1.ProcName = procName1;
            pap1.ProcID = "NOSUCHPROC01";
            DatabaseErrorInfo err1 = RunError(pap1);
            Assert.Equal("ProcID NOSUCHPROC01 is not held by " + procName1, err1.errormessage);
            Assert.Equal(1644, err1.errornumber);
        }

        [Fact]
        public void XmlJsonAndNonQueryEntriesCarryTheSameCall()
        {
            var pa1 = DbFixture.Access;
            // This is the XML round trip: the parameters are serialised, GetXmlStrResult runs
            // them, and the DataSet comes back as XML text.
            DataSet ds1 = AppCustomFunctions.XmlDeserialize<DataSet>(pa1.GetXmlStrResult(AppCustomFunctions.XmlSerialize(gen1.SetParamLandTypeCodeBook(DbFixture.ComCod))));
            Assert.Contains(ds1.Tables[0].Rows.Cast<DataRow>(), r => r["ltcode"].ToString() == "02");

            ProcessAccessParams pap2 = gen1.SetParamUpdateUserLog(DbFixture.ComCod, "950100101001", "[NONE]", "TERM04", "000000000000000000", "json", null);
            pap2.ProcID = "UPDATE_NOSUCH01";
            // On the JSON path, an unknown UPDATE ProcID must come back as an ErrorTable that
            // names the ID, not as an exception.
            DataSet ds2 = JsonConvert.DeserializeObject<DataSet>(pa1.GetJsonStrResult(JsonConvert.SerializeObject(pap2, Formatting.Indented), "", ""));
            Assert.Equal("ErrorTable", ds2.Tables[0].TableName);
            Assert.Contains("UPDATE_NOSUCH01", ds2.Tables[0].Rows[0]["errormessage"].ToString());

            // On the non-query path, the log insert must report one affected row.
            DataSet ds3 = pa1.GetDataSetNonQuerySQL(gen1.SetParamUpdateUserLog(DbFixture.ComCod, "950100101001", "[NONE]", "TERM04", "000000000000000000", "nonquery", null));
            Assert.Equal(1, Convert.ToInt32(ds3.Tables[0].Rows[0][0]));
        }
    }
}
