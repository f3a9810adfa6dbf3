using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.Menus
{
    /// <summary>
    /// An entry of the more-options menu: a button that shows its header as its caption.
    /// </summary>
    public class MoreOptionsMenuItem : Button
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(MoreOptionsMenuItem),
                new PropertyMetadata(null, (d, e) => ((MoreOptionsMenuItem)d).Content = e.NewValue));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }
}
