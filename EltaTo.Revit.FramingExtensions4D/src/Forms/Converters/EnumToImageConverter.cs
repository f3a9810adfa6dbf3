/*
 * Builds a pack URI string to a PNG in the assembly's Forms/Resources/Images folder from a bound
 * string or KeyValue. Underscores are removed from the name, and for a KeyValue its
 * semicolon-separated Tag can add a subfolder and a "V" prefix. Null gives null, and a value of
 * any other type gives an empty string.
 */
using EltaTo.ElementExtentions.StorageClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class EnumToImageConverter : MarkupExtension, IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            string image = "";
            string path = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Forms/Resources/Images/";
            if (value is string)
            {
                // Example: "Finishing_Framing" becomes ".../Images/FinishingFraming.png".
                image = path + value.ToString().Replace("_", "") + ".png";
            }
            else if (value is KeyValue)
            {
                KeyValue keyValue = value as KeyValue;

                //Замінюємо "_" на "", в FrameSectionCoatingAssignment.Finishing_Framing на FrameSectionCoatingAssignment.FinishingFraming
                string resultImageName = ((KeyValue)value).Key.Replace("_", "");
                List<string> tags = keyValue.Tag.Split(';').ToList();

                // The first tag containing RES_IMG_SUBPATH supplies the subfolder: the marker text
                // is removed and the rest is appended as it is, so any trailing slash has to be
                // part of the tag, e.g. "RES_IMG_SUBPATHWalls/" gives ".../Images/Walls/".
                string subpath = tags.Find(x => x.Contains("RES_IMG_SUBPATH"));
                if (!string.IsNullOrWhiteSpace(subpath))
                {
                    subpath = subpath.Replace("RES_IMG_SUBPATH", "");
                    path += subpath;
                }
                // Only a tag exactly equal to V adds the prefix, e.g. Key "Top_Plate" with Tag "V"
                // gives "VTopPlate.png".
                if (tags.Any(x => x == "V"))
                {
                    resultImageName = "V" + resultImageName;
                }
                image = path + resultImageName + ".png";
            }

            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
