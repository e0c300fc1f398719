/*
 * Hosts a given UserControl in its own window, titled with the application title plus the first
 * comma-separated part of the control's Tag; for example, Tag "Area list,General" gives "AppTitle
 * - Area list".
 */
using System.Windows;
using System.Windows.Controls;

namespace LandSurveyWpf.General
{
    /// <summary>A separate window showing one screen (or any element added to UcGrid1).</summary>
    public partial class AppChildWindow : Window
    {
        public AppChildWindow()
        {
            InitializeComponent();
            Title = WpfProcessClass.AppTitle;
        }

        public AppChildWindow(UserControl uc1, string frmTag, string frmTag2) : this()
        {
            if (uc1.Tag != null && uc1.Tag.ToString().Length > 0)
                Title = WpfProcessClass.AppTitle + " - " + uc1.Tag.ToString().Split(',')[0];
            UcGrid1.Children.Add(uc1);
        }
    }
}
