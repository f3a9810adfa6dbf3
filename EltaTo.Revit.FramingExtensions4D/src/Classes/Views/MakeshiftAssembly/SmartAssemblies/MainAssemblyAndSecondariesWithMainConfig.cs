/*
 * Adds to the main-and-secondaries grouping a slot for the main assembly's workshop configuration,
 * which the batch updater fills before building views and reads again when applying sheet
 * templates.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies
{
    public class MainAssemblyAndSecondariesWithMainConfig: MainAssemblyBase
    {
        public DefaultWorkShopmanager MainAssemblyConfig = null;

        public MainAssemblyAndSecondariesWithMainConfig(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfSameType) : base(mainAssemblie, allAssembliesOfSameType)
        {
        }
    }
}
