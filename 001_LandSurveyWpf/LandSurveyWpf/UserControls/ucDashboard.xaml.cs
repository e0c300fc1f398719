using System.Windows.Controls;

namespace LandSurveyWpf.UserControls
{
    /// <summary>The main window's dashboard: tvMenu1 holds the signed-in user's menu.</summary>
    public partial class ucDashboard : UserControl
    {
        public ucDashboard()
        {
            // Creates tvMenu1; the menu can only be filled after this.
            InitializeComponent();
        }
    }
}
