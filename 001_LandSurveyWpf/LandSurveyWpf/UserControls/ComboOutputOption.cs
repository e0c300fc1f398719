using System.Windows.Controls;

namespace LandSurveyWpf.UserControls
{
    /// <summary>
    /// The output choices of the report screens; each item's Tag is what the screens act on:
    /// SS screen, DP direct print, PP print layout, NP normal view, PDF / PDF2 / WORD / EXCEL files.
    /// Index 1 is direct print (batch print of marked khatians).
    /// </summary>
    public class ComboOutputOption : ComboBox
    {
        public ComboOutputOption()
        {
            // Order matters: screens rely on index 1 being "DP", and the Tag, not the caption, is
            // what they compare.
            string[,] options = {
                { "SS", "স্ক্রিনে দেখুন" },
                { "DP", "সরাসরি প্রিন্ট" },
                { "PP", "প্রিন্ট লেআউট" },
                { "NP", "সাধারণ লেআউট" },
                { "PDF", "পিডিএফ ফাইল" },
                { "PDF2", "পিডিএফ প্রিভিউ" },
                { "WORD", "ওয়ার্ড ফাইল" },
                { "EXCEL", "এক্সেল ফাইল" } };
            for (int i = 0; i < options.GetLength(0); i++)
                Items.Add(new ComboBoxItem() { Tag = options[i, 0], Content = options[i, 1] });
            // Screen view is the starting choice.
            SelectedIndex = 0;
        }
    }
}
