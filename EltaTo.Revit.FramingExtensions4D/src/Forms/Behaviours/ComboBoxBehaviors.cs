/*
 * Attached DefaultText property that paints a gray italic hint inside a ComboBox while it has
 * items but no selection, and takes it away once something is selected. The hint is drawn by
 * swapping the combo's Background for a VisualBrush of a TextBlock that carries the old
 * background, from which it is later restored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Behaviours
{
    public static class ComboBoxBehaviors
    {
        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.RegisterAttached("DefaultText", typeof(string), typeof(ComboBoxBehaviors), new PropertyMetadata(null, new PropertyChangedCallback(HookupBehavior)));

        public static string GetDefaultText(DependencyObject obj)
        {
            return (string)obj.GetValue(DefaultTextProperty);
        }

        /// <summary>
        /// Runs when DefaultText changes on any object, but only ComboBoxes are wired. Writing the
        /// same value back in SetDefaultText raises no new change, so this does not recurse.
        /// </summary>
        static void HookupBehavior(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ComboBox == false) return;

            SetDefaultText(d, e.NewValue.ToString());
        }

        /// <summary>
        /// The hint is first drawn when the combo loads; later selection changes read the current
        /// DefaultText again instead of the captured value.
        /// </summary>
        public static void SetDefaultText(DependencyObject obj, string value)
        {
            var combo = (ComboBox)obj;
            combo.Loaded += (send, e) =>
            {
                RefreshDefaultText(combo, value);
                combo.SelectionChanged += (sender, _) => RefreshDefaultText((ComboBox)sender, GetDefaultText((ComboBox)sender));
            };

            obj.SetValue(DefaultTextProperty, value);
        }

        /// <summary>
        /// With no selection, a non-empty text and at least one item, the hint is shown; with a
        /// selection and items, a hint brush is unwrapped. With no items neither branch runs.
        /// </summary>
        static void RefreshDefaultText(ComboBox combo, string text)
        {
            if (combo.SelectedIndex == -1 &&
                !string.IsNullOrEmpty(text) &&
                combo.Items != null &&
                combo.Items.Count > 0)
            {
                // The TextBlock keeps the current background so the else branch can put it back.
                var textBlock = new TextBlock
                {
                    FontStyle = FontStyles.Italic,
                    Text = text,
                    Foreground = Brushes.SlateGray,
                    Background = combo.Background
                };
                // default text offset to support new app style.
                combo.Background = new VisualBrush(textBlock) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Center, Transform = new TranslateTransform(3, 0) };
            }
            else if (combo != null && combo.Items != null && combo.Items.Count > 0)
            {
                var isAssigned = true;

                // extract default text block from combo and acquire background.
                try
                {
                    if (combo.Background is VisualBrush)
                    {
                        var visualBrush = (VisualBrush)combo.Background;
                        if (visualBrush.Visual is TextBlock)
                        {
                            var textBlock = (TextBlock)visualBrush.Visual;
                            combo.Background = textBlock.Background;
                            isAssigned = true;
                        }
                    }
                }
                catch
                {
                }

                if (!isAssigned)
                    combo.Background = null;
            }
        }
    }
}
