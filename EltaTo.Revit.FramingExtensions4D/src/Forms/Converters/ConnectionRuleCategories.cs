/*
 * Filters the connection-direction choices offered for a smart-detail rule in a WPF multi-binding.
 * It reads the full member array from the first bound value, the SDRule from the third and an
 * optional category name from the sixth. It keeps each member that ConnectionEnumUtils allows for
 * that rule and category and returns the survivors as an array. Any exception is swallowed, and
 * the third bound value is returned instead.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class ConnectionRuleCategories : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public ConnectionRuleCategories()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] != null && values[2]!=null)
                {

                    // The category name is optional; with five or fewer bound values, null is
                    // passed on to GetBuiltInCategoryFromName as the name.
                    string name = values.Length > 5 ? values[5].ToString() : null;

                    var list = (values[0] as EnumerationMember[]).ToList();
                    var returnList = new List<EnumerationMember>();

                    var sdr = values[2] as SDRule;

                    var bic = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(name);
                  
                    foreach (var val in list)
                    {
                        // Each member is cast to ConnectionDirection, so the bound array must hold
                        // members of that enum; any other value type throws, and the whole
                        // conversion falls back.
                        if (ConnectionEnumUtils.IsConnectionRuleAllowed((ConnectionDirection)val.Value, sdr, bic))
                        {
                            returnList.Add(val);
                        }
                    }


                    if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                    {
                        // For the MEP hanger tool type the filtered list is passed by ref, so
                        // ModifyTranslations may alter or replace it before it is returned.
                        SearchingRuleClassComboBoxVm.ModifyTranslations(ref returnList);
                    }
                  

                    return returnList .ToArray();


                }
            }
            catch
            {
            }

            // Reached when the first or third value is null or a step above threw; in the
            // null-rule case this returns null.
            return values[2];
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
