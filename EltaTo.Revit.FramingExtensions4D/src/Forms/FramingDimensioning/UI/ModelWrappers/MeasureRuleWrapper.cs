using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// A measure rule as the settings tabs edit it.
/// </summary>
public class MeasureRuleWrapper : ModelWrapper<MeasureRule>
{
    public MeasureRuleWrapper(MeasureRule model) : base(model)
    {
    }

    /// <summary>
    /// The built-in category id the rule dimensions (-1 when it picks by group).
    /// </summary>
    public long Category
    {
        get => GetValue<long>();
        set => SetValue(value);
    }

    public CommonMeasureDetails CommonMeasureDetails => Model.CommonDetails;
}
