using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    /// <summary>
    /// Finding assembly instances of one assembly type and the main one among them.
    /// </summary>
    public static class FramingAssemblyManagerUtils
    {
        /// <summary>
        /// Every assembly instance of the document whose assembly type has the given name.
        /// </summary>
        public static List<AssemblyInstance> GetAllAssemblyInstancesOfType(Document doc, string assemblyTypeName)
        {
            if (doc == null)
            {
                return new List<AssemblyInstance>();
            }

            return new FilteredElementCollector(doc)
                .OfClass(typeof(AssemblyInstance))
                .OfType<AssemblyInstance>()
                .Where(x => x.AssemblyTypeName == assemblyTypeName)
                .ToList();
        }

        /// <summary>
        /// Every assembly instance of the same assembly type as the given one, the given one
        /// included.
        /// </summary>
        public static List<AssemblyInstance> GetAllAssemblyInstancesOfSameType(AssemblyInstance assembly)
        {
            return assembly == null
                ? new List<AssemblyInstance>()
                : GetAllAssemblyInstancesOfType(assembly.Document, assembly.AssemblyTypeName);
        }

        /// <summary>
        /// The main assembly of a group of instances: the one that owns the assembly views (the
        /// most of them when several do); null when none owns a view.
        /// </summary>
        public static AssemblyInstance GetMainAssemblieByOwningViews(List<AssemblyInstance> assemblies)
        {
            var instances = assemblies?.Where(x => x != null).ToList() ?? new List<AssemblyInstance>();
            if (!instances.Any())
            {
                return null;
            }

            var ownedViewCounts = new FilteredElementCollector(instances[0].Document)
                .OfClass(typeof(View))
                .OfType<View>()
                .Where(x => x.AssociatedAssemblyInstanceId != ElementId.InvalidElementId)
                .GroupBy(x => x.AssociatedAssemblyInstanceId)
                .ToDictionary(x => x.Key, x => x.Count());

            return instances
                .Where(x => ownedViewCounts.ContainsKey(x.Id))
                .OrderByDescending(x => ownedViewCounts[x.Id])
                .FirstOrDefault();
        }
    }
}
