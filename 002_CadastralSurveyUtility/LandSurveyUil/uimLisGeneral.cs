/*
 * Builds the parameter objects that name a stored procedure, a ProcID and its arguments for
 * reading and writing code-book, user, sign-in, log, area and land data, each scoped by a company
 * code. Every SetParam method is independent: it fills a new ProcessAccessParams and returns it,
 * and nothing is shared between calls. PrepareCompBrnSecList works the other way, turning a
 * three-table DataSet into one company record that carries its branch and section lists. Nested
 * serializable classes give row shapes for list views. TerminalInfo queries the Win32 volume API
 * to list each drive's serial number, name and file system.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using System.Data;

namespace LandSurveyUil
{
    /// <summary>
    /// The class holds no instance fields, so any instance gives the same results and several
    /// callers can use one instance at once.
    /// </summary>
    [Serializable]
    public class uimLisGeneral
    {
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamCompBrnSecCodeBook(string CompCode, string versType, string versnum)
        {
            // The same procedure serves many requests in this class, and only the ProcID tells
            // them apart; versType and versnum travel as parm01 and parm02.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "COMPBRNSECLIST01",
                parm01 = versType,
                parm02 = versnum
            };
            return _res;

        }

        // Prepare Screen List
        public List<CompInfCodeBook> PrepareCompBrnSecList(DataSet ds1a)
        {
            // Expects a DataSet whose table 0 holds the company, table 1 its branches and table 2
            // its sections. The returned list always holds exactly one company, and the call
            // throws rather than returning an empty list if any table is missing.
            List<CompInfCodeBook> _result = new List<CompInfCodeBook>();
            {
                // Only the first row of table 0 is read, and extra rows are ignored. An empty
                // table throws IndexOutOfRangeException. A DBNull in a text column becomes ""
                // through ToString. A DBNull in activcom or comsl becomes "" as well, and
                // int.Parse then throws FormatException. The logo and label columns map DBNull to
                // null rather than an empty array.
                var item01 = new CompInfCodeBook
                {
                    comcod = ds1a.Tables[0].Rows[0]["comcod"].ToString(),
                    comsnam = ds1a.Tables[0].Rows[0]["comsnam"].ToString(),
                    comnam = ds1a.Tables[0].Rows[0]["comnam"].ToString(),
                    comadd1 = ds1a.Tables[0].Rows[0]["comadd1"].ToString(),
                    comadd2 = ds1a.Tables[0].Rows[0]["comadd2"].ToString(),
                    comadd3 = ds1a.Tables[0].Rows[0]["comadd3"].ToString(),
                    comadd4 = ds1a.Tables[0].Rows[0]["comadd4"].ToString(),
                    sisterof = ds1a.Tables[0].Rows[0]["sisterof"].ToString(),
                    activcom = int.Parse(ds1a.Tables[0].Rows[0]["activcom"].ToString()),
                    comsl = int.Parse(ds1a.Tables[0].Rows[0]["comsl"].ToString()),
                    slnum = ds1a.Tables[0].Rows[0]["slnum"].ToString(),
                    comlogo = ds1a.Tables[0].Rows[0]["comlogo"] == DBNull.Value ? null : (byte[])ds1a.Tables[0].Rows[0]["comlogo"],
                    comlabel = ds1a.Tables[0].Rows[0]["comlabel"] == DBNull.Value ? null : (byte[])ds1a.Tables[0].Rows[0]["comlabel"],
                    comcpcod = ds1a.Tables[0].Rows[0]["comcpcod"].ToString()
                };


                // Add Branch List Data
                List<CompBrnCodeBook> _brnitem = new List<CompBrnCodeBook>();
                {
                    // One CompBrnCodeBook is added per row of table 1, in row order, and an empty
                    // table gives an empty branch list rather than null.
                    foreach (DataRow dr1 in ds1a.Tables[1].Rows)
                    {
                        // Convert.ToInt32 on brnactive or brnsl throws InvalidCastException when
                        // the cell is DBNull, so those columns must always be filled.
                        _brnitem.Add(new CompBrnCodeBook
                        {
                            comcod = dr1["comcod"].ToString(),
                            brncod = dr1["brncod"].ToString(),
                            brnsnam = dr1["brnsnam"].ToString(),
                            brnnam = dr1["brnnam"].ToString(),
                            brnadd = dr1["brnadd"].ToString(),
                            brntel = dr1["brntel"].ToString(),
                            brnactive = Convert.ToInt32(dr1["brnactive"]),
                            brntype = dr1["brntype"].ToString(),
                            brnsl = Convert.ToInt32(dr1["brnsl"]),
                            brnlogo = dr1["brnlogo"] == DBNull.Value ? null : (byte[])dr1["brnlogo"],
                            brnlabel = dr1["brnlabel"] == DBNull.Value ? null : (byte[])dr1["brnlabel"]
                        });
                    }

                    // Table 2 is mapped to section objects by AppCustomFunctions.DataTableToList
                    // rather than field by field like the branches.
                    List<CompSecCodeBook> _secitem = AppCustomFunctions.DataTableToList<CompSecCodeBook>(ds1a.Tables[2]); ;

                    // Both lists are attached only after they are fully built, so the company item
                    // is never returned with a partial branch list.
                    item01.BranchList = _brnitem;
                    item01.SectionList = _secitem;
                }


                _result.Add(item01);

            }
            return _result;
        }

        // Resources Info -----------------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamResInfCodeBook(string CompCode, string FilterGroup = "%", string FilterLevel = "1", string OutputControl = "")
        {
            // Leaving out the optional arguments sends FilterGroup "%", FilterLevel "1" and an
            // empty OutputControl in parm01 to parm03.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "RESCODLIST01",
                parm01 = FilterGroup,
                parm02 = FilterLevel,
                parm03 = OutputControl

            };
            return _res;

        }

        /// <summary>
        /// Every member is a string, slnum included, so any numeric value placed here has to be
        /// held as text.
        /// </summary>
        [Serializable]
        public class ResListViewItem
        {
            public string slnum { get; set; }
            public string rescode { get; set; }
            public string rescode1 { get; set; }
            public string resdesc { get; set; }
            public string restype { get; set; }
            public string restdes { get; set; }
            public string resunit { get; set; }
            public string fbold { get; set; }
            public string fcolor { get; set; }
        }

        // Update Procedure -----------------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamUpdateResInf(string CompCode, string sircode1, string sirdesc1, string sirtype1, string sirtdes1, string sirunit1, string AddEdit1)
        {
            // The add/edit flag goes in parm10, and parm06 to parm09 stay unset. The same layout
            // is used for the section, land-use and area updates below.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_ENTRY_CODEBOOK_01",
                ProcID = "UPDATE_RESINF01",
                parm01 = sircode1,
                parm02 = sirdesc1,
                parm03 = sirtype1,
                parm04 = sirtdes1,
                parm05 = sirunit1,
                parm10 = AddEdit1

            };
            return _res;

        }


        // Terminal and Terminal ID Retrieval ---------------------------------------------------------------
        // Terminal and Terminal ID Retrieval
        public List<TerminalInfo> TerminalConfigure()
        {
            // A new TerminalInfo is created on each call, so every call queries the drives again
            // and returns a fresh list.
            TerminalInfo _terminal = new TerminalInfo();
            return _terminal.GetDriveInfo();

        }


        // Start User Sign In / Sign Out Procedure Parameter for Retrieval ---------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamSignIn(string CompCode, string SignInName = "XXXXXXXX", string hcPass = "XXXXXXXXXXXX", string TerminalID = "UNKNOWN", string newPass1 = "ABCD", string newPass2 = "EFGH")
        {
            // Arguments the caller omits are sent as the fixed default strings. The terminal ID
            // defaults to "UNKNOWN", and the two new-password arguments go in parm04 and parm05.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "USERSIGNIN01",
                parm01 = SignInName,
                parm02 = hcPass,
                parm03 = TerminalID,
                parm04 = newPass1,
                parm05 = newPass2

            };
            return _res;

        }


        // Data Links ---------------------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamDocsUrlInf(string CompCode)
        {
            // Only the company code and the ProcID are set, and every parm field is left unset.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "DOCSURLINF01"

            };
            return _res;

        }


        // User Access Code Book  ---------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamAppUserList(string CompCode, string FilterGroup = "%")
        {
            // FilterGroup defaults to "%" and is the only filter passed.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "APPUSERLIST01",
                parm01 = FilterGroup

            };
            return _res;

        }


        // Update Procedure -----------------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamUpdateUserInf(string CompCode, string AddEdit, string hccode1, string signinnam1, string hcpass1, string userrmrk1, byte[] UserAuth1)
        {
            // Unlike the other update methods, AddEdit goes first in parm01 here, not in parm10.
            // The authorisation bytes travel separately in parmBin01, so mixing up the positions
            // sends the flag as the wrong argument.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_ENTRY_CODEBOOK_01",
                ProcID = "UPDATE_USERINF01",
                parmBin01 = UserAuth1,
                parm01 = AddEdit,
                parm02 = hccode1,
                parm03 = signinnam1,
                parm04 = hcpass1,
                parm05 = userrmrk1

            };
            return _res;

        }


        // User Access Log ---------------------------------------------------------------------------------
        public ProcessAccessParams SetParamUpdateUserLog(string CompCode, string logbyid1a, string logses1a, string logtrm1a, string trnnum1a, string logref1a, DataSet logdata1a)
        {
            // The log DataSet is passed whole in parmXml01, while the user, session, terminal,
            // transaction and reference values fill parm01 to parm05 in that order.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_ENTRY_CODEBOOK_01",
                ProcID = "UPDATE_USERLOGS01",
                parmXml01 = logdata1a,
                parm01 = logbyid1a,
                parm02 = logses1a,
                parm03 = logtrm1a,
                parm04 = trnnum1a,
                parm05 = logref1a

            };
            return _res;

        }


        //----------------------------------------------------------------------------------------------------
        // Section Code Book --------------------------------------------------------------------------------

        // Update Procedure -----------------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamUpdateSectInf(string CompCode, string sectcode1, string sectdesc1, string secttdes1, string AddEdit1)
        {
            // The section code, description and second description take parm01 to parm03, with the
            // add/edit flag in parm10.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_ENTRY_CODEBOOK_01",
                ProcID = "UPDATE_COMPSEC01",
                parm01 = sectcode1,
                parm02 = sectdesc1,
                parm03 = secttdes1,
                parm10 = AddEdit1

            };
            return _res;

        }

        // Section List
        [Serializable]
        public class SectListViewItem
        {
            /// <summary>
            /// As in ResListViewItem, every member including slnum is a string.
            /// </summary>
            public string slnum { get; set; }
            public string sectcod { get; set; }
            public string sectcod1 { get; set; }
            public string sectname { get; set; }
            public string sectdesc { get; set; }
            public string sectdesc1 { get; set; }
            public string fbold { get; set; }
            public string fcolor { get; set; }
        }



        // Land Use Code Book --------------------------------------------------------------------------------
        // Update Procedure -----------------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamUpdateLandUseInf(string CompCode, string _lucode1, string _luname1, string _lutype1, string _addEdit1)
        {
            // The land-use code, name and type fill parm01 to parm03, and parm10 carries the
            // add/edit flag.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_ENTRY_CODEBOOK_01",
                ProcID = "UPDATE_LUSECODE01",
                parm01 = _lucode1,
                parm02 = _luname1,
                parm03 = _lutype1,
                parm10 = _addEdit1

            };
            return _res;

        }


        // Update Procedure -----------------------------------------------------------------------------------
        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamUpdateAreaInf(string CompCode, string _unitcod, string _unitnam, string _unitrefs, string _resanum, string _geocode, string _areatype, string AddEdit1)
        {
            // This has the widest update layout in the class: six area values occupy parm01 to
            // parm06 in argument order, and the add/edit flag stays in parm10.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_ENTRY_CODEBOOK_01",
                ProcID = "UPDATE_AREACODE01",
                parm01 = _unitcod,
                parm02 = _unitnam,
                parm03 = _unitrefs,
                parm04 = _resanum,
                parm05 = _geocode,
                parm06 = _areatype,
                parm10 = AddEdit1

            };
            return _res;

        }


        // Prepare Screen Procedure Parameter fo Retrieval
        public ProcessAccessParams SetParamUserLogInfo(string CompCode, string _userid1 = "%", string _date1 = "01-Oct-2019", string _date2 = "31-Oct-2019", string _trmid1 = "%", string _lofref1 = "%", string _lofref2 = "%", string _lofref3 = "%")
        {
            // Each filter defaults to "%", and the two date bounds go as strings in parm02 and
            // parm03 with no parsing here. The format of these strings is left to the procedure.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "USERLOGLIST01",
                parm01 = _userid1,
                parm02 = _date1,
                parm03 = _date2,
                parm04 = _trmid1,
                parm05 = _lofref1,
                parm06 = _lofref2,
                parm07 = _lofref3

            };
            return _res;

        }

        // Global Resources ----------------------------------------------------------------------------------
        // Global Area Retrieval Procedure
        public ProcessAccessParams SetParamAreaInfCodeBook(string CompCode, string AreaManinGroup1, string AreaLevel1)
        {
            // The area group and level are passed unchanged as parm01 and parm02, with no
            // defaults.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "LANDAREALIST01",
                parm01 = AreaManinGroup1,
                parm02 = AreaLevel1
            };
            return _res;
        }

        // Global Land Type Retrieval Procedure
        public ProcessAccessParams SetParamLandTypeCodeBook(string CompCode)
        {
            // Only the company code and ProcID are set, and there are no filter arguments.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "LANDTYPELIST01"
            };
            return _res;
        }

        // Global Land Use Retrieval Procedure
        public ProcessAccessParams SetParamLandUseCodeBook(string CompCode)
        {
            // Built the same way as the land type request, with only the ProcID differing.
            ProcessAccessParams _res = new ProcessAccessParams
            {
                comCod = CompCode,
                ProcName = "dbo.SP_LIS_REPORT_CODEBOOK_01",
                ProcID = "LANDUSELIST01"
            };

            return _res;
        }

        // General List
        [Serializable]
        public class GenDetailsListInfo
        {
            /// <summary>
            /// Unlike the view-item classes above, slnum is an int here, while the remaining
            /// members are strings.
            /// </summary>
            public int slnum { get; set; }
            public string tblcode { get; set; }
            public string gencode { get; set; }
            public string gendesc { get; set; }
            public string repeatsl { get; set; }
            public string dataval { get; set; }
        }



        // Draft Transaction --------------------------------------------------------------------------------
        // Draft Txn List
        [Serializable]
        public class DraftTransactionList
        {
            /// <summary>
            /// slnum is an int and rowid a long, while rowtime1 is held as a string, so any time
            /// value arrives already formatted as text.
            /// </summary>
            public int slnum { get; set; }
            public string comcod { get; set; }
            public string draftnum { get; set; }
            public string draftnum1 { get; set; }
            public string draftrmrk { get; set; }
            public string draftbyid { get; set; }
            public string draftuser { get; set; }
            public string draftbynam { get; set; }
            public string draftses { get; set; }
            public string drafttrm { get; set; }
            public long rowid { get; set; }
            public string rowtime1 { get; set; }
        }




        // Global Resources List ----------------------------------------------------------------------------

        // Area List
        [Serializable]
        public class AreaListViewItem
        {
            /// <summary>
            /// Pairs the raw area fields with display members such as unitcod1, unitdesc1 and
            /// unitdesc2. slnum is a string and rowid a long.
            /// </summary>
            public string slnum { get; set; }
            public string comcod { get; set; }
            public string unitcod { get; set; }
            public string unitnam { get; set; }
            public string unitrefs { get; set; }
            public string ursstatus { get; set; }
            public string resanum { get; set; }
            public string geocode { get; set; }
            public string areatype { get; set; }
            public string areatypedes { get; set; }
            public long rowid { get; set; }
            public string unitcod1 { get; set; }
            public string unitdesc1 { get; set; }
            public string unitdesc2 { get; set; }
            public string fbold { get; set; }
            public string fcolor { get; set; }
        }


        // Land Type
        [Serializable]
        public class LandTypeListViewItem
        {
            public string ltcode { get; set; }
            public string ltname { get; set; }
            public string ptitle { get; set; }
            public string ltdesc { get; set; }
        }

        /// <summary>
        /// Being static, the class holds a single process-wide pair of read-only values, and it can
        /// never be instantiated.
        /// </summary>
        [Serializable]
        public static class DevUserAuth
        {
            public static readonly string DevUserID = "SYSADMIN2";

            public static readonly string DevUserPass = "<DEV_PASSWORD>";
        }



        /// <summary>
        /// The same type serves as the row shape (slnum, InfoTitle, InfoValue) and as the collector
        /// that builds a list of such rows in GetDriveInfo.
        /// </summary>
        public class TerminalInfo
        {
            public int slnum { get; set; }
            public string InfoTitle { get; set; }
            public string InfoValue { get; set; }

            /// <summary>
            /// Binds to the Win32 GetVolumeInformation function in kernel32. The StringBuilder
            /// arguments receive the volume name and file-system name, and the serial number comes
            /// back through an out parameter.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern bool GetVolumeInformation(
    string Volume,
    StringBuilder VolumeName,
    uint VolumeNameSize,
    out uint SerialNumber,
    out uint SerialNumberLength,
    out uint flags,
    StringBuilder fs,
    uint fs_size);

            /// <summary>
            /// Returns a flat list of rows rather than one object per drive. Every row for a drive
            /// shares that drive's slnum, so callers group by slnum to rebuild per-drive details.
            /// </summary>
            public List<TerminalInfo> GetDriveInfo()
            {
                List<TerminalInfo> _result = new List<TerminalInfo>();

                // Both buffers are allocated once and reused for every drive. Their size minus one
                // is passed as the buffer length, which leaves room for the terminating character.
                StringBuilder Vname = new StringBuilder(256);
                StringBuilder type = new StringBuilder(256);
                bool ret = false;

                // The counter starts at 1 and gives each drive its slnum, in the order
                // Environment.GetLogicalDrives returns them.
                int _item = 1;

                foreach (string drive in Environment.GetLogicalDrives())
                {
                    uint serNo, serNoLength, flags;
                    // Drive strings come from GetLogicalDrives as root paths such as "C:\", which
                    // is the form the API takes. A drive whose call fails, for example an empty
                    // removable drive, adds no rows.
                    ret = GetVolumeInformation(drive, Vname, (uint)Vname.Capacity - 1, out serNo, out serNoLength, out flags, type, (uint)type.Capacity - 1);
                    if (ret)
                    {
                        // For a drive that answers, the drive-name row and the serial-number row
                        // come first. The serial is the raw unsigned value printed in decimal, so
                        // 305419896 stays "305419896" rather than hex.
                        _result.Add(new TerminalInfo
                        {
                            slnum = _item,
                            InfoTitle = "Dirve Name : ",
                            InfoValue = drive.ToString()
                        });
                        _result.Add(new TerminalInfo
                        {
                            slnum = _item,
                            InfoTitle = "Volume Serial No of " + drive + " : ",
                            InfoValue = serNo.ToString()
                        });

                        // The volume-name and file-system rows follow for the same slnum, so each
                        // answering drive adds four rows.
                        if (Vname != null)
                            _result.Add(new TerminalInfo
                            {
                                slnum = _item,
                                InfoTitle = "Volume Name of " + drive + " : ",
                                InfoValue = Vname.ToString()
                            });


                        if (type != null)
                            _result.Add(new TerminalInfo
                            {
                                slnum = _item,
                                InfoTitle = "FileType of " + drive + " : ",
                                InfoValue = type.ToString()
                            });


                    }
                    // ret is cleared before the next drive so a result is never carried over,
                    // although the next call overwrites it anyway.
                    ret = false;
                    // The counter moves on for every drive, failed ones included. If the first
                    // drive fails and the second answers, the first slnum in the list is 2 and 1
                    // never appears.
                    _item += 1;
                }

                return _result;
            }

        }
    }
}
