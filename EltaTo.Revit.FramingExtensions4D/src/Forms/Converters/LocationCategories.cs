/*
 * Lists the locations a smart-detail rule may use. The first bound value is the EnumerationMember
 * array, the second the SDRule and an optional third a category name. Each member's value is
 * tested with LocationEnumUtils for that rule and category. The allowed values come back as a List
 * of Location, holding the raw enum values rather than the members.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class LocationCategories : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public LocationCategories()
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
                    var sdr = values[1] as SDRule;
              
                    // Without a third bound value the category is BuiltInCategory.INVALID; with
                    // one, its text is mapped through SmartDetailSupportedCategories and cast to
                    // BuiltInCategory.
                    var bic = values.Length > 2? (BuiltInCategory)SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[2].ToString()): BuiltInCategory.INVALID;

                    var val = values[0] as EnumerationMember[];
                    var list = new List<Location>();
                    // A first value that is not an EnumerationMember array becomes null and throws
                    // on iteration, falling back to the rule.
                    foreach (var v in val)
                    {

                        if(LocationEnumUtils.IsLocationAllowed((Location)v.Value, sdr,bic))
                        {
                            list.Add((Location)v.Value);
                        }
                       
                    }

                    return list;


                }
            }
            catch
            {
            }

            // Fallback for null inputs or any exception: the bound SDRule itself, not a list.
            return values[1];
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
