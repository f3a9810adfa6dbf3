using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class BuildInPlaceExtensions
    {
        /// <summary>
        /// A member or part marked "Build in Place": the tools leave it as it is.
        /// </summary>
        public static bool IsBuildInPlace(this Element element)
        {
            return element.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.BUILD_IN_PLACE);
        }
    }
}
