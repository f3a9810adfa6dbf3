/*
 * Wraps rebar measure settings for the UI and exposes a presentation mode combo box that edits the
 * same settings object. The wrapper hides itself when the global proficiency level is Notice.
 */
using System.Windows;
using EltaTo.CommonControls.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;

public class RebarCommonMeasureSettingsWrapper(RebarCommonMeasureSettings model) : ModelWrapper<RebarCommonMeasureSettings>(model)
{
    /// <summary>
    /// The combo box gets the same model instance as the wrapper, so a selection there changes the
    /// wrapped settings directly.
    /// </summary>
    public RebarPresentationModeWithNoneComboboxVm RebarPresentation { get; set; } = new(model);

    /// <summary>
    /// Read from the global setting each time it is accessed; for example, at Notice it yields
    /// Collapsed, and at any other level it yields Visible.
    /// </summary>
    public Visibility Visibility => 
        GLOBAL_SETTINGS.UserProficiencySmartDimensions == UserProficiencyLevel.Notice ? 
            Visibility.Collapsed : 
            Visibility.Visible;
}
