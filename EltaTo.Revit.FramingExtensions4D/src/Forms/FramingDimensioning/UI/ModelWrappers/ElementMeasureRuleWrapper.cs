using System.Collections.Generic;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// The rule for dimensioning single elements, as the dialog edits it. A rule without a dimension
/// type cannot dimension anything and reports it.
/// </summary>
public class ElementMeasureRuleWrapper : ModelWrapper<ElementMeasureRule>
{
    public ElementMeasureRuleWrapper(ElementMeasureRule model) : base(model)
    {
        ValidateProperty(nameof(DimensionType));
    }

    public DisplayModel DimensionType
    {
        get => GetValue<DisplayModel>();
        set => SetValue(value);
    }

    protected override IEnumerable<string> Validate(string propertyName)
    {
        if (propertyName == nameof(DimensionType) && string.IsNullOrEmpty(DimensionType?.Id))
        {
            yield return Ac.Mui.Localization.GetString("messageSelectDimensionType", "Select a dimension type.");
        }
    }
}
