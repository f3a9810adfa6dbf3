/*
 * Level selector bound to the range item's From field by reference. Picking an item changes the
 * model itself, with no separate copy to save.
 */
using System.Collections.Generic;
using EltaTo.Common.Persistance;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public class SelectLevelFromVmBase : SelectLevelVmBase
{
    private readonly RangeItem<PersistableElement> _model;

    public SelectLevelFromVmBase(RangeItem<PersistableElement> model, IProvider<IEnumerable<Level>> levels) : base(levels)
    {
        _model = model;
    }
    

    public override PersistableElement CurrentItem
    {
        get => _model.From;
        set => SetProperty(ref _model.From, value);
    }
}
