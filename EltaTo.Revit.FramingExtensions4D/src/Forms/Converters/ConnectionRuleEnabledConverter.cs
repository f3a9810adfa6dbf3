/*
 * Decides whether connection-rule controls are enabled for a smart-details configuration. It asks
 * the configuration bound as the first value for its Revit built-in category and returns false
 * only for generic models and curtain wall panels.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class ConnectionRuleEnabledConverter : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public ConnectionRuleEnabledConverter()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] != null)
                {

                    // A first value that is not a SmartDetailsConfiguration becomes null here and
                    // throws, which the catch turns into true.
                    var bic = (values[0] as SmartDetailsConfiguration).GetBuiltInCategoryOfConfiguration();
                
                    if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_CurtainWallPanels)
                    {
                        return false;

                    }


                }
            }
            catch
            {
            }

            // Null input, every other category and any exception all leave the controls enabled.
            return true;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException("Not implemented");
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
