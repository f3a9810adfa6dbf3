/*
 * Wraps a MeasureRule so that views can bind to its category, size visibility flags and dimension
 * sides. Each property reads and writes the model property with the same name through
 * ModelWrapper. A set raises a notification only when the value changes.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.UI.Base;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingDimensioning.UI.ModelWrappers;
public class MeasureRuleWrapper : ModelWrapper<MeasureRule>
{
    static IReadOnlyCollection<HorizontalDirection> TotalHorizontalSidesStatic { get; set; }
    static IReadOnlyCollection<VerticalDirection> TotalVerticalSidesStatic { get; set; }

    public MeasureRuleWrapper(MeasureRule model) : base(model)
    {
    }

    public Guid ID
    {
        get => GetValue<Guid>();
        set => SetValue(value);
    }

    public BuiltInCategory Category
    {
        get => GetValue<BuiltInCategory>();
        set => SetValue(value);
    }

    public bool ShowVerticalSize
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public bool ShowHorizontalSize
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public VerticalDirection HorizontalSizeDimensionSide
    {
        get => GetValue<VerticalDirection>();
        set => SetValue(value);
    }

    public HorizontalDirection VerticalSizeDimensionSide
    {
        get => GetValue<HorizontalDirection>();
        set => SetValue(value);
    }

    /// <summary>
    /// This is read-only here; changing elements of the returned array goes through no setter, so
    /// no change notification is raised.
    /// </summary>
    public MeasureDetails[] MeasureDetails => GetValue<MeasureDetails[]>();
}
