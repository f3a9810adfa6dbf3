using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    public static partial class UpdateAssembly
    {
        /// <summary>
        /// Brings the legends of the configuration onto the assembly's sheets: legends copied to a
        /// sheet earlier that the configuration no longer holds leave it, and those not on it yet
        /// are placed where the sheet template has them (at the sheet's origin when the template
        /// lacks them). Each sheet remembers the legends it was given.
        /// </summary>
        public static void ApplySheetTemplate(AssemblyInstance assembly, List<View> assemblyViews,
            DefaultWorkShopmanager configuration)
        {
            var config = configuration?.AssemblyViewsConfig;
            if (assembly == null || config == null)
            {
                return;
            }

            Document doc = assembly.Document;
            List<View> legends = config.GetLegendViewsTemplates(doc);
            foreach (ViewSheet sheet in (assemblyViews ?? new List<View>()).OfType<ViewSheet>())
            {
                SheetExtendedData copied = SheetExtendedData.GetPersisted(sheet) ?? new SheetExtendedData();
                copied.DeleteViewPortsNotPresentInPassedViews(sheet, legends);

                var sheetItem = config.GetIViewParameters(sheet);
                ViewSheet template = sheetItem?.ViewTemplate != null
                    ? SheetTemplateDecorator.GetSheetTemplate(sheetItem, doc, sheet)
                    : null;
                foreach (View legend in legends.Where(x => SheetUtilities.GetViewport(x, sheet) == null))
                {
                    Viewport onTemplate = template != null ? SheetUtilities.GetViewport(legend, template) : null;
                    Viewport.Create(doc, sheet.Id, legend.Id, onTemplate?.GetBoxCenter() ?? XYZ.Zero);
                    copied.Add(legend);
                }

                copied.PersistOn(sheet);
            }
        }
    }
}
