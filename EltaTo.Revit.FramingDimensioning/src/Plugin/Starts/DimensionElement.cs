/*
 * Dimensions a single picked element, outside the configuration-and-group flow used by
 * ApplyDimensionElements. It refuses 3D views, lets the user pick an element, fills in missing cut
 * settings on the measure rule, and asks ElementMeasurerProviderByBuiltInCategoryAndRules for a
 * measurer. The resulting dimensions are measured and saved inside one transaction.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class DimensionElement : ICommandStart
    {
        private readonly string _configurationPath;

        public DimensionElement(string configurationPath = null)
        {
            _configurationPath = configurationPath;
        }

        public Result Start(UIApplication uiApp)
        {
            // Checked before anything else. No ItemsProvider exists yet, so a DefaultMessenger is
            // created here, and it shows a message rather than an error.
            if (uiApp.ActiveUIDocument.ActiveView.ViewType == ViewType.ThreeD)
            {
                var messanger = new DefaultMessenger();
                messanger.ShowMessage(Localization.GetString("messageCannotDimensionIn3dViews"), Localization.GetString("captionFailed"));
                return Result.Failed;
            }

            var elementPicker = new ElementPicker(uiApp.ActiveUIDocument);
            var element = elementPicker.PickElement();

            // Cancelled is returned both when nothing is picked and when the picked element has no
            // category, so elements without a category are never measured.
            if (element?.Category == null)
            {
                return Result.Cancelled;
            }
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);
            var measureRule = itemsProvider.ElementMeasureConfigProvider.Provide();

            // A null rule is passed on unchanged; defaults are added only to a rule that exists.
            if (measureRule != null && measureRule.CutsSettings == null)
            {
                // BECAUSE ... OLD VERSIONS DIDN'T HAVE CUTSSETTINGS
                measureRule.CutsSettings = new CutsSettings();
            }

            // Sets a static document that other code may read; it holds the active document from
            // the most recent run of this command.
            GLOBAL_SETTINGS.DocumentStatic = uiApp.ActiveUIDocument.Document;

            var measurer = new ElementMeasurerProviderByBuiltInCategoryAndRules(new DocumentContainer(uiApp, false, true), measureRule).Provide(element);

            using (Transaction t = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("dimensionElement")))
            {
                t.Start();

                var measures = measurer.Measure(element);

                // A null or empty result saves nothing, but the transaction still commits.
                if (measures != null && measures.Any())
                {
                    // The persister gets Guid.Empty and the name "none" in place of a
                    // configuration's ID and name. Its repository comes from
                    // DimensionGroupEntityRepositoryProvider rather than from ItemsProvider.
                    var persister = new DimensionPersister(System.Guid.Empty, "none", new DimensionGroupEntityRepositoryProvider(uiApp).Provide());
                    persister.SaveDimensions(measures);
                }

                t.Commit();
            }

            return Result.Succeeded;
        }
    }
}
