/*
 * Exposes a settable, serializable dictionary of named settings whose values can be of any type.
 */
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.Extentions.Common.FormSettings
{
    public interface ISettingsProvider
    {
        SerializableDictionary<string, object> Settings
        {
            get;
            set;
        }
    }
}
