// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit): IntegerUpDown, a number box with up/down buttons
// whose Value is kept within Minimum and Maximum.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : UserControl
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue, OnLimitChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MaxValue, OnLimitChanged));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((IntegerUpDown)d).ShowValue(), CoerceIntoRange));

        private readonly TextBox text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        public IntegerUpDown()
        {
            var up = new RepeatButton { Content = "\u25B2", FontSize = 7, Padding = new Thickness(3, 0, 3, 0) };
            var down = new RepeatButton { Content = "\u25BC", FontSize = 7, Padding = new Thickness(3, 0, 3, 0) };
            up.Click += (s, e) => Step(1);
            down.Click += (s, e) => Step(-1);
            var buttons = new UniformGrid { Columns = 1, Children = { up, down } };
            DockPanel.SetDock(buttons, Dock.Right);
            Content = new DockPanel { Children = { buttons, text } };
            text.LostFocus += (s, e) => ReadText();
            text.KeyDown += (s, e) => { if (e.Key == Key.Enter) ReadText(); };
            text.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Up) { Step(1); e.Handled = true; }
                else if (e.Key == Key.Down) { Step(-1); e.Handled = true; }
            };
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        // The later-set Minimum wins over a Maximum below it.
        private static object CoerceIntoRange(DependencyObject d, object value)
        {
            if (value == null) return null;
            var box = (IntegerUpDown)d;
            int v = (int)value;
            if (v > box.Maximum) v = box.Maximum;
            if (v < box.Minimum) v = box.Minimum;
            return v;
        }

        /// <summary>
        /// This stub always steps by 1. The toolkit's IntegerUpDown steps by its Increment
        /// property, which defaults to 1.
        /// </summary>
        private void Step(int by)
        {
            long next = (long)(Value ?? 0) + by;
            Value = (int)System.Math.Max(int.MinValue, System.Math.Min(int.MaxValue, next));
        }

        private void ReadText()
        {
            int v;
            if (text.Text.Trim().Length == 0) Value = null;
            else if (int.TryParse(text.Text.Trim(), out v)) Value = v;
            ShowValue();
        }

        private void ShowValue()
        {
            text.Text = Value?.ToString() ?? "";
        }
    }
}
