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
        /// The built-in parameter of the element, or null when the element is missing or has none.
        /// </summary>
        public static Parameter GetParameter(Element element, BuiltInParameter builtInParameter)
        {
            return element?.get_Parameter(builtInParameter);
        }
    }
}
