/*
 * Code-behind for the TagType XAML view; its only logic is the constructor, which loads the markup
 * and named elements through InitializeComponent.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

namespace EltaTo.Revit.SmartTags.Views;

/// <summary>
/// Interaction logic for TagType.xaml
/// </summary>
public partial class TagType
{
    public TagType()
    {
        InitializeComponent();
    }
}
