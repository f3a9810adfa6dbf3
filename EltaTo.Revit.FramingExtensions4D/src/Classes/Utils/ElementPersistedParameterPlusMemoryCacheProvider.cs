using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Keeps the parameters of one element (its own, else its type's) once they are looked up, so
    /// the many reads and writes of a formula calculation do not look each name up again. The
    /// values themselves stay on the element.
    /// </summary>
    public class ElementPersistedParameterPlusMemoryCacheProvider
    {
        private readonly Element _element;
        private readonly Dictionary<string, Parameter> _parameters = new Dictionary<string, Parameter>();

        public ElementPersistedParameterPlusMemoryCacheProvider(Element element)
        {
            _element = element;
        }

        public bool IsFor(Element element)
        {
            return element != null && _element != null && element.Id == _element.Id;
        }

        /// <summary>
        /// The element's parameter of that name, else its type's; null when neither has one.
        /// </summary>
        public Parameter GetParameter(string name, bool instanceOrType)
        {
            string key = (instanceOrType ? "T:" : "I:") + name;
            if (!_parameters.TryGetValue(key, out Parameter parameter))
            {
                parameter = FramingParameterUtils.LookupParameter(_element, name, instanceOrType);
                _parameters[key] = parameter;
            }

            return parameter;
        }
    }
}
