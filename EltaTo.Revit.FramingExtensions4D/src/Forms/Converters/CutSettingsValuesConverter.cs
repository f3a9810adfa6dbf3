/*
 * Trims the cut-setting options by host category in a multi-binding, where the first bound value
 * is the enum member array and the second the smart-details configuration. For walls, floors and
 * roofs the CutWallFloorRoof option is removed. For every other category, and whenever an input is
 * null or a step throws, the first bound value is handed back unchanged.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class CutSettingsValuesConverter : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public CutSettingsValuesConverter()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] != null && values[1] != null)
                {
                    var bic = (values[1] as SmartDetailsConfiguration).GetBuiltInCategoryOfConfiguration();
                    // Example: for a floor configuration whose array holds three members, one of
                    // them CutWallFloorRoof, a two-element array comes back.
                    if (bic == BuiltInCategory.OST_Walls || bic == BuiltInCategory.OST_Floors || bic == BuiltInCategory.OST_Roofs)
                    {

                        var enumList = (values[0] as EnumerationMember[]).ToList();

                        return enumList.Where(x => (CutConnectedElementWithDetailType)x.Value != CutConnectedElementWithDetailType.CutWallFloorRoof).ToArray();


                    }


                }
            }
            catch
            {
            }

            // A null values array makes the indexing above throw; the catch swallows it, and this
            // guard returns null instead of calling FirstOrDefault on null.
            if (values == null) return null;

            return values.FirstOrDefault();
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
