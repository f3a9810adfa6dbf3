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
    }
}
