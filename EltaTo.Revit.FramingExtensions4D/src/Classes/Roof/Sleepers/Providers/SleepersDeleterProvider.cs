/*
 * Assembles the deleter for inserted sleepers. One schema provider is shared by the sleeper picker
 * and the by-selection collector that wraps it. The picker gets count 0, so any non-empty
 * preselection is taken without a prompt. The deleter receives the localized message to show when
 * no sleepers are found.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;

public class SleepersDeleterProvider : IProvider<InsertedRaftersDeleter>
{
    private DocumentContainer _docH;

    public SleepersDeleterProvider (DocumentContainer docH)
    {
        _docH = docH;
    }

    public InsertedRaftersDeleter Provide ()
    {


        var schemaProvider = new SleeperPersistanceSchemaProvider();
        return new InsertedRaftersDeleter(_docH, Localization.GetString("messageNoInsertedSleepersFound"), new AllInsertedSleepersBySelectionProvider(_docH, schemaProvider, new InsertedSleeperProvider(_docH, schemaProvider, 0, Localization.GetString("messageSelectInsertedSleeper", "Please select insterted Sleeper."))));
    }
}
