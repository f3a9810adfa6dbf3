/*
 * Maps a parameter info's Revit storage type onto the program's own value-type enum, so callers
 * can choose how to read or edit a value without switching on the Revit enum themselves.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.Parameters;

namespace EltaTo.BimCore.ExtensionMethods
{
    public static class ParamInfoExtensions
    {
        /// <summary>
        /// The value type that matches the parameter's storage type; NotDefined for None.
        /// </summary>
        public static ParameterValueType GetValueTypeByStorageType(this IParamInfo pi)
        {
            switch (pi.ParamStorageType)
            {
                case StorageType.Double:
                    return ParameterValueType.Double;
                case StorageType.Integer:
                    return ParameterValueType.Integer;
                case StorageType.String:
                    return ParameterValueType.String;
                case StorageType.ElementId:
                    return ParameterValueType.ElementId;
                // StorageType.None and any value not listed above land here, so callers must
                // handle NotDefined rather than assume one of the four types.
                default:
                    return ParameterValueType.NotDefined;
            }
        }
    }
}
