/*
 * Sets the SmartAssemblies resource culture from the current localization language, and turns
 * literal backslash-n sequences in resource text into real line breaks.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using EltaTo.Revit.Utils;
using System;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Resources.ML
{
    public class SmartAssembliesML 
    {

        public static void Init()
        {
            SmartAssemblies.Culture = new CultureInfo(Localization.Language);
        }

        public static string GetString(string defaultValue)
        {
            return defaultValue.Replace("\\n",Environment.NewLine);
        }
    }

}
