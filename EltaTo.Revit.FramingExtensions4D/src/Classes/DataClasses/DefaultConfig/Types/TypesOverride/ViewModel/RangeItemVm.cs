/*
 * Pairs a From selector and a To selector over the same range item and level provider. Each
 * selector builds its own option list and writes straight into the range item's matching bound.
 */
using System.Collections.Generic;
using EltaTo.Common.Persistance;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Wpf.Extensions.Model;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public class RangeItemVm : SimpleModelWrapper<RangeItem<PersistableElement>>
{
    public RangeItemVm(RangeItem<PersistableElement> model , IProvider<IEnumerable<Level>> levels) : base(model)
    {
        From = new SelectLevelFromVmBase(model, levels);
        To = new SelectLevelToVmBase(model, levels);
    }

    public SelectLevelFromVmBase From { get; private set; }
    public SelectLevelToVmBase To { get; private set; }
}
