/*
 * Builds the Revit selection filters used to pick elements for assembly creation and update.
 * Creation puts a SmartAssemblySelectionFilter with isOnlySmartAssembliesForUpdate set to false
 * and a NotZaltezaAssemblySelectionFilter inside a LogicalOrSelectionFilter. Update uses only the
 * smart-assembly filter, with the flag set to true. Each call returns new filter objects.
 */
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection;

using Autodesk.Revit.UI.Selection;

using Prism.Services.Dialogs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.CompositionRoot
{
    public class SmartAssembliesServiceLocator
    {
        public static ISelectionFilter GetCreateAssembliesSelectionFilter()
        {
            return new LogicalOrSelectionFilter(new ISelectionFilter[]
                                                {
                                                    new SmartAssemblySelectionFilter(isOnlySmartAssembliesForUpdate: false),
                                                    new NotZaltezaAssemblySelectionFilter(),
                                                });
        }



        public static ISelectionFilter GetUpdateAssembliesSelectionFilter()
        {
            return new SmartAssemblySelectionFilter(isOnlySmartAssembliesForUpdate: true);
        }


    }
}
