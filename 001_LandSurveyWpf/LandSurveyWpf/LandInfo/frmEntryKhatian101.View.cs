using System;
using System.Windows;
using System.Windows.Controls;

namespace LandSurveyWpf.LandInfo
{
    public partial class frmEntryKhatian101 : UserControl
    {
        // The view (frmEntryKhatian101.xaml) has no x:Class, because frmEntryKhatian101.Controls.cs declares the element fields itself:
        // it is loaded into this control (its content, resources and names), then ConnectControls() finds the elements and wires their events.
        private void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/LandSurveyWpf;component/LandInfo/frmEntryKhatian101.xaml", UriKind.Relative));
            ConnectControls();
        }
    }
}
