using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters
{
    /// <summary>
    /// Finds the element's built-in parameter; null when the element is null or lacks it.
    /// </summary>
    public class ParameterByBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _biP;

        public ParameterByBuiltInProvider(BuiltInParameter biP)
        {
            _biP = biP;
        }

        public Parameter Provide(Element item)
        {
            return item?.get_Parameter(_biP);
        }
    }
}
