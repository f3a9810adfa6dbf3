using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection
{
    /// <summary>
    /// Admits assemblies that smart assemblies made, which carry their assembly data; for an update
    /// only those whose configuration can still be found, as an instance configuration or by name.
    /// </summary>
    public class SmartAssemblySelectionFilter : ISelectionFilter
    {
        private readonly bool _isOnlySmartAssembliesForUpdate;

        public SmartAssemblySelectionFilter(bool isOnlySmartAssembliesForUpdate)
        {
            _isOnlySmartAssembliesForUpdate = isOnlySmartAssembliesForUpdate;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (!(elem is AssemblyInstance) || !AssemblyInfo.HasExtendedData(elem))
                    return false;

                if (!_isOnlySmartAssembliesForUpdate)
                    return true;

                return AssemblyInfo.HasInstanceConfiguration(elem)
                    || !string.IsNullOrWhiteSpace(AssemblyInfo.Get(elem)?.ConfigurationName);
            }
            catch
            {
                // A failing read of the assembly data refuses the element instead of ending the pick.
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
