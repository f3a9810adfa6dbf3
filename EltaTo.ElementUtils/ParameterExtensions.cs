using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ParameterExtensions
    {
        /// <summary>
        /// The built-in parameter the parameter is; INVALID for project and shared parameters.
        /// </summary>
        public static BuiltInParameter GetBuiltInParameter(this Parameter parameter)
        {
            return (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
        }
    }
}
