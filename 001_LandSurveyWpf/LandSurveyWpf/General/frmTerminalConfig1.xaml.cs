/*
 * Hosts a staff lookup that fills an ID label from an auto-complete search box. The first Loaded
 * event clears the search box's context menu and runs the Find handler once to reset the fields.
 * Typing in the box queries the shared staff list and shows the matches. Find then moves the
 * chosen ID into the label and clears the selection.
 */
using LandSurveyUil;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System;
using System.Windows.Input;
using LandSurveyWpf.UserControls;
using static LandSurveyCal.AppCustomClasses;
using LandSurveyCal;
using System.Collections.ObjectModel;
using System.Linq;

namespace LandSurveyWpf.General
{
    /// <summary>
    /// Interaction logic for TerminalConfig1.xaml
    /// </summary>
    public partial class frmTerminalConfig1 : System.Windows.Controls.UserControl
    {
        List<LandSurveyCal.AppCustomClasses.ResInfCodeBook> TerminalList = new List<ResInfCodeBook>();
        uimLisGeneral uimGen1 = new uimLisGeneral();
        /// <summary>
        /// Guards the one-time setup, because WPF can raise Loaded again each time the control is
        /// re-added to the visual tree.
        /// </summary>
        bool FrmInitialized = false;

        public frmTerminalConfig1() { InitializeComponent(); }

        #region Form Events
        private void UserControl_Initialized(object sender, EventArgs e)
        {

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            if (!FrmInitialized)
            {
                FrmInitialized = true;
                //********** Search AutoComplete field **********
                this.autoUserSearch.ContextMenu.Items.Clear();
                // The handler never reads its arguments, so passing nulls is enough to reset the
                // fields.
                btnFind_Click(null, null);
            }
        }

        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            ListBoxUserList.ItemsSource = TerminalList;
            txtSignInRmrk.Text = "";
            lblHrId.Content = "";
            lblHrId.Tag = "";
            // With nothing picked, the fields stay cleared and the lookup ends here.
            if (autoUserSearch.SelectedValue == null) return;

            string UseId = autoUserSearch.SelectedValue.ToString().Trim();
            string UseName = autoUserSearch.SelectedText.Trim();
            // Clearing the selection means the next Find needs a new pick.
            autoUserSearch.SelectedValue = null;

            lblHrId.Content = AppCustomFunctions.UnicodeNumEng2Ban(UseId);
            // Tag keeps the raw ID, while Content holds the converted display form.
            lblHrId.Tag = UseId;
        }

        private void ListBoxUserList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ListBoxUserList.Items.Count == 0) return;

            int iGroupListIndex = ListBoxUserList.SelectedIndex;
            // SelectedIndex is -1 when no row is selected.
            if (iGroupListIndex < 0) return;

            string GoupDesc = TerminalList[iGroupListIndex].rescode;
        }

        /// <summary>
        /// Return or Space reuses the double-click handler, which does not read its arguments.
        /// </summary>
        private void ListBoxUserList_KeyUp(object sender, KeyEventArgs e) { if (e.Key == Key.Return || e.Key == Key.Space) ListBoxUserList_MouseDoubleClick(null, null); }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
           
        }
        #endregion Form Events



        #region AutoComplete Events

        private void autoUserSearch_PatternChanged(object sender, AutoComplete.AutoCompleteArgs args)
        {
            // An empty pattern cancels binding, so no unfiltered list appears.
            if (string.IsNullOrEmpty(args.Pattern)) args.CancelBinding = true;
            else args.DataSource = GetUserListSirdesc(args.Pattern);
        }

        private ObservableCollection<ResInfCodeBook> GetUserListSirdesc(string Pattern)
        {
            // Matches a code and description joined together, ignoring case and edge spaces. For
            // example, " AB " becomes "ab". Two fixed codes are left out, and at most 100 matches
            // are returned.
            return new ObservableCollection<ResInfCodeBook>(
                WpfProcessClass.StaffList.Where(x => (x.rescode + x.resdesc).ToLower().Trim().Contains(Pattern.ToLower().Trim()) && x.rescode != "950600801001" && x.rescode != "950600801002").Take(100)
            );
        }
        private void autoUserSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.autoUserSearch.ContextMenu.IsOpen = true;
        }
        #endregion
    }
}
