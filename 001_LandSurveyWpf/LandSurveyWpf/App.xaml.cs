/*
 * Starts the application by reading the app configuration and, when VersionType is "0", showing a
 * splash window on a separate STA thread before WPF startup continues. It then loads company,
 * document-URL and staff data. If the last query failed it shows the error and exits; otherwise it
 * loads area data and opens the sign-in window. The splash thread and the UI thread share the
 * splash window through the static splashScreen field.
 */
using System;
using System.Windows;
using static LandSurveyWpf.WpfProcessClass;
using LandSurveyWpf.General;
using System.Threading;
using System.Windows.Threading;

namespace LandSurveyWpf
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Assigned on the splash thread before ResetSplashCreated is signalled, so it is already
        /// set when OnStartup resumes; it stays null when no splash is shown.
        /// </summary>
        public static ISplashScreen splashScreen;

        private ManualResetEvent ResetSplashCreated;
        private Thread SplashThread;
        private string startParm;

        protected override void OnStartup(StartupEventArgs e)
        {
            string[] arguments = Environment.GetCommandLineArgs();
            startParm = arguments.Length > 1 ? arguments[1] : "NOTHING";

            startParm = "landsurvey"; 
            // Runs before base.OnStartup raises the Startup event, so AppComCode and VersionType
            // are already set from config by the time any Startup handler runs.
            GetAppConfigInfo();

            if (WpfProcessClass.VersionType == "0")
            {
                this.ResetSplashCreated = new ManualResetEvent(false);

                SplashThread = new Thread(new ThreadStart(ShowSplash));
                SplashThread.SetApartmentState(ApartmentState.STA);
                SplashThread.IsBackground = true;
                SplashThread.Name = "Splash Screen";
                SplashThread.Start();
                // Blocks the UI thread until ShowSplash has built the window and published it in
                // splashScreen.
                ResetSplashCreated.WaitOne();
            }

            base.OnStartup(e);
        }

        void ShowSplash()
        {
            AppSplashWindow splashWindow = new AppSplashWindow();
            splashWindow.AddMessage("অ্যাপ্লিকেশনটি চালু হচ্ছে, দয়া করে অপেক্ষা করুণ।");
            App.splashScreen = splashWindow;
            splashWindow.Show();
            ResetSplashCreated.Set();
            // Runs a message loop on the splash thread so its window stays responsive; because the
            // thread is a background thread, it does not keep the process alive at exit.
            System.Windows.Threading.Dispatcher.Run();
        }

        void App_Startup(object sender, StartupEventArgs e)
        {          
            MessageBoxManager.SetBanglaMessageBox();          
            WpfProcessClass.GetCompanyInfoList();
            if (CompInfList != null)
            {
                WpfProcessClass.GetAppDocsUrlInfo();
                WpfProcessClass.GetCompanyStaffList();
            }
            // GetLmsDataSet resets DatabaseErrorInfoList at the start of every call, so this
            // reflects only the most recent query made above.
            if (DatabaseErrorInfoList != null)
            {
                ShowDatabaseErrorMessage(DatabaseErrorInfoList[0].errormessage);
                Environment.Exit(0);
            }
            else
            {
                WpfProcessClass.GetDivisionDistrictThanaList();               
                AppSignInWindow tabWindow = new AppSignInWindow(startParm, "SingleBorderWindow");             
                    if (!tabWindow.IsVisible)
                    {
                        tabWindow.Show();

                    }
                    tabWindow.WindowState = WindowState.Normal;
                    tabWindow.Activate();
                    tabWindow.Focus();            
            }
        }


    }
}
