/*
 * The tab is closable. Its header is a label plus a small "X" button, its content is the given
 * screen, and its Tag, which is copied to the button, lets the handler that closes the tab
 * identify it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LandSurveyWpf.UserControls
{
    /// <summary>A tab page holding a screen (uc1) with a close button (btn1) in its header; btn1.Tag equals the tab's Tag.</summary>
    public class TabItemWithButton : TabItem
    {
        public Button btn1;
        public UserControl uc1;

        public TabItemWithButton(string header, string tag1, UserControl uc)
        {
            // An empty tag or the text "Nothing" gets a new GUID, so such a tab still has its own
            // key.
            Tag = (string.IsNullOrEmpty(tag1) || tag1 == "Nothing") ? Guid.NewGuid().ToString() : tag1;
            uc1 = uc;
            btn1 = new Button()
            {
                Content = "X",
                Tag = Tag,
                Width = 18,
                Height = 18,
                Padding = new Thickness(0),
                Margin = new Thickness(6, 0, 0, 0),
                FontSize = 10,
                ToolTip = "ডাবল-ক্লিক করে অথবা Esc চেপে পৃষ্ঠাটি বন্ধ করুন"
            };
            var header1 = new StackPanel() { Orientation = Orientation.Horizontal };
            header1.Children.Add(new TextBlock() { Text = header, VerticalAlignment = VerticalAlignment.Center });
            header1.Children.Add(btn1);
            Header = header1;
            Content = uc;
        }
    }
}
