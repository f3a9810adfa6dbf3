/*
 * Builds the deleter for inserted girders from a document wrapper, the girder persistence schema
 * and a selection-based provider. The deleter receives localized texts for the selection prompt
 * and for the case where no inserted girders are found.
 */
using EltaTo.ElementExtentions;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders
{
    public class WoodenGirderDeleterFactory: IFactory<InsertedRaftersDeleter, UIApplication>
    {
        public InsertedRaftersDeleter Construct(UIApplication uiApp)
        {
            var docH = new DocumentContainer(uiApp, false, true);
            var persistanceSchemaProvider = new GirderPersistanceSchemaProvider();
            // The same schema provider instance is given to both the outer and the inner girder
            // provider.
            var provider = new AllInsertedGirdersBySelectionProvider(docH, persistanceSchemaProvider, new InsertedGirderProvider(docH, persistanceSchemaProvider, 0, 
                Localization.GetString("messageSelectInsertedGirder","Please select insterted Girder.")));
            return new InsertedRaftersDeleter(docH, Localization.GetString("messageNoInsertedGirdersFound"), provider);
        }
    }
}
