// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit): the watermark boxes LandSurveyWpf uses.
// The watermark is drawn over the box (in its adorner layer) while the box is empty.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    internal sealed class WatermarkAdorner : Adorner
    {
        private readonly Control box;
        private readonly Func<object> watermark;
        private readonly Func<bool> isEmpty;

        private WatermarkAdorner(Control box, Func<object> watermark, Func<bool> isEmpty) : base(box)
        {
            this.box = box; this.watermark = watermark; this.isEmpty = isEmpty;
            IsHitTestVisible = false;
        }

        // Adds the adorner once the box is in a window; returns a call that redraws it.
        internal static Action Attach(Control box, Func<object> watermark, Func<bool> isEmpty)
        {
            WatermarkAdorner adorner = null;
            box.Loaded += (s, e) =>
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(box);
                if (adorner != null || layer == null) return;
                adorner = new WatermarkAdorner(box, watermark, isEmpty);
                layer.Add(adorner);
            };
            return () => adorner?.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            // The watermark is drawn as its ToString text in grey italics; Xceed shows it through
            // a content presenter, so an element or a WatermarkTemplate would appear there as
            // itself.
            object text = watermark();
            if (text == null || !isEmpty()) return;
            var ft = new FormattedText(text.ToString(), CultureInfo.CurrentUICulture, box.FlowDirection,
                new Typeface(box.FontFamily, FontStyles.Italic, box.FontWeight, box.FontStretch),
                box.FontSize, Brushes.Gray, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            ft.MaxTextWidth = Math.Max(1, box.ActualWidth - box.Padding.Left - box.Padding.Right - 8);
            ft.MaxLineCount = 1;
            ft.Trimming = TextTrimming.CharacterEllipsis;
            double top = box.BorderThickness.Top + box.Padding.Top;
            if (box.VerticalContentAlignment == VerticalAlignment.Center)
                top = (box.ActualHeight - ft.Height) / 2;
            dc.DrawText(ft, new Point(box.BorderThickness.Left + box.Padding.Left + 3, top));
        }
    }

    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(object), typeof(WatermarkTextBox), new PropertyMetadata(null, (d, e) => ((WatermarkTextBox)d).redraw()));

        private readonly Action redraw;

        public WatermarkTextBox()
        {
            // The watermark stays while the empty box has focus; Xceed's WatermarkTextBox hides it
            // on focus unless KeepWatermarkOnGotFocus is set, a property this stub lacks.
            redraw = WatermarkAdorner.Attach(this, () => Watermark, () => string.IsNullOrEmpty(Text));
            TextChanged += (s, e) => redraw();
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
    }

    public class WatermarkComboBox : ComboBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(object), typeof(WatermarkComboBox), new PropertyMetadata(null, (d, e) => ((WatermarkComboBox)d).redraw()));

        private readonly Action redraw;

        public WatermarkComboBox()
        {
            redraw = WatermarkAdorner.Attach(this, () => Watermark, () => SelectedItem == null && string.IsNullOrEmpty(Text));
            SelectionChanged += (s, e) => redraw();
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
    }

    // PasswordBox is sealed, so the box is a decorator holding one.
    public class WatermarkPasswordBox : Decorator
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(object), typeof(WatermarkPasswordBox), new PropertyMetadata(null, (d, e) => ((WatermarkPasswordBox)d).redraw()));

        private readonly PasswordBox box = new PasswordBox();
        private readonly Action redraw;

        public WatermarkPasswordBox()
        {
            Child = box;
            redraw = WatermarkAdorner.Attach(box, () => Watermark, () => box.Password.Length == 0);
            box.PasswordChanged += (s, e) => redraw();
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public string Password
        {
            get { return box.Password; }
            set { box.Password = value; }
        }
    }
}
