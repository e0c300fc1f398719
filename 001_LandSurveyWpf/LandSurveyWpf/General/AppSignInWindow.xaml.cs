/*
 * Closes the splash screen once loaded, then checks the typed name and password through
 * WpfProcessClass.GetSignedInUserList, which reports back through the shared SignedInUserList and
 * DatabaseErrorInfoList fields. An empty field, a database error or an unknown user each keep this
 * window open; only a found user opens AppMainWindow and closes this window.
 */
using System;
using System.Windows;
using LandSurveyCal;

namespace LandSurveyWpf.General
{
    /// <summary>
    /// Sign-in: the name and the password (encoded as frmUserConfig1 stores it) are checked by the service;
    /// on success the sign-in is logged and the main window opens.
    /// </summary>
    public partial class AppSignInWindow : Window
    {
        private string startParm1;

        public AppSignInWindow(string startParm, string windowStyle)
        {
            InitializeComponent();
            startParm1 = startParm;
            // windowStyle must be the name of a WindowStyle member, such as "None" or
            // "SingleBorderWindow", because Enum.Parse throws on any other text.
            WindowStyle = (WindowStyle)Enum.Parse(typeof(WindowStyle), windowStyle);
            Title = WpfProcessClass.AppTitle + " - সাইন-ইন";
            txtAppTitle.Text = WpfProcessClass.AppTitle;
            txtCompName.Text = WpfProcessClass.CompInfList[0].comnam;
            txtVersion.Text = "সংস্করণ : " + AppCustomFunctions.UnicodeNumEng2Ban(WpfProcessClass.AppVersion);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadComplete shuts down the splash window's dispatcher, and clearing the field keeps
            // a later Loaded from calling it again; Activate then brings this window to the front.
            App.splashScreen?.LoadComplete();
            App.splashScreen = null;
            Activate();
        }

        private void BtnSignIn_Click(object sender, RoutedEventArgs e)
        {
            string signInName1 = txtSignInName.Text.Trim().ToUpper();
            string password1 = txtPassword.Password.Trim();
            if (signInName1.Length == 0 || password1.Length == 0)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("সাইন-ইন নাম ও পাসওয়ার্ড দিন।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                return;
            }
            string terminalID1 = Environment.MachineName.Trim().ToUpper();
            // Reset before the call so that a list left from an earlier attempt cannot count as
            // success.
            WpfProcessClass.SignedInUserList = null;
            // The name is upper-cased first, so it matches however it is typed, and the encoded
            // value depends on name and password together.
            WpfProcessClass.GetSignedInUserList(signInName1, AppCustomFunctions.EncodePassword(signInName1 + password1), terminalID1);
            if (WpfProcessClass.DatabaseErrorInfoList != null)
            {
                WpfProcessClass.ShowDatabaseErrorMessage(WpfProcessClass.DatabaseErrorInfoList[0].errormessage);
                return;
            }
            if (WpfProcessClass.SignedInUserList == null)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("সাইন-ইন নাম অথবা পাসওয়ার্ড সঠিক নয়।\nসঠিক তথ্য দিয়ে পুনরায় চেষ্টা করুণ, ধন্যবাদ।", WpfProcessClass.AppTitle, MessageBoxButton.OK, MessageBoxImage.Stop, MessageBoxResult.OK);
                txtPassword.Clear();
                txtPassword.Focus();
                return;
            }
            if (WpfProcessClass.AppUserLogLevel > 0)
                WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", "সঠিকভাবে সাইন-ইন হয়েছে।", null);

            AppMainWindow mainWindow1 = new AppMainWindow("LandSurvey");
            Application.Current.MainWindow = mainWindow1;
            mainWindow1.Show();
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
