/*
 * Lets an administrator manage application sign-in users and the screens each one may use. On
 * first load it builds a permission catalog (uiObjList) from UI objects that the signed-in user
 * holds and that also appear in the app menu, groups them into module rows (uiModuleList), fills a
 * staff context menu, and loads the existing users. Selecting a user runs a sign-in query,
 * reverses the stored permission XML back into readable form, checks its company and staff code
 * against the database row, and ticks the matching entries. Saving copies the grid ticks into
 * uiObjList, turns the allowed rows plus an ID table into reversed XML bytes, and sends them with
 * the sign-in name and password. User photos are read from and written to an FTP folder keyed by
 * staff code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using LandSurveyUil;

namespace LandSurveyWpf.General
{
    /// <summary>
    /// Interaction logic for frmUserConfig1.xaml
    /// </summary>
    public partial class frmUserConfig1 : UserControl
    {
        /// <summary>
        /// Staff list with the first six characters of each description removed. It feeds the
        /// context menu and the auto-complete search, and btnFind_Click checks that a searched code
        /// is a staff member against it.
        /// </summary>
        List<ResInfCodeBook> LocalStaffList = new List<ResInfCodeBook>();

        /// <summary>
        /// Existing application users without the two fixed codes. ListBoxUserList is bound to this
        /// list, so list box positions equal indexes here.
        /// </summary>
        List<UserInterfaceAuth.AppUserList> UserList1 = new List<UserInterfaceAuth.AppUserList>();
        /// <summary>
        /// Full permission catalog for this screen. Its objallow flags hold the loaded user's ticks
        /// and are the source of the saved XML.
        /// </summary>
        List<UserInterfaceAuth.uiObjInfo> uiObjList = new List<UserInterfaceAuth.uiObjInfo>();
        /// <summary>
        /// Copies of the uiObjList entries whose module is ticked, shown in dgvPermission. Because
        /// they are copies, ticks made here reach uiObjList only through Update_uiObjList.
        /// </summary>
        List<UserInterfaceAuth.uiObjInfo> uiSubObjList = new List<UserInterfaceAuth.uiObjInfo>();
        /// <summary>
        /// One header row for each module in uiObjList that is also named in AppFormsList. Its
        /// objallow decides which modules' entries Generate_uiSubObjList copies.
        /// </summary>
        List<UserInterfaceAuth.uiObjInfo> uiModuleList = new List<UserInterfaceAuth.uiObjInfo>();

        uimLisGeneral uimGen1 = new uimLisGeneral();

        /// <summary>
        /// Loaded can fire again when the control is shown again, so this flag limits the setup to
        /// the first time.
        /// </summary>
        bool FrmInitialized = false;

        /// <summary>
        /// Appending a staff code and ".JPG" gives that user's photo path, e.g. code 123 becomes
        /// "...LMSUSERS/Uid_123.JPG". The FTP credentials below are used for both download and
        /// upload.
        /// </summary>
        string usrimgpath2 = WpfProcessClass.AppDocsUrlList[0].localip_ftp + "LMSUSERS/Uid_";
        string ftpuser = WpfProcessClass.AppDocsUrlList[0].usernam;
        string ftppass = WpfProcessClass.AppDocsUrlList[0].passwrd;

        public frmUserConfig1()
        {
            InitializeComponent();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))    ///  Do not load your code at design time.
            {
                return;
            }


        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;


            if (!FrmInitialized)
            {
                FrmInitialized = true;

                // The order matters: this fills uiObjList and uiModuleList, which
                // Generate_uiSubObjList reads next.
                ShowHideConfigurationOptions();

                Generate_uiSubObjList();

                WpfProcessClass.StaffList = null;
                WpfProcessClass.GetCompanyStaffList();
                // The menu is emptied first so it holds only items built from this fetch.
                autoUserSearch.ContextMenu.Items.Clear();

                LocalStaffList = AppCustomFunctions.CopyList(WpfProcessClass.StaffList);
                foreach (ResInfCodeBook item in LocalStaffList)
                {
                    // Substring(6) needs every description to be at least six characters long.
                    item.resdesc1 = item.resdesc1.Substring(6).Trim();

                    // IGNORE USER ID 950600801001 and 950600801002
                    // BECAUSE THEY ARE NOT SUPPOSE TO CHANGE
                    if (item.rescode == "950600801001" || item.rescode == "950600801002")
                    {
                        continue;
                    }
                    else
                    {
                        // Tag keeps the staff code so the click handler can select it in the
                        // search box.
                        MenuItem mnu = new MenuItem()
                        {
                            Header = item.resdesc1.Trim(),
                            Tag = item.rescode
                        };
                        mnu.Click += autoUserSearch_ContextMenu_MouseClick;
                        autoUserSearch.ContextMenu.Items.Add(mnu);
                    }
                }

                // At this point the search box has no value, so the call only loads the user list
                // and clears the fields.
                btnFind_Click(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the permission grid from uiObjList, copying only entries whose module row is
        /// ticked, in module order. For example, if modules A and C are ticked, the grid lists A's
        /// entries and then C's. Ticks made in the grid and not yet pushed by Update_uiObjList are
        /// lost whenever this runs.
        /// </summary>
        void Generate_uiSubObjList()
        {
            // The grid is detached before the list is cleared and refilled, then bound again
            // below.
            dgvPermission.ItemsSource = null;
            uiSubObjList.Clear();

            List<UserInterfaceAuth.uiObjInfo> uiMod = uiModuleList.FindAll(y => y.objallow == true);

            foreach (UserInterfaceAuth.uiObjInfo item in uiMod)
            {
                List<UserInterfaceAuth.uiObjInfo> uiItems = uiObjList.FindAll(x => x.moduleid == item.moduleid);
                foreach (UserInterfaceAuth.uiObjInfo item2 in uiItems)
                {
                    uiSubObjList.Add(new UserInterfaceAuth.uiObjInfo(item2.slnum, item2.moduleid, item2.uicode, item2.uitype,
                        item2.uidesc, item2.objallow, item2.fontbold));
                }
            }

            dgvPermission.ItemsSource = uiSubObjList;
            dgvPermission.SelectedIndex = 0;

        }
        private void autoUserSearch_ContextMenu_MouseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                autoUserSearch.ItemsSource = LocalStaffList;
                // btnFind_Click reads this SelectedValue to load or create the chosen user.
                autoUserSearch.SelectedValue = ((MenuItem)sender).Tag.ToString().Trim();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("UserCfg-01: " + ex.Message.ToString(), WpfProcessClass.AppTitle,
                    System.Windows.MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Keeps a UI object only if the signed-in user's authorization list has its uicode and a
        /// menu code contains its fragment. The fragment is uicode without its first four
        /// characters, cut at the first underscore, then taken after the first dot. Example:
        /// "WPF_General.frmX_Btn1" gives "General.frmX_Btn1", then "General.frmX", then "frmX".
        /// With no dot, IndexOf returns -1, so the whole part is kept.
        /// </summary>
        void ShowHideConfigurationOptions()
        {
            UserInterfaceAuth AppUIdef = new UserInterfaceAuth();
            List<string> uiCodeList = new List<string>();

            foreach (AppMenuItem mitem in WpfProcessClass.AppMenuItemList)
            {
                // Only the text before the first comma of each menu Uid is used.
                foreach (AppMenuItem mitem1 in mitem.Items)
                    uiCodeList.Add(mitem1.Uid.Split(',')[0]);
            }

            foreach (UserInterfaceAuth.uiObjInfo item in AppUIdef.uiObjInfoList)
            {
                List<UserInterfaceAuth.uiObjSignInAuth> auth = WpfProcessClass.SignedInUserAuthList.FindAll(x => x.uicode == item.uicode);

                string[] code = item.uicode.Substring(4).Split('_');
                string cod2 = code[0].Substring(code[0].IndexOf('.') + 1);

                // Contains is used, so a fragment that is part of a longer menu code also matches.
                bool match = uiCodeList.FindAll(x => x.Contains(cod2)).Count > 0;

                if (auth.Count > 0 & match)
                {
                    uiObjList.Add(new UserInterfaceAuth.uiObjInfo(item.slnum, item.moduleid, item.uicode, item.uitype, item.uidesc, item.objallow, item.fontbold));
                }
            }

            string empId = WpfProcessClass.SignedInUserList[0].rescode;
            // For users other than the two fixed codes, entries for this configuration screen are
            // dropped, so those users can neither see nor save them.
            if (!(empId == "950600801001" || empId == "950600801002"))
            {
                uiObjList = uiObjList.FindAll(x => !x.uicode.Contains("WPF_frmUserConfig1")).ToList();
            }

            uiModuleList.Clear();
            // This sentinel makes the first entry start a new module, unless that entry's moduleid
            // is this same string.
            string module = "XXXXXXXXXX";
            Int32 j = 0;
            // Each moduleid is compared only with the previous entry. Entries of one module must
            // therefore be adjacent; a module split into two runs gets two header rows.
            foreach (UserInterfaceAuth.uiObjInfo item in uiObjList)
            {
                if (module != item.moduleid)
                {
                    module = item.moduleid;

                    List<string> found = WpfProcessClass.AppFormsList.FindAll(x => x.Contains(module));
                    if (found.Count > 0)
                    {
                        j += 1;
                        // Header rows are numbered from 1 ("1.", "2.", ...), start ticked, and are
                        // drawn bold.
                        uiModuleList.Add(new UserInterfaceAuth.uiObjInfo(j.ToString("#") + ".", module, "", "", "", true, "Bold"));
                    }
                }
            }
            dgModule.ItemsSource = uiModuleList;
        }


        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            // imgPhoto2 holds the default photo.
            imgPhoto.Source = imgPhoto2.Source;

            ProcessAccessParams uiparam = uimGen1.SetParamAppUserList(WpfProcessClass.CompInfList[0].comcod, "%");

            DataSet ds = WpfProcessClass.GetLmsDataSet(uiparam, "CLASS");
            // If the query fails, the lists and fields keep their previous contents.
            if (ds == null) return;

            UserList1 = AppCustomFunctions.DataTableToList<UserInterfaceAuth.AppUserList>(ds.Tables[0]).
                FindAll(x => x.rescode != "950600801001" && x.rescode != "950600801002");

            // Names of codes that start with "9506008" are blanked. Any other name is prefixed
            // with the code from its seventh character, e.g. "123456789012" with "Name" becomes
            // "789012 - Name". Each code must have at least seven characters.
            foreach (UserInterfaceAuth.AppUserList item in UserList1)
            {
                if (item.rescode.Substring(0, 7) == "9506008")
                    item.namedsg = "";
                else
                    item.namedsg = item.rescode.Substring(6) + " - " + item.namedsg;
            }

            ListBoxUserList.ItemsSource = UserList1;

            txtPrivCopyFromID.Text = "";
            txtSignInId.Text = "";
            txtUserPass1.Password = "";
            txtUserPass1h.Password = "";
            txtSignInRmrk.Text = "";
            lblHrId.Content = "";
            lblHrId.Tag = "";
            txtHrNamDsg.Text = "";

            if (autoUserSearch.SelectedValue == null) return;

            string newcode = autoUserSearch.SelectedValue.ToString().Trim();
            string newdesc = autoUserSearch.SelectedText.Trim();
            // The search box is cleared, so the next Find only reloads unless a new staff member
            // is picked.
            autoUserSearch.SelectedValue = null;


            // A code that is not in the staff list is ignored after the reload.
            if (LocalStaffList.FindAll(x => x.rescode == newcode).Count == 0) return;

            ListBoxUserList.SelectedIndex = -1;
            if (UserList1.FindAll(x => x.rescode == newcode).Count > 0)
            {
                ShowExistingUserInfo(newcode);
                txtSignInId.Focus();

                // Finds the user's position so the matching list box row can be selected and
                // scrolled into view.
                Int32 i = 0;
                foreach (UserInterfaceAuth.AppUserList item in UserList1)
                {
                    if (item.rescode == newcode)
                    {
                        ListBoxUserList.SelectedIndex = i;
                        ListBoxUserList.ScrollIntoView(ListBoxUserList.SelectedItem);
                        break;
                    }
                    i += 1;
                }
            }
            else
            {
                // New user: the sign-in name can be typed. The label shows the converted code,
                // while Tag keeps the raw code that the save handler reads.
                txtSignInId.IsReadOnly = false;
                lblHrId.Content = AppCustomFunctions.UnicodeNumEng2Ban(newcode);
                lblHrId.Tag = newcode;
                txtHrNamDsg.Text = newdesc;
                btnUpdateUser.Focus();
            }
        }

        /// <summary>
        /// Loads one user into the form. All module and permission ticks are cleared first, so any
        /// early return leaves them unticked. Any return before the end also leaves dgvPermission
        /// empty, because Generate_uiSubObjList is only reached at the end.
        /// </summary>
        void ShowExistingUserInfo(string rescode1)
        {
            try
            {
                // DEFAULT PHOTO
                imgPhoto.Source = imgPhoto2.Source;

                dgvPermission.ItemsSource = null;
                uiSubObjList.Clear();

                foreach (UserInterfaceAuth.uiObjInfo mitem in uiModuleList)
                    mitem.objallow = false;

                dgModule.Items.Refresh();


                List<UserInterfaceAuth.AppUserList> ulist = UserList1.FindAll(x => x.rescode == rescode1);
                if (ulist.Count == 0) return;

                lblHrId.Content = AppCustomFunctions.UnicodeNumEng2Ban(ulist[0].rescode);
                lblHrId.Tag = ulist[0].rescode;
                txtSignInId.Text = ulist[0].signinnam;
                txtHrNamDsg.Text = ulist[0].namedsg;
                txtSignInId.IsReadOnly = true;
                txtUserPass1.Password = "";
                // The hidden box keeps the stored encoded password, which is saved unchanged when
                // the visible box is left empty.
                txtUserPass1h.Password = ulist[0].userpass;
                txtSignInRmrk.Text = ulist[0].userrmrk.Trim();
                autoUserSearch.SelectedValue = null;

                string local_comnam = System.Environment.MachineName.ToString().Trim().ToUpper();

                foreach (UserInterfaceAuth.uiObjInfo witem in uiObjList)
                    witem.objallow = false;
                dgvPermission.Items.Refresh();

                string newpassword = "";
                string local_pctime = "";

                // Runs the sign-in query with the user's stored name and password, an empty new
                // password and an empty time. Table 0 supplies comcod and rescode, and table 1
                // holds the permission bytes.
                ProcessAccessParams uiparam = uimGen1.SetParamSignIn(WpfProcessClass.CompInfList[0].comcod, ulist[0].signinnam, ulist[0].userpass,
                     local_comnam, newpassword, local_pctime);

                DataSet ds = WpfProcessClass.GetLmsDataSet(uiparam, "CLASS");
                if (ds == null) { Xceed.Wpf.Toolkit.MessageBox.Show(WpfProcessClass.DatabaseErrorInfoList[0].errormessage, WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK); return; }
                else if (ds.Tables[0].Rows.Count == 0) return;

                // to ensure the xml data did not know to out side source
                string dbcomcod = ds.Tables[0].Rows[0]["comcod"].ToString().Trim();
                string dbHrcode = ds.Tables[0].Rows[0]["rescode"].ToString().Trim();

                // The photo is loaded before the permission checks, so it shows even for users
                // with no stored permissions.
                GetUserPhotoFromFTP(ulist[0].rescode);

                // A null value means nothing has been saved, and all ticks stay cleared.
                if (ds.Tables[1].Rows[0]["perdesc"] is DBNull) return;

                // authorization data
                string resXML = System.Text.Encoding.Default.GetString((byte[])ds.Tables[1].Rows[0]["perdesc"]);
                // REVERSING STRING XML
                char[] charArray = resXML.ToCharArray();
                Array.Reverse(charArray);
                string resXMLrev = new string(charArray);

                DataSet ds2 = new DataSet();

                StringReader sr = new StringReader(resXMLrev);
                // Tables[0] is tblAuth and Tables[1] is tblAuthID, in the order the save path
                // added them.
                ds2.ReadXml(sr);

                // to ensure the xml data did not know to out side source
                string xmlcomcod = ds2.Tables[1].Rows[0]["comcod"].ToString().Trim();
                string xmlHrcode = ds2.Tables[1].Rows[0]["rescode"].ToString().Trim();

                // If the stored company or staff code differs from the database row, the form
                // stays unticked.
                if (!(dbcomcod == xmlcomcod && dbHrcode == xmlHrcode)) return;

                DataView uiview = ds2.Tables[0].DefaultView;
                uiview.RowFilter = "objallow=True";
                DataTable uitab = uiview.ToTable();

                if (uitab.Rows.Count == 0) return;

                foreach (UserInterfaceAuth.uiObjInfo witem in uiObjList)
                {
                    // Each catalog entry is matched to stored rows by trimmed moduleid and uicode.
                    // Stored rows with no matching catalog entry are ignored.
                    DataRow[] m = uitab.Select("moduleid='" + witem.moduleid.Trim() + "' and uicode='" + witem.uicode.Trim() + "'");
                    if (m.Length != 0) witem.objallow = true;
                }

                // A module is ticked when at least one of its entries is allowed, so the
                // regenerated grid shows only modules that have grants.
                foreach (UserInterfaceAuth.uiObjInfo mitem in uiModuleList)
                {
                    List<UserInterfaceAuth.uiObjInfo> witem = uiObjList.FindAll(x => x.moduleid == mitem.moduleid && x.objallow);
                    mitem.objallow = witem.Count > 0;
                }

                dgModule.Items.Refresh();

                Generate_uiSubObjList();

            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("UserCfg-02: " + ex.Message.ToString(), WpfProcessClass.AppTitle,
                    System.Windows.MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Downloads the JPG for the code from the FTP folder and shows it. Any failure, such as a
        /// missing file, is ignored, which leaves the default photo the caller set.
        /// </summary>
        void GetUserPhotoFromFTP(string hccode)
        {
            try
            {
                string usrimgpath = usrimgpath2 + hccode + ".JPG";
                using (WebClient client = new WebClient())
                {
                    client.Credentials = new NetworkCredential(ftpuser, ftppass);

                    byte[] response = client.DownloadData(usrimgpath);
                    var ms = new MemoryStream(response);

                    var img = new BitmapImage();
                    img.BeginInit();
                    img.StreamSource = ms;
                    img.EndInit();

                    imgPhoto.Source = img;
                }
            }
            catch (Exception)
            {
            }


        }

        private void btnCopyPrivilege_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Saves the form's user. It rejects the signed-in user's own code and checks lengths, then
        /// picks ADDNEW or EDITEXIST and sends the name, the encoded password and the permission
        /// XML.
        /// </summary>
        private void btnUpdateUser_Click(object sender, RoutedEventArgs e)
        {
            string hrcode = lblHrId.Tag.ToString().Trim();

            if (WpfProcessClass.SignedInUserList[0].rescode == hrcode)
            {
                MessageBox.Show("You are not authorized to change your own privileges", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }

            // This must run before the XML is built, because it copies the grid's ticks into
            // uiObjList. Entries of unticked modules keep their existing objallow and are still
            // saved if they were allowed.
            Update_uiObjList();

            string uiuser = txtSignInId.Text.Trim().ToUpper();
            string uipass1 = txtUserPass1.Password.Trim();
            string uipass2 = txtUserPass1h.Password.Trim();

            // A code already in UserList1 means an edit; any other code is added.
            string transactionType = UserList1.FindAll(x => x.rescode == hrcode).Count > 0 ? "EDITEXIST" : "ADDNEW";

            // The staff code needs at least 12 characters and the sign-in name at least 4. When no
            // user is loaded, Tag is "", so its length of 0 fails here.
            if (hrcode.Length < 12 || uiuser.Length < 4)
            {
                MessageBox.Show("Does not meet the requirements of SignIn Name or Password", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            else if ((transactionType.Contains("ADDNEW") || (transactionType.Contains("EDITEXIST") && uipass1.Length > 0)) &&
                (uipass1.Length < 4 || uipass1.Length > 10))
            {
                MessageBox.Show("Password length must be 4 to 10 characters", WpfProcessClass.AppTitle, 
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }

            // A new password is encoded together with the uppercased sign-in name, e.g. "ABCD" +
            // "pass1".
            string uipass = uipass1.Length == 0 ? uipass2 : AppCustomFunctions.EncodePassword(uiuser + uipass1);
            string uiremark = txtSignInRmrk.Text.Trim().ToUpper();

            dgvPermission.Items.Refresh();

            // Keeps the allowed rows and drops slnum, uidesc and uitype. moduleid, uicode and
            // objallow must remain, because ShowExistingUserInfo filters and matches on them.
            DataTable dt2 = AppCustomFunctions.ListToDataTable(uiObjList);
            DataView dv = dt2.DefaultView;
            dv.RowFilter = "objallow=True";
            DataTable dtresult = dv.ToTable();

            byte[] xmlstr = null;
            // With no allowed rows, xmlstr stays null and is sent as null.
            if (dtresult.Rows.Count > 0)
            {
                // store tblID and tblAuth list into single xml format
                dtresult.TableName = "tblAuth";
                dtresult.Columns.Remove("slnum");
                dtresult.Columns.Remove("uidesc");
                dtresult.Columns.Remove("uitype");

                // This ID table lets ShowExistingUserInfo check that the stored bytes belong to
                // this company and staff code.
                DataTable dtid = new DataTable("tblAuthID");
                dtid.Columns.Add("comcod", typeof(string));
                dtid.Columns.Add("rescode", typeof(string));
                dtid.Rows.Add(new object[] { WpfProcessClass.CompInfList[0].comcod, hrcode });

                DataSet ds = new DataSet("DsAuth");
                ds.Tables.Add(dtresult);
                ds.Tables.Add(dtid);

                // The XML text is reversed and encoded with the default encoding, mirroring the
                // decode in ShowExistingUserInfo.
                char[] charArray = ds.GetXml().ToCharArray();
                Array.Reverse(charArray);

                string str = new string(charArray);
                xmlstr = System.Text.Encoding.Default.GetBytes(str);
            }

            ProcessAccessParams uiparam = uimGen1.SetParamUpdateUserInf(WpfProcessClass.CompInfList[0].comcod, transactionType, hrcode, uiuser, uipass, uiremark, xmlstr);
            DataSet ds2 = WpfProcessClass.GetLmsDataSet(uiparam, "CLASS");
            if (ds2 == null)
            {
                MessageBox.Show("Could not update recommended change", WpfProcessClass.AppTitle, 
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            else if (ds2.Tables[0].Rows.Count == 0)
            {
                MessageBox.Show("Could not update recommended change", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }

            // Only ADDNEW changes UserList1, appending the next serial so the list updates without
            // a reload. Edits to an existing user are not copied into its list entry.
            if (transactionType.Contains("ADDNEW"))
                UserList1.Add(new UserInterfaceAuth.AppUserList()
                {
                    rescode = hrcode,
                    userpass = uipass,
                    namedsg = txtHrNamDsg.Text.Trim(),
                    signinnam = uiuser,
                    slnum = (UserList1.Count() + 1).ToString() + ".",
                    userrmrk = uiremark
                });

            ListBoxUserList.Items.Refresh();

            // An audit entry is written only when the log level is above zero.
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", 
                    "অ্যাপ্লিকেশন ব্যবহারকারী " +  uiuser + " [" + hrcode + "] -এর অনুমতির তথ্য সংরক্ষণ করা হয়েছে।", null);
            
            MessageBox.Show("অনুমতির তথ্য সঠিকভাবে সংরক্ষণ করা হয়েছে", WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// Copies each grid row's tick to the catalog entry with the same module and code. Every
        /// grid row was copied from uiObjList, so uiupd[0] exists.
        /// </summary>
        void Update_uiObjList()
        {
            foreach (UserInterfaceAuth.uiObjInfo item in uiSubObjList)
            {
                List<UserInterfaceAuth.uiObjInfo> uiupd = uiObjList.FindAll(x => x.moduleid == item.moduleid && x.uicode == item.uicode);
                uiupd[0].objallow = item.objallow;
            }
        }

        private void ListBoxUserList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ListBoxUserList.Items.Count == 0) return;

            int newindex = ListBoxUserList.SelectedIndex;
            if (newindex < 0) return;

            // The list box is bound to UserList1, so the selected index is also the UserList1
            // index.
            string hrcode = UserList1[newindex].rescode;
            ShowExistingUserInfo(hrcode);

        }

        private void ListBoxUserList_KeyUp(object sender, KeyEventArgs e)
        {
            // The double-click handler ignores its arguments, so it can be reused here with nulls.
            if (e.Key == Key.Return || e.Key == Key.Space) ListBoxUserList_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Tag "None" means the next double-click ticks every visible permission row and sets Tag
        /// to "Allow"; the following double-click clears them all and sets Tag back.
        /// </summary>
        private void lblHeaderAllow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string uiallow = lblHeaderAllow.Tag.ToString();
            foreach (UserInterfaceAuth.uiObjInfo item in uiSubObjList)
                item.objallow = (uiallow == "None");

            if (dgvPermission.Items.Count > 0)
            {
                dgvPermission.SelectedIndex = 0;
                dgvPermission.ScrollIntoView(dgvPermission.Items[0]);
            }

            dgvPermission.Items.Refresh();
            lblHeaderAllow.Tag = uiallow == "None" ? "Allow" : "None";
        }

        /// <summary>
        /// Applies the same toggle to module rows and then rebuilds the permission grid. Ticking
        /// all modules shows every entry; clearing them empties the grid.
        /// </summary>
        private void lblHeaderAllModule_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string uiallow = lblHeaderAllModule.Tag.ToString();
            foreach (UserInterfaceAuth.uiObjInfo item in uiModuleList)
                item.objallow = (uiallow == "None");

            if (dgModule.Items.Count > 0)
            {
                dgModule.SelectedIndex = 0;
                dgModule.ScrollIntoView(dgModule.Items[0]);
            }
            dgModule.Items.Refresh();
            lblHeaderAllModule.Tag = uiallow == "None" ? "Allow" : "None";
            Generate_uiSubObjList();
        }

        private void chkModule_Click(object sender, RoutedEventArgs e)
        {
            Generate_uiSubObjList();
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
        }

        private void autoUserSearch_PatternChanged(object sender, global::LandSurveyWpf.UserControls.AutoComplete.AutoCompleteArgs args)
        {
            // An empty pattern cancels binding instead of listing all staff.
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetUserListSirdesc(args.Pattern);

        }

        /// <summary>
        /// Matches the code plus the full resdesc without regard to case, leaves out the two fixed
        /// codes, and returns at most 100 matches. The lambda's second parameter is the element
        /// index and is not used.
        /// </summary>
        private ObservableCollection<ResInfCodeBook> GetUserListSirdesc(string Pattern)
        {
            return new ObservableCollection<ResInfCodeBook>(LocalStaffList.Where((x, match) =>
                (x.rescode + x.resdesc).ToLower().Trim().Contains(Pattern.ToLower().Trim()) &&
                    x.rescode != "950600801001" && x.rescode != "950600801002").Take(100));
        }

        private void autoUserSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            autoUserSearch.ContextMenu.IsOpen = true;
        }

        private void MnuPhoto_Click(object sender, RoutedEventArgs e)
        {
            // Photo actions run only when a user is loaded; the menu item's Name selects the
            // action.
            if (txtHrNamDsg.Text.Trim().Length == 0) return;

            string mtag = ((MenuItem)sender).Name.ToString();
            switch (mtag)
            {
                case "mnuAddPhoto":
                    SelectUserPhotoFile();
                    break;

                case "mnuSavePhoto":
                    SaveUserPhotoToFile();
                    break;

                case "mnuRemovePhoto":
                    imgPhoto.Source = imgPhoto2.Source;
                    break;
            }
        }

        /// <summary>
        /// Writes the current photo as PNG data into a temp file (with a ".JPG" name) and uploads
        /// it with FTP STOR to the user's photo path. The finally block deletes the temp file
        /// whether the upload succeeds or fails.
        /// </summary>
        private void SaveUserPhotoToFile()
        {
            string hrcode = lblHrId.Tag.ToString().Trim();
            if (hrcode.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("ছবি সম্পর্কিত পর্যাপ্ত তথ্য দেওয়া হয় নাই।\nপর্যাপ্ত তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।",
                    WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
            else
            {
                string usrimgpath = usrimgpath2 + hrcode + ".JPG";
                // Random suffix from 10000 to 99998 keeps temp file names apart between saves.
                Int32 ranindex = new Random().Next(10000, 99999);
                string fpath = System.Environment.GetEnvironmentVariable("TEMP") + "\\USR" + hrcode + ranindex.ToString() + ".JPG";

                // PROCESS FOR SAVING USER IMAGE FROM USER CONTROLLER
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create((BitmapSource)imgPhoto.Source));

                using (var filestream = new FileStream(fpath, FileMode.Create))
                {
                    encoder.Save(filestream);
                }

                //  PROCESS FOR SAVING USER IMAGE FILE FROM FILE TO FTP 
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Credentials = new NetworkCredential(ftpuser, ftppass);
                        client.UploadFile(new Uri(usrimgpath), "STOR", @fpath);
                    }
                }
                catch (Exception ex)
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show("UserCfg-03: " + ex.Message.ToString(), WpfProcessClass.AppTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }
                finally
                {
                    File.Delete(fpath);
                }

                Xceed.Wpf.Toolkit.MessageBox.Show("ছবি সঠিকভাবে সংরক্ষণ করা হয়েছে, ধন্যবাদ।",
                   WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Lets the user pick an image and shows it without uploading; mnuSavePhoto does the
        /// upload. Files over 500000 bytes are rejected with no message.
        /// </summary>
        private void SelectUserPhotoFile()
        {
            try
            {
                Int64 maxsize = 500000;    // 500kb

                // Create OpenFileDialog 
                OpenFileDialog dlg = new OpenFileDialog
                {
                    Title = "Select an image file",
                    Filter =
                        "All supported images|*.jpg;*.jpeg;*.png;*.gif|" +
                        "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|" +
                        "Portable Network Graphic (*.png)|*.png"
                };

                // Launch OpenFileDialog by calling ShowDialog method 
                bool? result = dlg.ShowDialog();
                if (result == false) return;

                string fileext = Path.GetExtension(dlg.FileName).ToUpper();
                Int64 fsize = new FileInfo(dlg.FileName).Length;
                if (fsize > maxsize)
                {
                    return;
                }

                using System.Drawing.Bitmap im = new System.Drawing.Bitmap(dlg.FileName);

                System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Bitmap));
                // The Bitmap is converted to bytes by its type converter, then sent through a
                // Base64 round trip that returns the same bytes for the BitmapImage stream.
                string xstring = Convert.ToBase64String((byte[])tc.ConvertTo(im, typeof(byte[])));

                byte[] bytes2 = Convert.FromBase64String(xstring);
                var ms = new MemoryStream(bytes2);

                var img = new BitmapImage();
                img.BeginInit();
                img.StreamSource = ms;
                img.EndInit();

                imgPhoto.Source = img;

            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Map.Inf.Gen-2: " + ex.Message.ToString(), WpfProcessClass.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }

        }

    }
}
