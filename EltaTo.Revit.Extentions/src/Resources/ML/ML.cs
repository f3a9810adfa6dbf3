/*
 * Sets the Culture of three types from the culture name in Localization.Language, and turns
 * escaped line breaks in text into real ones.
 */
using EltaTo.Revit.Extentions.Resources.ML;
using Ac.Mui;
using System;
using System.Globalization;

namespace EltaTo.Revit.Extentions.Resources.ML
{
    public class ML
    {
        public static void Init_Ifc()
        {
            Ifc.Culture = new CultureInfo(Localization.Language);
        }

        public static void Init_AreasCalculator()
        {
            AreasCalculator.Culture = new CultureInfo(Localization.Language);
        }

        public static void Init_HangersManager()
        {
            HangersManager.Culture = new CultureInfo(Localization.Language);
        }

        public static string GetString(string defaultValue)
        {
            // Replaces the two characters backslash and n with the platform newline, so the text
            // A\nB becomes two lines.
            return defaultValue.Replace("\\n", Environment.NewLine);
        }
    }
}
