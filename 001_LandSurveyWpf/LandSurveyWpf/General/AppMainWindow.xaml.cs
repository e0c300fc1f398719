/*
 * Runs the main shell of the application after sign-in. It shows the user's details and a clock,
 * builds one context menu from the common menu item list (filtered against
 * WpfProcessClass.AppFormsList), and copies that menu into a tree on the dashboard control. Picks
 * from the menu or the tree all go through MenuItemsClick, which creates the named user control
 * through WpfProcessClass and shows it either as a closable tab or in an owned, animated child
 * window. The content grid is zoomed by one scale transform, driven both by a slider and by window
 * resizing. Window_Loaded does all setup in a fixed order, and closing asks for confirmation
 * before shutting the whole application down.
 */
using LandSurveyCal;
using static LandSurveyCal.AppCustomClasses;
using LandSurveyDal;
using LandSurveyUil;
using LandSurveyWpf.General;
using LandSurveyWpf.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Xceed.Wpf.Toolkit;

namespace LandSurveyWpf.General
{
    /// <summary>
    /// Interaction logic for AppMainWindow.xaml
    /// </summary>
    public partial class AppMainWindow : Window
    {
        /// <summary>
        /// Makes Window_Loaded do its setup only once, so timer handlers, menus and the class
        /// handler are not added a second time if Loaded is raised again.
        /// </summary>
        private bool FrmInitialized = false;
        /// <summary>
        /// Keeps the header clock current; Window_Loaded sets its interval and Tick handler.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer1 = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// TabItemIndex1 numbers new tabs and goes back to 1 when only the dashboard tab is left.
        /// TabItemIndex1p is the selected index that TabUcGrid1_SelectionChanged last acted on; -1
        /// forces that handler to run again.
        /// </summary>
        private int TabItemIndex1 = 1, TabItemIndex1p = -1;
        /// <summary>
        /// Hold the form name and the two tag parts found by the latest menu choice. They persist
        /// between clicks, so if a choice matches no form name, the values from the previous choice
        /// are used.
        /// </summary>
        private string uc1Name = "Nothing", frmTag = "Nothing", frmTag2 = "Nothing";
        /// <summary>
        /// GenAppMenuItem replaces this list, and the same list object is also published as
        /// WpfProcessClass.AppMenuItemList.
        /// </summary>
        private List<AppMenuItem> MenuItemList = new List<AppMenuItem>();
        //
        private double psWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
        /// <summary>
        /// Primary screen size, read once when the window is built. It picks the zoom presets in
        /// Window_Loaded and sets the window size in Window_StateChanged.
        /// </summary>
        private double psHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
        private double vsWidth = System.Windows.SystemParameters.VirtualScreenWidth;
        private double vsHeight = System.Windows.SystemParameters.VirtualScreenHeight;

        /// <summary>
        /// Width and height recorded on the first Window_SizeChanged call, used as the zoom
        /// baseline; 0 means no baseline has been taken yet.
        /// </summary>
        private double XpValue = 0, YpValue = 0;
        //
        private string ModuleOption1 = "Nothing";
        /// <summary>
        /// Built from the first entry of WpfProcessClass.AppDocsUrlList when the window is
        /// constructed, so that list must hold an entry before any AppMainWindow is created. The
        /// user code and ".JPG" are appended for each download.
        /// </summary>
        private string usrimgpath2 = WpfProcessClass.AppDocsUrlList[0].localip_ftp + "LMSUSERS/Uid_";
        private string ftpuser = WpfProcessClass.AppDocsUrlList[0].usernam, ftppass = WpfProcessClass.AppDocsUrlList[0].passwrd;
        /// <summary>
        /// Leaves ModuleOption1 as "Nothing", and that value is passed to GetCommonMenuItemList
        /// when the menu is built.
        /// </summary>
        public AppMainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores ModuleOption, which GenAppMenuItem later passes to
        /// WpfProcessClass.GetCommonMenuItemList to get the menu entries.
        /// </summary>
        public AppMainWindow(string ModuleOption = "")
        {
            InitializeComponent();
            ModuleOption1 = ModuleOption;
        }
        //
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer this stops everything below: the signed-in user lists are never read
            // and the timer never starts.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            if (FrmInitialized) return;
            FrmInitialized = true;
            //
            timer1.Interval = TimeSpan.FromSeconds(30);
            // Ticks every 30 seconds. The direct timer1_Tick call further down fills the clock at
            // once instead of waiting for the first tick.
            timer1.Tick += timer1_Tick;
            timer1.Start();
            //
            var StaffInfo = WpfProcessClass.StaffList.FindAll(x => x.rescode == (WpfProcessClass.SignedInUserList[0].rescode));
            // SignedInUserList needs at least one entry. The tooltip shows the staff description
            // when the user's rescode is found in StaffList, and otherwise the user name.
            lblSignInNam.Content = WpfProcessClass.SignedInUserList[0].signinnam.ToString();
            lblSignInNam.ToolTip = (StaffInfo == null || StaffInfo.Count == 0) ? WpfProcessClass.SignedInUserList[0].username.ToString() : StaffInfo[0].resdesc.Trim();

            // The session ID digits go through UnicodeNumEng2Ban before display, the same
            // conversion used for tab numbers.
            lblSessionId.Content = AppCustomFunctions.UnicodeNumEng2Ban(WpfProcessClass.SignedInUserList[0].sessionID.ToString());
            lblTeminalId.Content = WpfProcessClass.SignedInUserList[0].terminalID.ToString();
            //
            AddContextMenu();
            // Must run after AddContextMenu, because it copies the items of the menu that
            // AddContextMenu has just attached to btnRALNELIN.
            AddDashBoardMenu();
            timer1_Tick(null, null);
            // Registered as a class handler on Window, so pressing Enter to move to the next field
            // works in every window of the application, including child windows.
            EventManager.RegisterClassHandler(typeof(Window), UIElement.PreviewKeyUpEvent, new KeyEventHandler(Window_PreviewKeyUp));
            //
            if (psWidth < 900)
            {
                // Zoom presets depend on primary screen width. The wide checks run from 3000
                // downwards, so each width falls into exactly one band. For example, a 1366-pixel
                // screen fails the first five tests and gets the 0.7–1.5 range, starting at 0.95.
                // Narrow screens also hide the contact panel and shrink the title image.
                slider1.Minimum = 0.5; slider1.Maximum = 0.7; slider1.Value = 0.55;
                stkpContact.Visibility = Visibility.Collapsed;
                imgClTitle.Width = 250;
            }
            else if (psWidth < 1200)
            {
                slider1.Minimum = 0.5; slider1.Maximum = 1; slider1.Value = 0.78;
                stkpContact.Visibility = Visibility.Collapsed;
                imgClTitle.Width = 450;
            }
            else if (psWidth > 3000)
            {
                //4k full Screen-----------
                slider1.Minimum = 1.2; slider1.Maximum = 2; slider1.Value = 1.6;
            }
            else if (psWidth > 1900)
            {
                //full Screen-----------
                slider1.Minimum = 1; slider1.Maximum = 1.5; slider1.Value = 1.4;
            }
            else if (psWidth > 1600)
            {
                slider1.Minimum = 0.9; slider1.Maximum = 1.5; slider1.Value = 1.2;
            }
            else
            {
                slider1.Minimum = 0.7; slider1.Maximum = 1.5; slider1.Value = 0.95;
            }

            // Records the current size as the zoom baseline, so the scale applied here is 0.95 in
            // both directions. This normally replaces the scale the slider preset has just set.
            Window_SizeChanged(null, null);
        }
        /// <summary>
        /// Downloads the user's photo named by hccode with the stored credentials and shows it in
        /// imgSignInUser.
        /// </summary>
        private void GetUserPhotoFromFTP(string hccode)
        {
            // Any failure while downloading or decoding is swallowed, and imgSignInUser keeps
            // whatever image it already had.
            try
            {
                string fileUrl = usrimgpath2 + hccode + ".JPG";

                using (WebClient wc = new WebClient())
                {
                    wc.Credentials = new NetworkCredential(ftpuser, ftppass);
                    // Reads the whole file into memory; the BitmapImage decodes from that stream
                    // between BeginInit and EndInit.
                    byte[] newFileData = wc.DownloadData(fileUrl);
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(newFileData);
                    //
                    BitmapImage MyBitmapImage = new BitmapImage();
                    MyBitmapImage.BeginInit();
                    MyBitmapImage.StreamSource = ms;
                    MyBitmapImage.EndInit();
                    imgSignInUser.Source = MyBitmapImage;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Lets Enter act like Tab: focus moves to the next element for the focused control types
        /// listed below.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                IInputElement elem = Keyboard.FocusedElement;
                if (elem != null)
                {
                    System.Windows.Controls.Primitives.TextBoxBase tbb = elem as System.Windows.Controls.Primitives.TextBoxBase;
                    if (tbb != null)
                    {
                        // Multi-line text boxes keep Enter for new lines. In both cases the
                        // handler returns here, so the type checks below are skipped.
                        if (!tbb.AcceptsReturn)
                        {
                            MoveFocus_Next(tbb);
                        }
                        return;
                    }
                    // Only the first cast that is not null moves focus, because || stops at the
                    // first true result. A focused element of any other type does not move.
                    if (
                            MoveFocus_Next(elem as System.Windows.Controls.ComboBox)
                            || MoveFocus_Next(elem as System.Windows.Controls.Button)
                            || MoveFocus_Next(elem as System.Windows.Controls.DatePicker)

                            || MoveFocus_Next(elem as System.Windows.Controls.CheckBox)
                            || MoveFocus_Next(elem as System.Windows.Controls.DataGrid)
                            || MoveFocus_Next(elem as System.Windows.Controls.TabItem)

                            || MoveFocus_Next(elem as System.Windows.Controls.RadioButton)
                            || MoveFocus_Next(elem as System.Windows.Controls.ListBox)
                            || MoveFocus_Next(elem as System.Windows.Controls.ListView)

                            || MoveFocus_Next(elem as System.Windows.Controls.PasswordBox)
                            || MoveFocus_Next(elem as System.Windows.Window)
                            || MoveFocus_Next(elem as System.Windows.Controls.Page)

                            //try move over form if control go up to last-------------
                            || MoveFocus_Next(elem as System.Windows.Controls.Frame)
                        )
                    { return; }
                }
            }
        }
        /// <summary>
        /// Returns true whenever the element exists, even if no next element took the focus.
        /// </summary>
        private bool MoveFocus_Next(System.Windows.UIElement uiElement)
        {
            if (uiElement != null)
            { uiElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); return true; }
            else
                return false;
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Shows day, abbreviated month and year, the weekday, then 12-hour time with AM/PM.
            tbArrivalDateTime.Text = DateTime.Now.ToString("dd-MMM-yyyy ddd hh:mm tt");
        }

        /// <summary>
        /// Opens the system's default mail handler with a ready-made subject.
        /// </summary>
        private void Mailto_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start("mailto:info@vendor.example?Subject=The%20subject%20of%20the%20mail");
        }

        /// <summary>
        /// Opens the vendor website in the default browser through the shell.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start("http://www.vendor.example");
        }

        private void tbArrivalDateTime_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the clock text opens the date picker's calendar.
            dtpMW1.IsDropDownOpen = true;
        }
        //
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is a scale factor; the "##0%" format multiplies by 100, so 0.95
            // shows as "95%".
            ResizeZoom(slider1.Value, slider1.Value, "Slider");
            slider1.ToolTip = slider1.Value.ToString("##0%");
        }
        //
        private void ResizeZoom(double XScaleValue, double YScaleValue, string ReqestSource = "Slider")
        {
            // Zooms UcGrid1 through a single ScaleTransform held in its LayoutTransform. The
            // transform is created on the first call and its scale values are changed on later
            // calls.
            ScaleTransform scaletrans = UcGrid1.LayoutTransform as ScaleTransform;

            if (scaletrans == null)
            {
                UcGrid1.LayoutTransform = new ScaleTransform(XScaleValue, YScaleValue);
            }
            else
            {
                // While any scale property is being animated, new zoom requests are ignored
                // instead of fighting the animation.
                if (scaletrans.HasAnimatedProperties)
                {
                    return;
                }
                scaletrans.ScaleX = XScaleValue;
                scaletrans.ScaleY = YScaleValue;
            }
        }
        //
        private void SliderZoom(object sender, ExecutedRoutedEventArgs e)
        {
            // The "ZoomOut" parameter adds 0.1 to the slider and any other value subtracts 0.1.
            // The slider keeps its value within its Minimum and Maximum.
            if (e.Parameter.ToString().Trim() == "ZoomOut") slider1.Value += 0.1; else slider1.Value -= 0.1;
        }
        //
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The first call takes the size as the baseline. Later calls scale by size over
            // baseline times 0.95. For example, a baseline of 1200×800 resized to 1500×800 gives X
            // = 1.25×0.95 = 1.1875 and Y = 0.95.
            if (XpValue == 0)
            {
                XpValue = this.Width;
                YpValue = this.Height;
            }
            ResizeZoom(this.Width / XpValue * 0.95, this.Height / YpValue * 0.95, "Window");
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A hidden window shuts the application down without asking; a visible one asks first,
            // and any answer except Yes cancels the close.
            if (this.Visibility != Visibility.Visible)
            {
                Application.Current.Shutdown();
            }
            else if (Xceed.Wpf.Toolkit.MessageBox.Show("আপনি কি এই অ্যাপ্লিকেশন নিশ্চিতভাবে বন্ধ করতে চান", WpfProcessClass.AppTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.Yes)
            {
                // Logs the sign-out only when AppUserLogLevel is above 0, and unregisters
                // MessageBoxManager before shutting down.
                if (WpfProcessClass.AppUserLogLevel > 0)
                    WpfProcessClass.UpdateUserLogInfo("000000000000", "", "", "000000000000000000", "সঠিকভাবে সাইন-আউট হয়েছে।", null);
                //
                System.Windows.MessageBoxManager.Unregister();
                // Shutdown ends the whole application, including any owned child windows.
                Application.Current.Shutdown();
            }
            else
                e.Cancel = true;
        }
        private void btnAppClose_Click(object sender, RoutedEventArgs e)
        {
            // Goes through Window_Closing, so the confirmation prompt still appears.
            Close();
        }

        /// <summary>
        /// Maximized fills the primary screen from 0,0. Normal uses 75% of the screen, centred in
        /// the work area. For example, 1920×1080 gives 1440×810; with a 1920×1040 work area at 0,0,
        /// Left = 240 and Top = 115.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                this.Height = psHeight;
                this.Width = psWidth;
                Left = 0;
                Top = 0;
            }
            else if (WindowState == WindowState.Normal)
            {
                this.Height = psHeight * 0.75;
                this.Width = psWidth * 0.75;

                Rect workArea = System.Windows.SystemParameters.WorkArea;
                Left = ((workArea.Width - this.Width) / 2) + workArea.Left;
                Top = ((workArea.Height - this.Height) / 2) + workArea.Top;
            }
        }
        //
        private void AddContextMenu()
        {
            // Builds one context menu. The first pass lists entries that open as tabs. The second
            // pass lists the same entries again under a submenu that opens them as separate
            // windows. Clearing and exit commands come last.
            if (WpfProcessClass.AppFormsList == null) return;
            GenAppMenuItem();
            ContextMenu cm = new ContextMenu() { FontSize = 14.0, FontWeight = FontWeights.Bold };

            foreach (AppMenuItem cmitem in MenuItemList)
            {
                //GroupMenuItem
                if (cmitem.Uid.ToString().Contains("MenuItemGroup"))
                {
                    // An entry whose Uid contains "MenuItemGroup" becomes a submenu, and it is
                    // added only if at least one child passes the form filter.
                    MenuItem menuitem = new MenuItem()
                    {
                        Header = cmitem.Header,
                        Foreground = Brushes.DodgerBlue
                    };
                    foreach (AppMenuItem subitem in cmitem.Items)
                    {
                        string[] muid1 = subitem.Uid.ToString().Split(',');
                        // An entry is shown only if some name in AppFormsList contains the first
                        // comma-separated part of its Uid.
                        var muid2 = WpfProcessClass.AppFormsList?.FirstOrDefault(x => x.Contains(muid1[0]));
                        if (muid2 != null)
                        {
                            // A tag of "Tab," plus the entry's own tag makes MenuItemsClick open a
                            // tab. The text after the comma becomes the tab caption.
                            MenuItem mi1 = new MenuItem()
                            {
                                Header = subitem.Header,
                                Uid = subitem.Uid,
                                Tag = "Tab," + ((subitem.Tag == null) ? "" : subitem.Tag.ToString()),
                                Height = 25.0,
                                Foreground = Brushes.Black
                            };
                            mi1.Click += MenuItem1_Click;
                            menuitem.Items.Add(mi1);
                        }
                    }
                    //
                    if (menuitem.Items.Count > 0) cm.Items.Add(menuitem);
                }
                else
                {
                    string[] muid1 = cmitem.Uid.ToString().Split(',');
                    var muid2 = WpfProcessClass.AppFormsList?.FirstOrDefault(x => x.Contains(muid1[0]));
                    if (muid2 != null)
                    {
                        MenuItem mi1 = new MenuItem()
                        {
                            Header = cmitem.Header,
                            Uid = cmitem.Uid,
                            Tag = "Tab," + ((cmitem.Tag == null) ? "" : cmitem.Tag.ToString()),
                            Height = 25.0
                        };
                        mi1.Click += MenuItem1_Click;
                        cm.Items.Add(mi1);
                    }
                }
            }

            cm.Items.Add(new Separator());

            // Second pass: the same filter applies, but every item is tagged "Window", so
            // MenuItemsClick opens it in an owned child window.
            var mitem1 = new MenuItem()
            {
                Header = "স্বতন্ত্রভাবে ফরম দেখানোর মেনু",
                Foreground = Brushes.Maroon
            };
            foreach (AppMenuItem cmitem in MenuItemList)
            {
                //GroupMenuItem
                if (cmitem.Uid.ToString().Contains("MenuItemGroup"))
                {
                    MenuItem menuitem = new MenuItem()
                    {
                        Header = cmitem.Header,
                        Foreground = Brushes.DodgerBlue
                    };
                    foreach (AppMenuItem subitem in cmitem.Items)
                    {
                        string[] muid1 = subitem.Uid.ToString().Split(',');
                        var muid2 = WpfProcessClass.AppFormsList?.FirstOrDefault(x => x.Contains(muid1[0]));
                        if (muid2 != null)
                        {
                            MenuItem mi1 = new MenuItem()
                            {
                                Header = subitem.Header,
                                Uid = subitem.Uid,
                                Tag = "Window",
                                Height = 25.0,
                                Foreground = Brushes.Black,
                                FontWeight = FontWeights.Normal
                            };
                            mi1.Click += MenuItem1_Click;
                            menuitem.Items.Add(mi1);
                        }
                    }
                    //
                    if (menuitem.Items.Count > 0) mitem1.Items.Add(menuitem);
                }
                else
                {
                    string[] muid1 = cmitem.Uid.ToString().Split(',');
                    var muid2 = WpfProcessClass.AppFormsList?.FirstOrDefault(x => x.Contains(muid1[0]));
                    if (muid2 != null)
                    {
                        MenuItem mi1 = new MenuItem()
                        {
                            Header = cmitem.Header,
                            Uid = cmitem.Uid,
                            Tag = "Window",
                            Height = 25.0,
                        };
                        mi1.Click += MenuItem1_Click;
                        mitem1.Items.Add(mi1);
                    }
                }
            }
            cm.Items.Add(mitem1);
            cm.Items.Add(new Separator());
            //
            if (cm.Items.Count > 0)
            {
                // cm already holds at least the separator and the standalone submenu at this
                // point, so both clearing commands are always added.
                cm.Items.Add(new Separator());

                var mitem = new MenuItem()
                {
                    Header = "♦ পৃথক ফরমসমুহ বন্ধ করুণ",
                    Tag = "ClearWindows",
                    Uid = "CLEAR_ALL_WINDOWS",
                    Height = 25.0,
                    Foreground = Brushes.Navy
                };
                mitem.Click += MenuItem1_Click;
                cm.Items.Add(mitem);
                cm.Items.Add(new Separator());
                //
                var mitem2 = new MenuItem()
                {
                    Header = "♦ সকল ট্যাব পৃষ্ঠা বন্ধ করুণ",
                    Tag = "ClearTabs",
                    Uid = "CLEAR_ALL_TABS",
                    Height = 35.0,
                    Foreground = Brushes.Navy
                };
                mitem2.Click += MenuItem1_Click;
                cm.Items.Add(mitem2);
            }
            cm.Items.Add(new Separator());
            //
            var mitem3 = new MenuItem()
            {
                Header = "♦ এপ্লিকেশন বন্ধ করুণ",
                Tag = "EXIT",
                Uid = "EXIT_APPLICATION",
                Height = 35.0,
                Foreground = Brushes.Navy
            };
            mitem3.Click += MenuItem1_Click;
            // The same ContextMenu is then attached to imgClIcon, UcGrid1 and btnRALNELIN, so all
            // three show identical items. TabUcGrid1 gets an empty menu of its own instead.
            cm.Items.Add(mitem3);
            //
            imgClIcon.ContextMenu = cm;
            //
            UcGrid1.ContextMenu = cm;
            //
            btnRALNELIN.ContextMenu = cm;
            //
            TabUcGrid1.ContextMenu = new ContextMenu();
        }

        /// <summary>
        /// Clearing the old list also empties the object previously published as AppMenuItemList,
        /// because both names point to the same list. The new list is then published in its place.
        /// </summary>
        private void GenAppMenuItem()
        {
            MenuItemList.Clear();
            MenuItemList = WpfProcessClass.GetCommonMenuItemList(ModuleOption1).ToList();
            WpfProcessClass.AppMenuItemList = this.MenuItemList;
        }
        /// <summary>
        /// Copies btnRALNELIN's context menu, at most three levels deep, into the dashboard tree.
        /// Only nodes without children respond to Enter, Space or double-click.
        /// </summary>
        private void AddDashBoardMenu()
        {
            ucDashboard1.tvMenu1.Items.Clear();
            if (WpfProcessClass.AppFormsList == null) return;

            // Separators are skipped at the first two levels by the MenuItem type check.
            foreach (var item1 in btnRALNELIN.ContextMenu.Items)
            {
                if (item1 is MenuItem)
                {
                    MenuItem m1 = item1 as MenuItem;

                    TreeViewItem m2 = new TreeViewItem()
                    {
                        Header = m1.Header,
                        Tag = m1.Tag,
                        Uid = m1.Uid,
                        Foreground = m1.Foreground
                    };
                    foreach (var item2 in m1.Items)
                    {
                        if (item2 is MenuItem)
                        {
                            MenuItem m21 = item2 as MenuItem;

                            TreeViewItem m22 = new TreeViewItem()
                            {
                                Header = m21.Header,
                                Tag = m21.Tag,
                                Uid = m21.Uid,
                                Foreground = m21.Foreground
                            };

                            foreach (var item3 in m21.Items)
                            {
                                // The third level only comes from the standalone-window submenu,
                                // where each child is expected to be a MenuItem.
                                MenuItem m3 = item3 as MenuItem;
                                //
                                TreeViewItem m31 = new TreeViewItem()
                                {
                                    Header = m3.Header,
                                    Tag = m3.Tag,
                                    Uid = m3.Uid,
                                    FontWeight = FontWeights.Normal
                                };
                                m31.KeyUp += TreeItem_KeyUp;
                                m31.MouseDoubleClick += TreeItem_MouseDoubleClick;
                                m22.Items.Add(m31);
                            }
                            // A second-level node with no children is itself a choice, so it gets
                            // the activation handlers.
                            if (m22.Items.Count == 0)
                            {
                                m22.FontWeight = FontWeights.Normal;
                                m22.KeyUp += TreeItem_KeyUp;
                                m22.MouseDoubleClick += TreeItem_MouseDoubleClick;
                            }
                            m2.Items.Add(m22);
                        }
                    }
                    // Top-level leaves, such as the exit and clearing commands, become clickable.
                    // Parent nodes are shown in upper case and start expanded.
                    if (m2.Items.Count == 0)
                    {
                        m2.KeyUp += TreeItem_KeyUp;
                        m2.MouseDoubleClick += TreeItem_MouseDoubleClick;
                    }
                    else
                    {
                        m2.Header = m2.Header.ToString().ToUpper();
                        m2.IsExpanded = true;
                    }

                    ucDashboard1.tvMenu1.Items.Add(m2);
                }
            }
        }

        /// <summary>
        /// Passes the node's Tag and Uid to MenuItemsClick, exactly like the menu item it was
        /// copied from.
        /// </summary>
        private void TreeItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string tag = ((TreeViewItem)sender).Tag.ToString();
            string uidValue = ((TreeViewItem)sender).Uid.ToString();
            MenuItemsClick(tag, uidValue);
        }

        /// <summary>
        /// Enter or Space on a leaf node acts the same as a double-click.
        /// </summary>
        private void TreeItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            { string tag = ((TreeViewItem)sender).Tag.ToString(); string uidValue = ((TreeViewItem)sender).Uid.ToString(); MenuItemsClick(tag, uidValue); }
        }

        /// <summary>
        /// Shared Click handler for every menu entry; the Tag decides the action and the Uid names
        /// the form.
        /// </summary>
        private void MenuItem1_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem)sender).Tag.ToString();
            string uidValue = ((MenuItem)sender).Uid.ToString();

            MenuItemsClick(tag, uidValue);
        }
        /// <summary>
        /// Dispatches on the part of ObjectTag before the first comma. "Tab" and "Window" look up a
        /// form whose name contains the first part of ObjUid; the second and third parts become
        /// frmTag and frmTag2.
        /// </summary>
        private void MenuItemsClick(string ObjectTag, string ObjUid)
        {
            string[] tagvalue = ObjectTag.Split(',');

            switch (tagvalue[0])
            {
                case "EXIT":
                    this.Close();
                    return;

                case "Window":

                    if (WpfProcessClass.AppFormsList == null) return;

                    // "Window" leaves the switch and continues to the child-window code after it;
                    // every other case returns.
                    break;
                case "Tab":
                    if (WpfProcessClass.AppFormsList == null) return;

                    // The first AppFormsList name containing the Uid's first part wins.
                    foreach (string str1 in WpfProcessClass.AppFormsList)
                    {
                        string[] muid1 = ObjUid.Trim().Split(',');
                        if (str1.Contains(muid1[0]))
                        {
                            string muid1Value = (muid1.Length > 1) ? muid1[1] : "";
                            string muid2Value = (muid1.Length > 2) ? muid1[2] : "";
                            uc1Name = str1; frmTag = muid1Value; frmTag2 = muid2Value; break;
                        }
                    }

                    // CreateUserControl returning null aborts quietly, with no tab added and the
                    // counter unchanged.
                    var uc2 = WpfProcessClass.CreateUserControl(uc1Name);
                    if (uc2 == null) return;

                    // For example, a Uid "Abc,P1,P2" makes Tag "P1,P2". With only "Abc,P1" the Tag
                    // becomes "P1". With "Abc" alone the control keeps its own Tag.
                    uc2.Tag = (frmTag.Length > 0) ? frmTag : uc2.Tag;
                    uc2.Tag = (frmTag2.Length > 0) ? uc2.Tag?.ToString() + "," + frmTag2 : uc2.Tag;

                    // The counter starts at 1, so the first tab after a reset is numbered 02. The
                    // header is "Page - 02" when the menu tag has no caption, and "02. caption"
                    // when it does (digits converted by UnicodeNumEng2Ban).
                    TabItemIndex1++;

                    string tabIndex = AppCustomFunctions.UnicodeNumEng2Ban(TabItemIndex1.ToString("00"));
                    string tabHeader = tagvalue[1].Length == 0 ? "Page - " + tabIndex : tabIndex + ". " + tagvalue[1];

                    // Double-clicking the tab's button or pressing Escape on it closes the tab
                    // through RemoveTabItem.
                    var ti1 = new UserControls.TabItemWithButton(tabHeader, "Nothing", uc2);
                    ti1.btn1.MouseDoubleClick += Btn1_MouseDoubleClick;
                    ti1.btn1.KeyUp += Btn1_KeyUp;
                    TabUcGrid1.Items.Add(ti1);
                    // Selects the new tab, which raises TabUcGrid1_SelectionChanged to fade it in
                    // and update the title.
                    TabUcGrid1.SelectedIndex = TabUcGrid1.Items.Count - 1;
                    TabUcGrid1.Visibility = Visibility.Visible;

                    return;

                case "ClearWindows":
                    // Closes every window this window owns, which covers the child windows opened
                    // from the menu.
                    foreach (Window win in this.OwnedWindows)
                        win.Close();

                    return;
                case "ClearTabs":

                    // Removes tabs from the end down to index 1, so the dashboard tab at index 0
                    // always stays.
                    for (int i = TabUcGrid1.Items.Count - 1; i > 0; i--)
                    {
                        TabUcGrid1.Items.RemoveAt(i);
                    }

                    TabItemIndex1 = 1;
                    TabItemIndex1p = -1;
                    TabUcGrid1.SelectedIndex = 0;
                    return;
                default:

                    return;
            }

            // "Window" path: finds the form and builds the Tag the same way as the "Tab" case.
            foreach (string str1 in WpfProcessClass.AppFormsList)
            {
                string[] muid1 = ObjUid.Trim().Split(',');
                if (str1.Contains(muid1[0]))
                {
                    string muid1Value = (muid1.Length > 1) ? muid1[1] : "";
                    string muid2Value = (muid1.Length > 2) ? muid1[2] : "";
                    uc1Name = str1; frmTag = muid1Value; frmTag2 = muid2Value; break;
                }
            }
            var uc = WpfProcessClass.CreateUserControl(uc1Name);
            if (uc == null) return;

            uc.Tag = (frmTag.Length > 0) ? frmTag : uc.Tag;
            uc.Tag = (frmTag2.Length > 0) ? uc.Tag?.ToString() + "," + frmTag2 : uc.Tag;

            // Starts off-screen above and to the left, then gets 75% of the main window's size
            // after Show.
            AppChildWindow w = new AppChildWindow(uc, frmTag, frmTag2);
            w.Owner = this;
            w.Top = this.Height;
            w.Left = this.Width * -1;

            w.Show();
            w.Height = this.Height - (this.Height * 0.25);
            w.Width = this.Width - (this.Width * 0.25);

            // Example: a main window at 0,0 sized 1600×900 gives a 1200×675 child. TOP1 = 225/4 +
            // 90 = 146.25 and LEFT1 = 400/2 = 200, which centres the child horizontally.
            double TOP1 = this.Top + (this.Height * 0.25) / 4 + 90;
            double LEFT1 = this.Left + ((this.Width * 0.25) / 2);

            // Over two seconds the child slides to LEFT1/TOP1 while fading in from fully
            // transparent.
            Storyboard storyboard = new Storyboard();

            DoubleAnimation doubleAnimationX = new DoubleAnimation(LEFT1, new Duration(TimeSpan.FromSeconds(2)));
            Storyboard.SetTarget(doubleAnimationX, w);
            Storyboard.SetTargetProperty(doubleAnimationX, new PropertyPath(Window.LeftProperty));
            storyboard.Children.Add(doubleAnimationX);

            DoubleAnimation doubleAnimationY = new DoubleAnimation(TOP1, new Duration(TimeSpan.FromSeconds(2)));
            Storyboard.SetTarget(doubleAnimationY, w);
            Storyboard.SetTargetProperty(doubleAnimationY, new PropertyPath(Window.TopProperty));
            storyboard.Children.Add(doubleAnimationY);

            DoubleAnimation fadeAnimation = new DoubleAnimation()
            {
                From = 0.0,
                To = 1,
                Duration = TimeSpan.FromSeconds(2)
            };
            Storyboard.SetTarget(fadeAnimation, w);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(UIElement.OpacityProperty));
            storyboard.Children.Add(fadeAnimation);
            //
            storyboard.Begin();
        }
        /// <summary>
        /// Escape on the tab's button closes that tab.
        /// </summary>
        private void Btn1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) RemoveTabItem(((Button)sender).Tag.ToString());
        }

        /// <summary>
        /// Double-clicking the tab's button closes that tab.
        /// </summary>
        private void Btn1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RemoveTabItem(((Button)sender).Tag.ToString());
        }
        /// <summary>
        /// Removes the first tab whose Tag string equals tag1. The loop stops right after the
        /// removal, so the collection is not enumerated after it changes.
        /// </summary>
        private void RemoveTabItem(string tag1 = "Nothing")
        {
            foreach (TabItem item in TabUcGrid1.Items)
            {
                if (tag1 == item.Tag.ToString())
                {
                    TabUcGrid1.Items.Remove(item);
                    break;
                }
            }
            //
            if (TabUcGrid1.Items.Count == 1)
            {
                // With only the dashboard left, numbering restarts and the dashboard is selected.
                TabItemIndex1 = 1;
                TabUcGrid1.SelectedIndex = 0;
            }
            //
            TabItemIndex1p = -1;
            // Clearing TabItemIndex1p makes the selection handler refresh the title and fade-in
            // even if the selected index looks unchanged.
            TabUcGrid1_SelectionChanged(null, null);
        }

        /// <summary>
        /// Command handler that opens the shared menu.
        /// </summary>
        public void ShowContextMenue(object sender, ExecutedRoutedEventArgs e)
        {
            BtnRALNELIN_Click(null, null);
        }
        /// <summary>
        /// Opens the shared context menu above btnRALNELIN.
        /// </summary>
        private void BtnRALNELIN_Click(object sender, RoutedEventArgs e)
        {
            btnRALNELIN.ContextMenu.PlacementTarget = btnRALNELIN;
            btnRALNELIN.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            btnRALNELIN.ContextMenu.IsOpen = true;
        }
        //
        private void TabUcGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does nothing with no selection, or when this index has already been handled.
            if (TabUcGrid1.SelectedItem == null) return;
            if (TabItemIndex1p == TabUcGrid1.SelectedIndex) return;

            TabItemIndex1p = TabUcGrid1.SelectedIndex;
            //
            TabItem tb1 = TabUcGrid1.Items[TabUcGrid1.SelectedIndex] as TabItem;
            // Fades both the tab header and its content from transparent to opaque over one
            // second. Index 0 uses the dashboard control; other tabs use the control held by
            // TabItemWithButton.
            DoubleAnimation animation1 = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(1000));
            //
            UserControl uc1a = TabUcGrid1.SelectedIndex > 0 ? ((TabItemWithButton)TabUcGrid1.SelectedItem).uc1 : (UserControl)ucDashboard1;
            DoubleAnimation animation5 = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(1000));
            //
            tb1.BeginAnimation(OpacityProperty, animation1);
            uc1a.BeginAnimation(OpacityProperty, animation5);
            //
            if (TabUcGrid1.SelectedIndex <= 0)
            {
                // Index 0 gets the fixed dashboard title. Other tabs show their control's Tag in
                // upper case; if that Tag is null, the previous title stays.
                txtTitle2.Text = "প্রধান ড্যাশবোর্ড";
            }
            else if (((TabItemWithButton)TabUcGrid1.SelectedItem).uc1.Tag != null)
            {
                txtTitle2.Text = uc1a.Tag.ToString().ToUpper();
            }
        }

        private void txtTitle2_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A left click on the title goes back to the dashboard tab.
            if (e.ChangedButton == MouseButton.Left) TabUcGrid1.SelectedIndex = 0;
        }
    }
}
