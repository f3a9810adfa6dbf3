using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ParameterUtilsAc
    {
        /// <summary>
        /// The type id of the group the parameter is shown under.
        /// </summary>
        public static ForgeTypeId GetParameterGroupForgeId(Definition definition)
        {
            return definition.GetGroupTypeId();
        }

        /// <summary>
        /// The built-in parameter that holds the assembly code of a type.
        /// </summary>
        public static BuiltInParameter GetAssemblyCode()
        {
            return BuiltInParameter.UNIFORMAT_CODE;
        }

        /// <summary>
        /// The built-in parameter that holds the assembly description of a type.
        /// </summary>
        public static BuiltInParameter GetAssemblyDescription()
        {
            return BuiltInParameter.UNIFORMAT_DESCRIPTION;
        }
    }
}
