using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ParameterValueExtensions
    {
        /// <summary>
        /// Writes a yes/no value (1 or 0) into the element's built-in parameter; false when the
        /// element has no such parameter or it is read-only.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, bool value)
        {
            Parameter parameter = element.get_Parameter(builtInParameter);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            return parameter.Set(value ? 1 : 0);
        }
    }
}
