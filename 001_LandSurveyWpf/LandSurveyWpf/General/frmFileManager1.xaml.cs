/*
 * Provides a WPF control that browses and edits one remote folder tree over SFTP. It lists folders
 * and files, uploads a chosen local file, downloads a selected file into a chosen local folder,
 * and creates, renames and deletes entries. The current remote folder is held in
 * lblFolderPath.Tag, where an empty value means the share root under the server's working
 * directory; most handlers read it, and only list navigation changes it. Each operation opens its
 * own SftpClient from the connection fields, and GetDirectoryList refills lstFolder after changes,
 * tagging each item with its full remote path and marking it "DIR" or "FILE" in Uid so handlers
 * can tell folders from files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Net;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using Renci.SshNet;
using Renci.SshNet.Sftp;


namespace LandSurveyWpf.General
{
    /// <summary>
    /// Interaction logic for frmFileManager1.xaml
    /// </summary>
    public partial class frmFileManager1 : UserControl
    {
        #region "Properties"
        /// <summary>
        /// These initializers read the first entry of WpfProcessClass.AppDocsUrlList when the
        /// control is constructed, so that list must already hold an entry or construction throws.
        /// </summary>
        string ftpuser = WpfProcessClass.AppDocsUrlList[0].usernam;
        string ftppass = WpfProcessClass.AppDocsUrlList[0].passwrd;
        string ftpStr1 = WpfProcessClass.AppDocsUrlList[0].localip_ftp + "LMSSHARE/";
        string sftpStr1 = "";
        /// <summary>
        /// host, username and password feed every SftpClient built below.
        /// </summary>
        string host = WpfProcessClass.AppDocsUrlList[0].realip;
        string username = WpfProcessClass.AppDocsUrlList[0].usernam;
        string password = WpfProcessClass.AppDocsUrlList[0].passwrd;
        /// <summary>
        /// Kept as text and parsed with int.Parse on each connect; an empty string selects the
        /// SftpClient constructor without a port, and a non-numeric value throws inside whichever
        /// handler is connecting.
        /// </summary>
        string port = "22";
        /// <summary>
        /// Starts empty and is set on the first successful listing to the working directory plus
        /// folderDirectory; it then marks the top of the tree for GetDirectoryList and
        /// GetFolderPath.
        /// </summary>
        string rootdirectory = "";
        /// <summary>
        /// Relative to the server's working directory; e.g. working directory "/home/u" and ftpdir
        /// "d" give a root of "/home/u/d/LMSSHARE/".
        /// </summary>
        string folderDirectory = "/" + WpfProcessClass.AppDocsUrlList[0].ftpdir + "/LMSSHARE/";
        #endregion
        public frmFileManager1()
        {
            InitializeComponent();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // sftpStr1 is still empty here, so this lists whatever path lblFolderPath.Tag holds;
            // an empty tag makes GetDirectoryList fall back to the root folder.
            GetDirectoryList(sftpStr1 + lblFolderPath.Tag.ToString().Trim());
        }
        private void BtnLoadFileName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The limit is 5,000,000 bytes: a file of exactly 5,000,000 bytes passes, one of
                // 5,000,001 is refused.
                long fileSizeLimit = 5000000L;
                var dialog = new Microsoft.Win32.OpenFileDialog
                {
                    Title = "Select a Document",
                    Filter = "All supported documents|*.pdf;*.doc;*.xls;*.docx;*.xlsx;*.jpg;*.jpeg;*.png;*.gif|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphic (*.png)|*.png|All Files (*.*)|*.*"
                };
                // Only false, a cancelled dialog, returns early.
                if (dialog.ShowDialog() == false)
                    return;
                long fileSize = new System.IO.FileInfo(dialog.FileName).Length;
                if (fileSize > fileSizeLimit)
                {
                    // The warning replaces the box content, so no path is kept for upload.
                    txtUploadFileName.Text = "File size is more than limit 5.00 MB";
                    return;
                }
                // The full local path kept here is what BtnUpdateDocFile_Click later opens and
                // uploads.
                txtUploadFileName.Text = dialog.FileName;
                txtUploadFileName.ToolTip = dialog.FileName;
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-1: " + ex.Message.ToString(),
                     WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Rebuilds lstFolder for remote folder ftpStr2, or for the root when ftpStr2 is empty, in
        /// the order parent link, subfolders, disabled separator, files. It opens and disposes its
        /// own connection on each call, records the listed folder in sftpStr1 and, on first
        /// success, rootdirectory. Errors show a message and leave the list as filled so far.
        /// </summary>
        private void GetDirectoryList(string ftpStr2)
        {
            using var client = port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password);
            try
            {
                string folderParentPath = "";
                lstFolder.Items.Clear();
                // No parent link is added for an empty current-folder tag or when ftpStr2 equals
                // the root; before the first connect rootdirectory is still empty, so that
                // comparison only matches an empty ftpStr2.
                if (lblFolderPath.Tag.ToString().Length > 0 && ftpStr2 != rootdirectory)
                {
                    // The parent is found with or without a trailing slash: "/r/LMSSHARE/a/" is
                    // trimmed to "/r/LMSSHARE/a", then cut after its last '/' to "/r/LMSSHARE/";
                    // "/r/LMSSHARE/a" goes straight to "/r/LMSSHARE/".
                    if (ftpStr2.Length - 1 == ftpStr2.LastIndexOf('/'))
                    {
                        folderParentPath = ftpStr2.Substring(0, ftpStr2.LastIndexOf('/'));
                        folderParentPath = folderParentPath.Substring(0, folderParentPath.LastIndexOf('/') + 1);
                    }
                    else
                    {
                        folderParentPath = ftpStr2.Substring(0, ftpStr2.LastIndexOf('/') + 1);
                    }
                    // Uid "DIR" makes navigation treat this entry like a folder, so opening it
                    // lists the parent path stored in Tag.
                    ListBoxItem dirparitem = new ListBoxItem()
                    {
                        Content = "<Parent Directory>",
                        Tag = folderParentPath,
                        Uid = "DIR",
                        Name = "",
                        FontWeight = FontWeights.Bold,
                    };
                    lstFolder.Items.Add(dirparitem);
                }

                // The list is cleared and the parent link added before connecting, so a failed
                // connect leaves only that link.
                client.Connect();
                sftpStr1 = ftpStr2.Length > 0 ? ftpStr2 : client.WorkingDirectory + folderDirectory;
                // Only the first successful call sets the root; later calls keep it.
                rootdirectory = rootdirectory == "" ? client.WorkingDirectory + folderDirectory : rootdirectory;
                // The listing is walked twice so that all folders come before all files.
                IEnumerable<SftpFile> files = client.ListDirectory(sftpStr1);
                foreach (SftpFile file in files)
                {
                    if (file.IsDirectory)
                    {
                        // Tag holds the full remote path used by navigation, folder delete and
                        // rename; Content is display text only.
                        ListBoxItem dir = new ListBoxItem()
                        {
                            Content = "<Dir> " + file.Name,
                            Tag = file.FullName,
                            Uid = "DIR",
                            FontWeight = FontWeights.Bold,
                        };
                        lstFolder.Items.Add(dir);
                    }
                }
                // The separator carries Uid "DIR" and an empty Tag, so file-only handlers refuse
                // it and BtnDeleteFolder_Click and BtnGetForRename_Click stop at its empty path.
                ListBoxItem separator = new ListBoxItem()
                {
                    Content = "",
                    Tag = "",
                    Uid = "DIR",
                    Height = 5,
                    IsEnabled = false
                };
                lstFolder.Items.Add(separator);
                foreach (SftpFile file in files)
                {
                    if (!file.IsDirectory)
                    {
                        // For files Content is the bare name, which BtnDownloadDocFile_Click uses
                        // as the local file name.
                        ListBoxItem item = new ListBoxItem()
                        {
                            Content = file.Name,
                            Tag = file.FullName,
                            Uid = "FILE"
                        };
                        lstFolder.Items.Add(item);
                    }
                }
                client.Disconnect();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-3: " + ex.Message.ToString(),
                  WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Uploads the file named in txtUploadFileName into the current remote folder under its own
        /// file name after a Yes confirmation. Early returns (not connected, empty path, not Yes)
        /// leave the method at once and skip the clearing and refresh at the end; those run after a
        /// success or a caught error.
        /// </summary>
        private void BtnUpdateDocFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using var client = port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password);
                client.Connect();
                // The connection is made before the path box is checked, so an empty box still
                // costs a connect.
                if (!client.IsConnected) return;
                if (txtUploadFileName.Text.Trim().Length == 0) return;

                string orifilePath = txtUploadFileName.Text.Trim();
                string newFileName = System.IO.Path.GetFileName(orifilePath);
                string filePath = lblFolderPath.Tag.ToString();
                // An empty tag means the root: working directory plus folderDirectory.
                filePath = filePath == "" ? client.WorkingDirectory + folderDirectory : filePath;
                // Only Yes proceeds; No and Cancel both stop.
                MessageBoxResult chk = Xceed.Wpf.Toolkit.MessageBox.Show("Confirm update document/file",
                    WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (chk != MessageBoxResult.Yes)
                {
                    return;
                }
                // FileMode.Open throws if the local file is gone; the catch below reports it.
                using (var fileStream = new System.IO.FileStream(orifilePath, System.IO.FileMode.Open))
                {
                    // Changing into the target folder lets UploadFile take the bare name; e.g.
                    // "C:\docs\plan.pdf" is stored as "plan.pdf" in that folder.
                    client.ChangeDirectory(filePath);
                    client.UploadFile(fileStream, newFileName);
                }
                client.Disconnect();
                Xceed.Wpf.Toolkit.MessageBox.Show("Successfully uploaded the file " + newFileName, WpfProcessClass.AppTitle,
                       MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Member.Gen-2: " + ex.Message.ToString(),
                      WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
            txtUploadFileName.Text = "";
            txtUploadFileName.Tag = null;
            txtUploadFileName.ToolTip = null;
            // The refresh opens a new connection; the one above is already disconnected.
            GetDirectoryList(lblFolderPath.Tag.ToString().Trim());
        }
        /// <summary>
        /// Downloads the selected file into the local folder chosen by BtnLoadFolderName_Click,
        /// which is held in txtFileName.Tag, under the name shown in the list.
        /// </summary>
        private void BtnDownloadDocFile_Click(object sender, RoutedEventArgs e)
        {
            using var client = port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password);
            try
            {
                if (lstFolder.SelectedItem == null) return;
                ListBoxItem selectedItem = (ListBoxItem)lstFolder.SelectedItem;
                // Folders, the parent link and the separator (all "DIR") are refused, as is any
                // download before a local folder is chosen.
                if (selectedItem.Uid == "DIR" || txtFileName.Tag == null) return;

                string filePath = ((ListBoxItem)lstFolder.SelectedItem).Tag.ToString();
                // e.g. local folder "C:\out" and list entry "plan.pdf" give "C:\out\plan.pdf".
                string outFile = txtFileName.Tag.ToString().Trim() + "\\" +
                    selectedItem.Content.ToString();
                client.Connect();
                // File.Create creates the local file or overwrites one of the same name before the
                // transfer starts, so if the download throws, the created file stays behind.
                using (Stream fileStream = File.Create(outFile))
                {
                    client.DownloadFile(filePath, fileStream);
                }
                client.Disconnect();
                Xceed.Wpf.Toolkit.MessageBox.Show("Successfully downloaded the file " + outFile,
                   WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-1: " + ex.Message.ToString(),
                WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Turns a remote path into the breadcrumb shown in lblFolderPath: it removes every
        /// occurrence of rootdirectory, prefixes "Root&gt;" and swaps each "/" for "&gt;". With
        /// root "/r/LMSSHARE/", "/r/LMSSHARE/a/b" gives "Root&gt;a&gt;b" and the root itself gives
        /// "Root&gt;".
        /// </summary>
        private string GetFolderPath(string Url)
        {
            string folderPath = "Root>" + Url.Replace(rootdirectory, "");
            if (folderPath.Contains("/"))
            {
                folderPath = folderPath.Replace("/", ">");
            }
            return folderPath;
        }
        /// <summary>
        /// Creates a subfolder named by txtFileName in the current remote folder, then relists that
        /// folder.
        /// </summary>
        private void BtnCreateFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtFileName.Text.Trim() == "") return;
                using var client = port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password);
                // Spaces become underscores: "New Folder" becomes "New_Folder".
                string folderName = txtFileName.Text.Trim().Replace(' ', '_');
                client.Connect();
                string folderPath = lblFolderPath.Tag.ToString();
                folderPath = folderPath == "" ? client.WorkingDirectory + folderDirectory : folderPath;
                // Makes sure the path ends in '/' before the name is appended: "/r/LMSSHARE/a"
                // becomes "/r/LMSSHARE/a/".
                folderPath = folderPath.Length - 1 != folderPath.LastIndexOf('/') ? folderPath + "/" : folderPath;
                string folderPathName = folderPath + folderName;
                client.CreateDirectory(folderPathName);
                client.Disconnect();
                txtFileName.Text = "";
                // Clearing the Tag also drops the local download folder kept there, so a later
                // download needs a new folder pick.
                txtFileName.Tag = null;
                txtFileName.ToolTip = null;
                GetDirectoryList(folderPath);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-5: " + ex.Message.ToString(),
                  WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Deletes the selected remote file after a Yes confirmation; "DIR" items are refused.
        /// </summary>
        private void BtnDeleteFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using var client = port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password);
                if (lstFolder.SelectedItem == null) return;
                ListBoxItem selectedItem = (ListBoxItem)lstFolder.SelectedItem;
                if (selectedItem.Uid == "DIR") return;
                string filePath = selectedItem.Tag.ToString().Trim();
                // The bare name is only for the prompt; the delete uses the full path from Tag.
                string fileName = System.IO.Path.GetFileName(filePath);
                client.Connect();
                MessageBoxResult chk = Xceed.Wpf.Toolkit.MessageBox.Show("Confirm delete document/file\n" + fileName,
                    WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (chk != MessageBoxResult.Yes)
                {
                    return;
                }
                client.DeleteFile(filePath);
                string folderPath = lblFolderPath.Tag.ToString();
                folderPath = folderPath == "" ? client.WorkingDirectory + folderDirectory : folderPath;
                // GetDirectoryList opens its own connection for the relist; this client is
                // disposed when the try block ends.
                GetDirectoryList(folderPath);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-5: " + ex.Message.ToString(),
                  WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Removes the selected remote folder after a Yes confirmation.
        /// </summary>
        private void BtnDeleteFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using var client = port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password);
                if (lstFolder.SelectedItem == null) return;
                ListBoxItem selectedItem = (ListBoxItem)lstFolder.SelectedItem;
                if (selectedItem.Uid != "DIR") return;
                string filePath = selectedItem.Tag.ToString().Trim();
                // Stops on the separator, whose Tag is empty.
                if (filePath.Length == 0) return;

                MessageBoxResult chk = Xceed.Wpf.Toolkit.MessageBox.Show("Confirm remove directory/folder\n" + filePath,
                    WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (chk != MessageBoxResult.Yes)
                {
                    return;
                }

                // Confirmation comes before connecting, so declining opens no connection.
                client.Connect();
                client.DeleteDirectory(filePath);
                string folderPath = lblFolderPath.Tag.ToString();
                folderPath = folderPath == "" ? client.WorkingDirectory + folderDirectory : folderPath;
                client.Disconnect();
                GetDirectoryList(folderPath);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-5: " + ex.Message.ToString(),
                  WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Renames the selected entry, file or folder, to the name typed in txtUploadFileName,
        /// placed in the current remote folder; BtnGetForRename_Click fills that box with the
        /// current name for editing.
        /// </summary>
        private void BtnRenameFileFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using var client = port.Length > 0 ? new SftpClient(host, int.Parse(port), username, password) : new SftpClient(host, username, password);
                if (lstFolder.SelectedItem == null) return;
                ListBoxItem selectedItem = (ListBoxItem)lstFolder.SelectedItem;
                string filePath = selectedItem.Tag.ToString().Trim();
                string fileName = txtUploadFileName.Text.Trim();

                if (fileName.Length == 0) return;
                string folderPath = lblFolderPath.Tag.ToString().Trim();
                client.Connect();
                folderPath = folderPath == "" ? client.WorkingDirectory + folderDirectory : folderPath;
                // Same trailing-slash rule as folder creation; e.g. "/r/LMSSHARE/a" and "b.pdf"
                // give "/r/LMSSHARE/a/b.pdf".
                folderPath = folderPath.Length - 1 != folderPath.LastIndexOf('/') ? folderPath + "/" : folderPath;
                string newFilePath = folderPath + fileName;
                client.RenameFile(filePath, newFilePath);
                GetDirectoryList(folderPath);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-7: " + ex.Message.ToString(),
                  WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Hides the progress panel stkpFileInfo when an upload-completed event arrives.
        /// </summary>
        private void UploadCompletedCallback(object sender, System.Net.UploadFileCompletedEventArgs e)
        {
            stkpFileInfo.Visibility = Visibility.Collapsed;
        }
        private void UploadProgressChanged(object sender, System.Net.UploadProgressChangedEventArgs e)
        {
            stkpFileInfo.Visibility = Visibility.Visible;
            // Byte counts are shown in MB at 1,048,576 bytes per MB: 1,572,864 sent of 3,145,728
            // prints "1.50 MB of 3 MB", since "##.##" drops trailing zeros.
            txtbUploadpro.Text = string.Format("{0} uploaded {1} MB of {2} MB. {3} % complete...",
                e.UserState,
                (e.BytesSent / 1024.00 / 1024.00).ToString("0.00"),
                (e.TotalBytesToSend / 1024.00 / 1024.00).ToString("##.##"),
                e.ProgressPercentage);
        }
        /// <summary>
        /// Picks a local folder for downloads; the path goes into both Text and Tag of txtFileName,
        /// and Tag is what the download reads.
        /// </summary>
        private void BtnLoadFolderName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog()
                {
                    IsFolderPicker = true
                };
                Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult result = dialog.ShowDialog();
                if (result != Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok) return;
                txtFileName.Text = dialog.FileName;
                txtFileName.Tag = dialog.FileName;
                txtFileName.ToolTip = null;
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("FileMan-1: " + ex.Message.ToString(),
                    WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }
        /// <summary>
        /// Opening a "DIR" item, folder or parent link, makes it the current folder: its path goes
        /// into lblFolderPath.Tag, the breadcrumb into Content and ToolTip, and the list is
        /// refilled. Opening a file, once a local folder is chosen, only shows in txtFileName the
        /// local path a download would write.
        /// </summary>
        private void LstFolder_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lstFolder.SelectedItem == null) return;
            string folderPath = "";
            ListBoxItem selectedItem = (ListBoxItem)lstFolder.SelectedItem;
            if (selectedItem.Uid == "DIR")
            {
                folderPath = selectedItem.Tag.ToString().Trim();
                lblFolderPath.Tag = folderPath;
                lblFolderPath.Content = lblFolderPath.ToolTip = GetFolderPath(folderPath);
                GetDirectoryList(folderPath);
                return;
            }
            if (txtFileName.Tag == null) return;
            string folderFullPath = txtFileName.Tag.ToString().Trim();
            string fileName = selectedItem.Content.ToString();
            txtFileName.Text = folderFullPath + "\\" + fileName;
        }
        private void LstFolder_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                // The handler ignores its arguments, so nulls are passed.
                LstFolder_MouseDoubleClick(null, null);
                // Selects the first entry, which after opening a folder below the root is the
                // parent link.
                if (lstFolder.Items.Count > 0) lstFolder.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Copies the selected entry's last path segment into txtUploadFileName as the starting
        /// point for a rename; the box is cleared first, so no selection leaves it blank.
        /// </summary>
        private void BtnGetForRename_Click(object sender, RoutedEventArgs e)
        {
            txtUploadFileName.Text = "";
            if (lstFolder.SelectedItem == null) return;
            ListBoxItem selectedItem = (ListBoxItem)lstFolder.SelectedItem;
            string filePath = selectedItem.Tag.ToString().Trim();
            if (filePath.Length == 0) return;
            txtUploadFileName.Text = System.IO.Path.GetFileName(filePath);
        }
    }
}
