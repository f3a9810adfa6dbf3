/*
 * Works out which settings-grid columns to show for the current tool mode. GetColumnVisibility
 * creates a fresh instance with the property defaults, then applies one of two branches depending
 * on GLOBAL_SETTINGS.IsSmartAssemblies, and finally applies truss overrides. The result depends
 * only on global flags read at call time: the Smart Assemblies flag, the floor/roof state,
 * concrete visibility and the truss flag. Callers should call it again after any of these flags
 * change.
 */
using System.Windows;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

/// <summary>
/// Column visibility for the settings grid. Columns with no initializer default to Visible, which
/// is the zero value of the Visibility enum; the rest start Collapsed.
/// </summary>
public class SmartAssembliesWindowColumnVisibility
{
    /// <summary>
    /// Empty on purpose; every starting value comes from the property initializers.
    /// </summary>
    public SmartAssembliesWindowColumnVisibility()
    {
    }
    public Visibility FramingLayerVisibility { get; set; } = Visibility.Collapsed;
    public Visibility TagFirstVisibility { get; set; } = Visibility.Collapsed;
    public Visibility SmartTagsVisibility { get; set; } = Visibility.Collapsed;

    public Visibility TagSecondVisibility { get; set; } = Visibility.Collapsed;

    public Visibility TagOtherCategoriesVisibility { get; set; } = Visibility.Collapsed;

    public Visibility ViewTypeVisibility { get; set; }

    public Visibility TagElementsVisibility { get; set; }

    public Visibility LayerNumberVisibility { get; set; } = Visibility.Collapsed;

    public Visibility GravityPointisVisibleVisibility { get; set; }

    public Visibility UpdateViewsVisibility { get; set; }

    public Visibility ViewsAreVisibleVisibility { get; set; }

    public Visibility TagWithLeadersVisibility { get; set; } = Visibility.Collapsed;

    public Visibility TagThirdVisibility { get; set; } = Visibility.Collapsed;

    public Visibility ReverseFrontBackWallViewsVisibility { get; set; } = Visibility.Collapsed;

    public Visibility InsertGravityPointVisibility { get; set; }

    public Visibility LengthenSectionViewVisibility { get; set; }

    public Visibility AllignAssemblyFrontViewVisibility { get; set; }

    public Visibility LeaveAssemblyOriginAsItIsVisibility { get; set; }

    public Visibility RotateViews90ColumnVisibility { get; set; } = Visibility.Collapsed;

    /// <summary>
    /// Localized once for each new instance. In framing mode, floor and roof replace it with the
    /// roof caption.
    /// </summary>
    public string Rotate90Caption { get; set; } = Localization.GetString("globalCaptionRotateViews");

    /// <summary>
    /// Separate from RotateViews90ColumnVisibility. This one starts Visible, while the column flag
    /// starts Collapsed.
    /// </summary>
    public Visibility RotateViews90Visibility { get; set; }

    public Visibility CreateDetailViewVisibility { get; set; }

    public Visibility CreateDetailViewLaterVisibility { get; set; }

    public Visibility NumberOfVisibleViewsVisibility { get; set; } = Visibility.Collapsed;

    public Visibility InsertGridsVisibility { get; set; } = Visibility.Collapsed;

    public Visibility TransferAnnotationsFromTemplateSheetVisibility { get; set; } = Visibility.Collapsed;

    public static SmartAssembliesWindowColumnVisibility GetColumnVisibility()
    {
        // A new object on each call, so one caller's changes never leak into another's.
        var r = new SmartAssembliesWindowColumnVisibility();
        // The framing branch and the Smart Assemblies branch each set their own columns; anything
        // not set in a branch keeps its default.
        if (!GLOBAL_SETTINGS.IsSmartAssemblies)
        {
            // Framing mode shows the rotate, framing layer, smart tags and layer number columns.
            // It hides the view type, element tag, update, leader, lengthen, align and origin
            // columns.
            r.RotateViews90ColumnVisibility = Visibility.Visible;
            r.FramingLayerVisibility = Visibility.Visible;
            r.TagFirstVisibility = Visibility.Collapsed;
            r.TagSecondVisibility = Visibility.Collapsed;
            r.SmartTagsVisibility = Visibility.Visible;
            // Has no effect here: TagSecondVisibility was already set to Collapsed just above.
            if (!TreeNodesInfoVM.IsConcreteVisible())
            {
                r.TagSecondVisibility = Visibility.Collapsed;
            }

            r.TagThirdVisibility = Visibility.Collapsed;
            r.ViewTypeVisibility = Visibility.Collapsed;
            r.TagElementsVisibility = Visibility.Collapsed;
            r.TagOtherCategoriesVisibility = Visibility.Collapsed;
            r.LayerNumberVisibility = Visibility.Visible;
            r.UpdateViewsVisibility = Visibility.Collapsed;
            r.TagWithLeadersVisibility = Visibility.Collapsed;
            r.LengthenSectionViewVisibility = Visibility.Collapsed;
            r.AllignAssemblyFrontViewVisibility = Visibility.Collapsed;
            r.LeaveAssemblyOriginAsItIsVisibility = Visibility.Collapsed;

            // For floor and roof the rotate column only changes its caption; the wall-only columns
            // stay hidden.
            if (GLOBAL_STATE.IsFloorRoof())
                r.Rotate90Caption = Localization.GetString("globalCaptionRotateViewsRoof");
            else
            {
                r.ReverseFrontBackWallViewsVisibility = Visibility.Visible;
                r.InsertGridsVisibility = Visibility.Visible;
            }

            // Only framing hides this column. Smart Assemblies keeps the Visible default.
            r.CreateDetailViewLaterVisibility = Visibility.Collapsed;
            // Framing mode turns on both of these. The Smart Assemblies branch turns on only the
            // transfer column.
            r.NumberOfVisibleViewsVisibility = Visibility.Visible;
            r.TransferAnnotationsFromTemplateSheetVisibility = Visibility.Visible;
        }
        else
        {
            // Smart Assemblies leaves FramingLayer, LayerNumber and NumberOfVisibleViews at their
            // Collapsed defaults. UpdateViews, ViewType and CreateDetailViewLater stay at their
            // Visible defaults.
            r.RotateViews90Visibility = Visibility.Visible;
            r.RotateViews90ColumnVisibility = Visibility.Visible;
            r.ReverseFrontBackWallViewsVisibility = Visibility.Visible;
            r.InsertGridsVisibility = Visibility.Visible;
            // Leaders and element tags are shown only in Smart Assemblies. The truss block below
            // can still collapse both.
            r.TagWithLeadersVisibility = Visibility.Visible;
            r.TagOtherCategoriesVisibility = Visibility.Collapsed;
            r.TagFirstVisibility = Visibility.Collapsed;
            r.TagThirdVisibility = Visibility.Collapsed;
            r.TagElementsVisibility = Visibility.Visible;
            r.SmartTagsVisibility = Visibility.Visible;
            r.TransferAnnotationsFromTemplateSheetVisibility = Visibility.Visible;
        }

        // The truss overrides run after either branch, so they win over both. SmartTags stays
        // Visible here as well.
        if (GLOBAL_PARAMETERS.IsTruss)
        {
            // Example: framing with a wall and a truss. The branch makes ReverseFrontBackWallViews
            // and InsertGrids Visible. This block collapses ReverseFrontBackWallViews again, but
            // InsertGrids stays Visible because the truss block does not touch it.
            r.TagElementsVisibility = Visibility.Collapsed;
            // Views-are-visible and create-detail-view are set only here. Outside truss mode they
            // keep their Visible defaults.
            r.ViewsAreVisibleVisibility = Visibility.Collapsed;
            r.LengthenSectionViewVisibility = Visibility.Collapsed;
            r.ReverseFrontBackWallViewsVisibility = Visibility.Collapsed;
            r.CreateDetailViewVisibility = Visibility.Collapsed;
            r.TagFirstVisibility = Visibility.Collapsed;
            r.TagSecondVisibility = Visibility.Collapsed;
            r.SmartTagsVisibility = Visibility.Visible;
            r.TagWithLeadersVisibility = Visibility.Collapsed;
            r.TagThirdVisibility = Visibility.Collapsed;
        }

        // The caller receives the combined result of the defaults, the mode branch and the truss
        // overrides.
        return r;
    }
}
