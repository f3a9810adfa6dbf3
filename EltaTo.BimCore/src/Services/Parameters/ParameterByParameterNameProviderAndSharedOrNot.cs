using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.Parameters
{
    /// <summary>
    /// Finds the element's parameter by name that is shared or not shared as asked, so a project
    /// parameter and a shared parameter of the same name are told apart.
    /// </summary>
    public class ParameterByParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
    {
        private readonly string _name;
        private readonly bool _isShared;

        public ParameterByParameterNameProviderAndSharedOrNot(string name, bool isShared)
        {
            _name = name;
            _isShared = isShared;
        }

        public Parameter Provide(Element item)
        {
            return item?.GetParameters(_name).FirstOrDefault(p => p.IsShared == _isShared);
        }
    }
}
