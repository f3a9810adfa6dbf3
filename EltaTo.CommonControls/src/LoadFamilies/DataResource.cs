/*
 * WPF helpers for XAML bindings. InverseBooleanConverter negates a bool in one direction only, and
 * because ProvideValue returns the instance itself it can be written inline in markup as well as
 * declared as a resource. DataResource is a Freezable with a single BindingTarget dependency
 * property, so an instance can be declared as a resource and carry a bound value.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.CommonControls.LoadFamilies
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : MarkupExtension, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For a string target the incoming value must itself be a string such as "True" or
            // "false"; other text makes bool.Parse throw, and a null value fails either
            // conversion.
            if (targetType == typeof(string))
            {
                value = bool.Parse((string)value);
            }

            return !(bool)value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: any attempt to write back through this converter throws.
            throw new System.NotSupportedException();
        }
        #endregion
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }
    public class DataResource : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning needs a new empty instance; building it from GetType() keeps the
            // runtime subclass rather than the base type.
            return (Freezable)System.Activator.CreateInstance(GetType());
        }

        public DataResource()
        {
        }

        /// <summary>
        /// Registered as an untyped object defaulting to null, so any value can be bound through
        /// it.
        /// </summary>
        public static readonly DependencyProperty BindingTargetProperty =
            DependencyProperty.Register(
                "BindingTarget",
                typeof(object),
                typeof(DataResource),
                new UIPropertyMetadata(null));

        public object BindingTarget
        {
            get => GetValue(BindingTargetProperty);
            set => SetValue(BindingTargetProperty, value);
        }

        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }
    }
}
