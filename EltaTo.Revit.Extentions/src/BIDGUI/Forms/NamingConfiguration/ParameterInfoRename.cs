/*
 * ParameterInfoRename pairs a prefix and a postfix with one parameter description, so one part of
 * a name built by a rename scheme can be stored and listed. ToListBoxItem wraps the object for a
 * list box, with the parameter's name as the second argument. isEqual compares only the parameter
 * descriptions: storage type, parameter type, instance flag, shared flag and name, in that order.
 * Prefix and Postfix play no part in it.
 */
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;

namespace EltaTo.Revit.Extentions.BIDGUI.Forms.NamingConfiguration
{
    public class ParameterInfoRename
    {
        public string Prefix { get; set; }
        public string Postfix { get; set; }
        public ElementExtentions.ParameterInfo ParameterInfo { get; set; }
        /// <summary>
        /// Leaves all three properties null, so ParameterInfo must be set before ToListBoxItem or
        /// isEqual give a useful result.
        /// </summary>
        public ParameterInfoRename()
        {

        }
        public ParameterInfoRename(string prefix, string postfix, ElementExtentions.ParameterInfo parameterInfo)
        {
            Prefix = prefix;
            Postfix = postfix;
            ParameterInfo = parameterInfo;
        }

        public MyListBoxItem ToListBoxItem()
        {
            // The item holds this object itself, so a selection can be mapped back to its prefix,
            // postfix and parameter.
            return new MyListBoxItem(this, ParameterInfo.Name);
        }
        public bool isEqual(ParameterInfoRename other)
        {
            // Starts true, and each later check runs only while every earlier one has matched, so
            // the first difference decides the result.
            bool isEqual = true;
            if (other != null)
            {
                // If either side's ParameterInfo is null, reading its members throws and the catch
                // below returns false rather than passing the error on.
                try
                {
                    if (ParameterInfo.StorageType != other.ParameterInfo.StorageType)
                    {
                        isEqual = false;
                    }
                    if (isEqual)
                    {
                        if (ParameterInfo.ParameterType != other.ParameterInfo.ParameterType)
                        {
                            isEqual = false;
                        }
                        if (isEqual)
                        {
                            if (ParameterInfo.Instance != other.ParameterInfo.Instance)
                            {
                                isEqual = false;
                            }
                            if (isEqual)
                            {
                                if (ParameterInfo.IsShared != other.ParameterInfo.IsShared)
                                {
                                    isEqual = false;
                                }
                                if (isEqual)
                                {
                                    if (ParameterInfo.Name != other.ParameterInfo.Name)
                                    {
                                        isEqual = false;
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    isEqual = false;
                }
            }
            else
            {
                // A null argument never counts as equal.
                isEqual = false;
            }
            return isEqual;
        }
    }
}
