using System.Windows;

namespace LandSurveyWpf.General
{
    /// <summary>Splash window, shown on its own thread while the application loads; closed by LoadComplete.</summary>
    public partial class AppSplashWindow : Window, ISplashScreen
    {
        public AppSplashWindow()
        {
            InitializeComponent();
            txtAppTitle.Text = WpfProcessClass.AppTitle;
        }

        /// <summary>
        /// Invoke runs the update on the splash window's own thread, so progress can be reported
        /// from any thread.
        /// </summary>
        public void AddMessage(string message)
        {
            Dispatcher.Invoke(() => txtMessage.Text = message);
        }

        /// <summary>
        /// Ending the dispatcher stops the splash thread's message loop, which takes the window
        /// with it.
        /// </summary>
        public void LoadComplete()
        {
            Dispatcher.InvokeShutdown();
        }
    }
}
