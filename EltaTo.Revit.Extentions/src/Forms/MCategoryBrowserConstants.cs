/*
 * Holds the column names "Title" and "HashCode" as public static fields that any code can
 * reassign.
 */
using System;

namespace EltaTo.Revit.Extentions.Forms
{
    public class MCategoryBrowserConstants
    {
        public MCategoryBrowserConstants()
        {

        }
        public static string ColumnName_Title = "Title";
        public static string ColumnName_HashCode = "HashCode";
    }
}
