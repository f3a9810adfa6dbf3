/*
 * Wraps rebar measure filters and keeps the standard and stirrup/tie style flags mutually
 * exclusive. Each flag is stored in the model by property name, and turning one on clears the
 * other.
 */
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;

public class RebarMeasureFiltersWrapper(RebarMeasureFilters model) : ModelWrapper<RebarMeasureFilters>(model)
{
    public bool StyleStandard
    {
        get => GetValue<bool>(nameof(RebarMeasureFilters.StyleStandard));
        set
        {
            // The new value is stored first, so the other flag can be cleared afterwards.
            SetValue(value, nameof(RebarMeasureFilters.StyleStandard));

            // Only switching on clears the partner, so both flags may be false at once. Setting
            // StyleStandard to true while StyleStirrupTie is true calls the StyleStirrupTie setter
            // with false, which fails its own check and does not recurse.
            if (value && StyleStirrupTie)
            {
                StyleStirrupTie = false;
            }
        }
    }

    public bool StyleStirrupTie
    {
        get => GetValue<bool>(nameof(RebarMeasureFilters.StyleStirrupTie));
        set
        {
            SetValue(value, nameof(RebarMeasureFilters.StyleStirrupTie));

            if (value && StyleStandard)
            {
                StyleStandard = false;
            }
        }
    }
}
