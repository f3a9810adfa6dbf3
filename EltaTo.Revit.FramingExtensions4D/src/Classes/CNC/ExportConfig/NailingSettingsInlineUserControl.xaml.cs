/*
 * Code-behind for the inline nailing settings control, plus an attached Visibility property that
 * any DependencyObject can carry. The constructor loads the XAML, and the property reads as
 * Visible wherever it was never set.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for NailingSettingsInlineUserControl.xaml
    /// </summary>
    public partial class NailingSettingsInlineUserControl : UserControl
    {
        public NailingSettingsInlineUserControl()
        {
            InitializeComponent();
        }

       
        /// <summary>
        /// Registered as an attached property so XAML can set it on elements of any type; the
        /// metadata makes Visible the value returned when nothing has been set.
        /// </summary>
        public static readonly DependencyProperty IncrementalNailingSpacingVisibilityProperty =
            DependencyProperty.RegisterAttached(name: "IncrementalNailingSpacingVisibility",
                propertyType: typeof(Visibility),
                ownerType: typeof(NailingSettingsInlineUserControl),
                defaultMetadata: new FrameworkPropertyMetadata(
                    defaultValue: Visibility.Visible));

        public static void SetIncrementalNailingSpacingVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(IncrementalNailingSpacingVisibilityProperty, value);
        }

        /// <summary>
        /// XAML uses this static accessor pair to read and write the attached value; the getter
        /// casts because GetValue returns object.
        /// </summary>
        public static Visibility GetIncrementalNailingSpacingVisibility(DependencyObject obj)
        {
           return (Visibility)obj.GetValue(IncrementalNailingSpacingVisibilityProperty);
        }
    }
}
