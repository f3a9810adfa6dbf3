/*
 * Holds an assembly's transform and main element, and reports whether that main element is sloped
 * structural framing while smart assemblies are enabled globally.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class AssemblyData
    {
        public Transform AssemblyTransform { get; set; }
        public Element MainElement { get; set; }

        public AssemblyData(AssemblyInstance assembly)
        {
            AssemblyTransform = AssemblyUtils.GetAssemblyTransform(assembly);

            MainElement = AssemblyUtils.GetMainElementOfAssembly(assembly);
        }

        /// <summary>
        /// Leaves both properties null, so SpecialCaseSmartAssemblies then passes a null main
        /// element.
        /// </summary>
        public AssemblyData()
        {
        }

        public bool SpecialCaseSmartAssemblies()
        {
            return IsAssemblyMainElementSlopedStructuralFraming(MainElement);
        }

        public static bool IsAssemblyMainElementSlopedStructuralFraming(Element mainElement)
        {
            // The global flag is tested first, and && skips the framing check when it is off.
            return GLOBAL_SETTINGS.IsSmartAssemblies && BeamUtils.IsStructuralFramingAndSloped(mainElement, true);
        }
    }
}
