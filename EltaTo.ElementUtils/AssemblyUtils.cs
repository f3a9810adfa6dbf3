using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Helpers for the members of assemblies.
    /// </summary>
    public static class AssemblyUtils
    {
        /// <summary>
        /// The members of the assembly that stand on their own: those not hosted on, nor nested
        /// in, another member of the same assembly (details and connections on a beam leave only
        /// the beam).
        /// </summary>
        public static List<Element> GetMainElementsOfAssembly(AssemblyInstance assembly)
        {
            var doc = assembly.Document;
            var memberIds = assembly.GetMemberIds().ToList();
            var members = memberIds.Select(doc.GetElement).Where(e => e != null).ToList();
            return members.Where(e => !(e is FamilyInstance fi) ||
                                      !((fi.Host != null && memberIds.Contains(fi.Host.Id)) ||
                                        (fi.SuperComponent != null && memberIds.Contains(fi.SuperComponent.Id))))
                .ToList();
        }

        /// <summary>
        /// Where the assembly stands: the transform from its own coordinates to the model's.
        /// </summary>
        public static Transform GetAssemblyTransform(AssemblyInstance assembly)
        {
            return assembly.GetTransform();
        }

        /// <summary>
        /// The member the assembly is named after: the first main member of the assembly's naming
        /// category, else its first main member; null for an empty assembly.
        /// </summary>
        public static Element GetMainElementOfAssembly(AssemblyInstance assembly)
        {
            var mainElements = GetMainElementsOfAssembly(assembly);
            return mainElements.FirstOrDefault(e => e.Category != null && e.Category.Id == assembly.NamingCategoryId)
                   ?? mainElements.FirstOrDefault();
        }
    }
}
