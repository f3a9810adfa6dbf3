using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.BimCore.ExtensionMethods
{
    public static class BuiltInParameterExtensions
    {
        /// <summary>
        /// Built-in parameters that store the integer value of a host enumeration.
        /// </summary>
        private static readonly Dictionary<BuiltInParameter, Type> EnumerableParameters = new Dictionary<BuiltInParameter, Type>
        {
            { BuiltInParameter.STRUCTURAL_MATERIAL_TYPE, typeof(StructuralMaterialType) },
        };

        /// <summary>
        /// True when the parameter's values are members of a host enumeration, given in enumType.
        /// </summary>
        public static bool IsEnumerable(this BuiltInParameter biP, out Type enumType)
        {
            return EnumerableParameters.TryGetValue(biP, out enumType);
        }
    }
}
