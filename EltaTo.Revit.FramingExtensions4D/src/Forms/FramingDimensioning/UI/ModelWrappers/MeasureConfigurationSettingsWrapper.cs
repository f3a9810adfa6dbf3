using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// The settings of a measure configuration; TotalMeasureDetails wraps its total dimension
/// settings once.
/// </summary>
public class MeasureConfigurationSettingsWrapper : ModelWrapper<MeasureConfigurationSettings>
{
    public MeasureConfigurationSettingsWrapper(MeasureConfigurationSettings model) : base(model)
    {
        TotalMeasureDetails = new TotalMeasureDetailsWrapper(model.TotalMeasureDetails);
    }

    public TotalMeasureDetailsWrapper TotalMeasureDetails { get; }
}
