/*
 * Base level picker whose options are the Unlimited Start sentinel, then the document levels from
 * lowest to highest elevation, then the Unlimited End sentinel. Example: levels at elevations 3000
 * and 0 give Unlimited Start, the level at 0, the level at 3000, Unlimited End. The provider is
 * read once, at construction.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Persistance;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public class SelectLevelVmBase : ComboBoxVm<PersistableElement>
{
    public SelectLevelVmBase(IProvider<IEnumerable<Level>> levels)
    {
        Init(levels);
    }

    private void Init(IProvider<IEnumerable<Level>> levels)
    {
        AvailableItems = new System.Collections.ObjectModel.ObservableCollection<Common.Model.DisplayModel<PersistableElement>>();

        var unlimitedStart = LevelType.MostLowest.GetPersistableElementRepresentation();
        var unlimitedEnd = LevelType.MostTop.GetPersistableElementRepresentation();

        // Each option's key is the element's Id as text, and its label is the element's name.
        AvailableItems.Add(new Common.Model.DisplayModel<PersistableElement>(unlimitedStart.Id.ToString(), unlimitedStart.Name, unlimitedStart));

        levels.Provide().OrderBy(x=>x.Elevation).ForEachExt(l =>
        {
            AvailableItems.Add(new Common.Model.DisplayModel<PersistableElement>(l.Id.ToString(), l.Name, new PersistableElement(l)));
        });
        
        AvailableItems.Add(new Common.Model.DisplayModel<PersistableElement>(unlimitedEnd.Id.ToString(), unlimitedEnd.Name, unlimitedEnd));
    }
}
