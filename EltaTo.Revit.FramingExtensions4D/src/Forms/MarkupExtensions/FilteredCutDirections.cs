/*
 * Two WPF helpers for enum lists. The first is a multi-value converter that narrows an array of
 * enum list items to the cut directions allowed for a chosen siding trimming type. The second is
 * an extension that captions enum values from localization keys or legacy descriptions. The
 * converter takes the full EnumerationMember array as the first binding value and the selected
 * trimming type as the second. Whenever the inputs do not fit, it hands back the first value
 * untouched.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Wpf.Extensions.Attributes;
using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;



namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public class  FilteredCutDirections : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            try
            {
                // Any count other than two is thrown and swallowed by the catch below, so the
                // unfiltered first value is returned instead.
                if (values.Count() != 2)
                {
                    throw new Exception("");
                }

                if (values.Count() > 1)
                {
                    var valueToReturn = values[1];

                    if (valueToReturn is SidingTrimmingType)
                    {
                        var sidingTrimmingType = (SidingTrimmingType)valueToReturn;

                        // If the first value is not an EnumerationMember array this is null and
                        // the Where call throws, falling through to values[0]; the same happens if
                        // any member's Value is not a SidingTrimmingCutDirection.
                        var enumValues = values[0] as EnumerationMember[];

                        switch (sidingTrimmingType)
                        {
                            // These four trimming types keep only BottomToTop and TopToBottom; for
                            // example an input of None, BottomToTop, TopToBottom yields a two-item
                            // array.
                            case SidingTrimmingType.FlatCatch:
                            case SidingTrimmingType.CornerCut:
                            case SidingTrimmingType.BlankCutter:
                            case SidingTrimmingType.SideCutter:

                                valueToReturn = enumValues.Where(x => (SidingTrimmingCutDirection)x.Value == SidingTrimmingCutDirection.BottomToTop || (SidingTrimmingCutDirection)x.Value == SidingTrimmingCutDirection.TopToBottom).ToArray();
                                break;

                            // ControlJointGroove and any type not listed above keep only the None
                            // entry.
                            case SidingTrimmingType.ControlJointGroove:
                            default:

                                valueToReturn = enumValues.Where(x => (SidingTrimmingCutDirection)x.Value == SidingTrimmingCutDirection.None).ToArray();

                                break;
                        }

                        return valueToReturn;
                    }
                }
            }
            catch
            {
                //ignore
            }


            return values[0];

        }

        

      

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }


    public class  LocalizedEnum : MultilangEnumerationExtension
    {
        /// <summary>
        /// Passes false for isOrdered, so items come out in Enum.GetValues order rather than sorted
        /// by caption.
        /// </summary>
        public LocalizedEnum(Type enumType)
            :base(enumType,false)
        {

        }

        /// <summary>
        /// A LocalizationKeyAttribute wins and is resolved through FramingLocalizationUtils;
        /// otherwise a non-empty legacy LocalizedAttribute description is used. A value that
        /// matches no single named field, such as an undefined number, finds no field and gets an
        /// empty caption.
        /// </summary>
        public override string GetMultilanguageString(object enumValue)
        {
            if (enumValue != null)
            {
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

                if (fieldInfo != null)
                {
                    var nameAttributes = (LocalizationKeyAttribute[])fieldInfo.GetCustomAttributes(typeof(LocalizationKeyAttribute), false);

                    if (nameAttributes.Any() == true)
                    {
                        return nameAttributes[0].GetLocalizedString((key,defaultValue)=>FramingLocalizationUtils.GetString(key,defaultValue));
                    }

                    var attributes = (EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute[])fieldInfo.GetCustomAttributes(typeof(EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute), false);
                    if (attributes.Length != 0)
                    {
                        if (string.IsNullOrEmpty(attributes[0].Description) == false)
                        {
                            return attributes[0].Description;
                        }
                    }


                }
            }
            return string.Empty;
        }

    }
}
