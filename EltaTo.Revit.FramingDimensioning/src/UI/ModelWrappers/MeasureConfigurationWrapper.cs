/*
 * Wraps a MeasureConfiguration for binding. Name reads and writes the model through ModelWrapper,
 * ID is read-only, and Rules holds one MeasureRuleWrapper per model rule.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.UI.Base;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace EltaTo.Revit.FramingDimensioning.UI.ModelWrappers;
public class MeasureConfigurationWrapper : ModelWrapper<MeasureConfiguration>
{
    public MeasureConfigurationWrapper(MeasureConfiguration model) : base(model)
    {
        InitializeCollections();
    }

    public Guid ID => GetValue<Guid>();

    public string Name
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    public ObservableCollection<MeasureRuleWrapper> Rules { get; private set; }

    private void InitializeCollections()
    {
        // The collection is built once; adding or removing items here does not change Model.Rules,
        // and later changes to Model.Rules do not show up here.
        Rules = new ObservableCollection<MeasureRuleWrapper>(
            Model.Rules.Select(r => new MeasureRuleWrapper(r)));
    }
}
