/*
 * Multi-value WPF converter that narrows a list of enumeration members for a spacing type
 * selector. values[0] holds the members. values[1], if present, is a bool choosing whether
 * FreeBoth or Start is offered. On any exception the list is returned unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Wpf.Extensions.Enums;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.UI_Controls.Stud
{
    public class StudSpacingTypeConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                EnumerationMember[] items = values[0] as EnumerationMember[];
                // Filtering happens only when at least one member's value is a Config.SpacingType;
                // otherwise the array passes through. A null array throws here and falls to the
                // final return.
                if (items.Any(x => x.Value is Config.SpacingType))
                {
                    var freeBothEndsVisible = false;
                    if (values.Length > 1)
                    {
                        try
                        {
                            // A values[1] that is not a bool makes the cast throw, and the inner
                            // catch keeps false.
                            freeBothEndsVisible = (bool)values[1];
                        }
                        catch 
                        {
                            
                        }
                    }
                    
                    // The kept set is LastCentered, FirstCentered, StartMixedUp, End, Both,
                    // ElementInCenter, SpacingInCenter and one of Start or FreeBoth. For example,
                    // values[1] = true keeps FreeBoth and drops Start.
                    return items.Where(x =>
                        {
                            var uniqueStart = Config.SpacingType.Start;
                            if (freeBothEndsVisible)
                            {
                                uniqueStart = Config.SpacingType.FreeBoth;
                            }
                            // A member whose value is not a SpacingType makes this cast throw
                            // during ToArray, so the whole unfiltered array is returned.
                            var val = ((Config.SpacingType)x.Value);
                            if (val == Config.SpacingType.LastCentered || val == Config.SpacingType.FirstCentered)
                            {
                                return true;
                            }
                            else
                            {
                                return val == Config.SpacingType.StartMixedUp
                                       || val == Config.SpacingType.End
                                       || val == Config.SpacingType.Both
                                       || val == uniqueStart
                                       || val == Config.SpacingType.ElementInCenter
                                       || val == Config.SpacingType.SpacingInCenter;
                            }
                        })
                        .ToArray();
                }
                else
                {
                    return items;
                }
            }
            catch
            {
            }

            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
