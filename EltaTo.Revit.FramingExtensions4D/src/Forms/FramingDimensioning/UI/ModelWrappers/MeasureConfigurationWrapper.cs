using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// A measure configuration as the settings screens edit it; Settings wraps its settings once.
/// </summary>
public class MeasureConfigurationWrapper : ModelWrapper<MeasureConfiguration>
{
    public MeasureConfigurationWrapper(MeasureConfiguration model) : base(model)
    {
        Settings = new MeasureConfigurationSettingsWrapper(model.Settings);
    }

    public MeasureConfigurationSettingsWrapper Settings { get; }

    public string Name
    {
        get => GetValue<string>();
        set => SetValue(value);
    }
}
