using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.WorkshopDrawings.TextNote;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// The total dimension settings of a configuration: the dimension types and text notes of the
/// vertical and horizontal totals.
/// </summary>
public class TotalMeasureDetailsWrapper : ModelWrapper<TotalMeasureDetails>
{
    public TotalMeasureDetailsWrapper(TotalMeasureDetails model) : base(model)
    {
    }

    public DisplayModel VerticalDimensionType
    {
        get => GetValue<DisplayModel>();
        set => SetValue(value);
    }

    public DisplayModel HorizontalDimensionType
    {
        get => GetValue<DisplayModel>();
        set => SetValue(value);
    }

    public TextNoteText VerticalTextNote => Model.VerticalTextNote;

    public TextNoteText HorizontalTextNote => Model.HorizontalTextNote;
}
