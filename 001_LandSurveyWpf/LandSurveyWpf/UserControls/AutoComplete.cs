/*
 * The editable ComboBox becomes a lookup box. Each text change while the box has focus restarts a
 * DispatcherTimer. When the timer fires, the typed text, if it is long enough, goes to the
 * PatternChanged handlers. A handler may give a new list, which replaces ItemsSource. If it gives
 * none, the current items are filtered by Contains or StartsWith, according to Mode. In both cases
 * the pattern is written back, the drop-down opens when any item remains and the caret goes to the
 * end. While this runs, binding1 makes OnTextChanged ignore the control's own text changes.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace LandSurveyWpf.UserControls
{
    public enum AutoCompleteMode { StartsWith, Contains }

    /// <summary>
    /// Editable ComboBox: DelayTime ms after the typed text changes, when it has at least MinLength characters,
    /// raises PatternChanged; the handler sets DataSource (or CancelBinding) and the list is bound and opened.
    /// </summary>
    public class AutoComplete : ComboBox
    {
        public class AutoCompleteArgs : EventArgs
        {
            public AutoCompleteArgs(string pattern) { Pattern = pattern; }
            public string Pattern { get; private set; }
            public bool CancelBinding { get; set; }
            public IEnumerable DataSource { get; set; }
        }

        public delegate void PatternChangedEventHandler(object sender, AutoCompleteArgs args);
        public event PatternChangedEventHandler PatternChanged;

        public static readonly DependencyProperty DelayTimeProperty = DependencyProperty.Register("DelayTime", typeof(int), typeof(AutoComplete), new PropertyMetadata(300));
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(AutoCompleteMode), typeof(AutoComplete), new PropertyMetadata(AutoCompleteMode.Contains));
        public static readonly DependencyProperty MinLengthProperty = DependencyProperty.Register("MinLength", typeof(int), typeof(AutoComplete), new PropertyMetadata(1));
        /// <summary>
        /// MaxLength is the only property with a change callback, because its value must be copied
        /// to the inner TextBox. The default of 0 means no limit there.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(AutoComplete), new PropertyMetadata(0, (d, e) => ((AutoComplete)d).SetMaxLength()));
        public static readonly DependencyProperty DisplayFilterProperty = DependencyProperty.Register("DisplayFilter", typeof(string), typeof(AutoComplete), new PropertyMetadata(null));

        public int DelayTime { get { return (int)GetValue(DelayTimeProperty); } set { SetValue(DelayTimeProperty, value); } }
        public AutoCompleteMode Mode { get { return (AutoCompleteMode)GetValue(ModeProperty); } set { SetValue(ModeProperty, value); } }
        public int MinLength { get { return (int)GetValue(MinLengthProperty); } set { SetValue(MinLengthProperty, value); } }
        public int MaxLength { get { return (int)GetValue(MaxLengthProperty); } set { SetValue(MaxLengthProperty, value); } }
        public string DisplayFilter { get { return (string)GetValue(DisplayFilterProperty); } set { SetValue(DisplayFilterProperty, value); } }

        private readonly DispatcherTimer timer1 = new DispatcherTimer();
        private TextBox editBox1;
        private bool binding1;

        public AutoComplete()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            StaysOpenOnEdit = true;
            ContextMenu = new ContextMenu();
            timer1.Tick += Timer1_Tick;
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChanged));
        }

        /// <summary>The text of the selected item (its DisplayMemberPath value), or the typed text.</summary>
        public string SelectedText
        {
            // With nothing selected, the typed text is returned, and null becomes "".
            get { return SelectedItem == null ? (Text ?? "") : ItemText(SelectedItem); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The inner TextBox exists only after the template is applied. Until then, editBox1 is
            // null, and the MaxLength and caret steps are skipped.
            editBox1 = GetTemplateChild("PART_EditableTextBox") as TextBox;
            SetMaxLength();
        }

        private void SetMaxLength()
        {
            // A negative MaxLength is clamped to 0, which means no limit.
            if (editBox1 != null) editBox1.MaxLength = Math.Max(0, MaxLength);
        }

        private string ItemText(object item)
        {
            if (item == null) return "";
            // DisplayMemberPath is read as one property name on the item's own type. A dotted path
            // or an unknown name falls back to ToString().
            if (string.IsNullOrEmpty(DisplayMemberPath)) return item.ToString();
            var prop = item.GetType().GetProperty(DisplayMemberPath);
            return prop == null ? item.ToString() : Convert.ToString(prop.GetValue(item, null));
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes made by Timer1_Tick itself are skipped, as are changes made while the
            // keyboard focus is elsewhere, such as code setting Text.
            if (binding1 || !IsKeyboardFocusWithin) return;
            // If the text is just the selected item's text, as after picking from the list, no
            // search starts.
            if (SelectedItem != null && ItemText(SelectedItem) == Text) return;
            timer1.Stop();
            // Restarting the timer debounces typing. With DelayTime 300, keys at 0, 200 and 350 ms
            // give a single tick at 650 ms. A DelayTime below 1 becomes 1 ms.
            timer1.Interval = TimeSpan.FromMilliseconds(Math.Max(1, DelayTime));
            timer1.Start();
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            string pattern = Text ?? "";
            // With MinLength 3, typing "ab" raises nothing. The timer stays stopped until the text
            // changes again.
            if (pattern.Length < MinLength) return;
            var args = new AutoCompleteArgs(pattern);
            PatternChanged?.Invoke(this, args);
            if (args.CancelBinding) return;
            if (args.DataSource == null)
            {
                // no new list: filter the present one by the pattern
                if (ItemsSource == null) return;
                // Both tests are case-sensitive. The filter stays on the items until a later
                // DataSource clears it.
                Items.Filter = x => Mode == AutoCompleteMode.Contains ? ItemText(x).Contains(pattern) : ItemText(x).StartsWith(pattern);
            }
            binding1 = true;
            try
            {
                if (args.DataSource != null)
                {
                    // The old filter is removed before the new list is bound, so the new items are
                    // not hidden by a pattern from before. The selection is cleared so that the
                    // old item's text does not come back.
                    if (Items.Filter != null) Items.Filter = null;
                    SelectedItem = null;
                    ItemsSource = args.DataSource;
                }
                // Rebinding or filtering the items can change Text, so the typed pattern is
                // written back.
                Text = pattern;
                IsDropDownOpen = Items.Count > 0;
                if (editBox1 != null)
                {
                    // Any selection in the edit box is cleared and the caret goes after the
                    // pattern, so the next key adds to the text instead of replacing a selection.
                    editBox1.SelectionLength = 0;
                    editBox1.CaretIndex = pattern.Length;
                }
            }
            finally { binding1 = false; }
        }
    }
}
