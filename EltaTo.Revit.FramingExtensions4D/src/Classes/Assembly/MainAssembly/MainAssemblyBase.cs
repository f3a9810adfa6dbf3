using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    /// <summary>
    /// The assemblies of one assembly type: the main one, which owns the views, and the others of
    /// its type, whose views follow the main one's.
    /// </summary>
    public class MainAssemblyBase
    {
        public AssemblyInstance MainAssemblie;

        public List<AssemblyInstance> AllAssembliesOfMainType;

        public MainAssemblyBase(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfMainType)
        {
            MainAssemblie = mainAssemblie;
            AllAssembliesOfMainType = allAssembliesOfMainType ?? new List<AssemblyInstance>();
        }
    }
}
