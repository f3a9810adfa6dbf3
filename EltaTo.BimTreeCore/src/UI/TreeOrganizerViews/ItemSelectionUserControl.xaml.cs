/*
 * Code-behind for a user control that declares two attached Visibility properties, one for
 * vertical and one for horizontal ordering, both Visible by default. Each has the static Get and
 * Set pair that WPF expects for attached properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.BimTreeCore.UI.TreeOrganizerViews
{
    /// <summary>
    /// Interaction logic for ItemSelectionUserControl.xaml
    /// </summary>
    public partial class ItemSelectionUserControl : UserControl
    {
        /// <summary>
        /// Registered as attached, so it can be set on any DependencyObject, not only on this
        /// control. The metadata sets no Inherits flag, so child elements do not pick up a parent's
        /// value.
        /// </summary>
        public static readonly DependencyProperty VerticalOrderingVisibilityProperty = DependencyProperty.RegisterAttached(
            "VerticalOrderingVisibility", typeof(Visibility), typeof(ItemSelectionUserControl), new FrameworkPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty HorizontalOrderingVisibilityProperty = DependencyProperty.RegisterAttached(
            "HorizontalOrderingVisibility", typeof(Visibility), typeof(ItemSelectionUserControl), new FrameworkPropertyMetadata(Visibility.Visible));


        public static Visibility GetVerticalOrderingVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(VerticalOrderingVisibilityProperty);
        }

        public static void SetVerticalOrderingVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(VerticalOrderingVisibilityProperty, value);
        }

        public static Visibility GetHorizontalOrderingVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(HorizontalOrderingVisibilityProperty);
        }

        public static void SetHorizontalOrderingVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(HorizontalOrderingVisibilityProperty, value);
        }
        public ItemSelectionUserControl()
        {
            InitializeComponent();
        }
    }
}
