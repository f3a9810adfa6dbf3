using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// One view of a view configuration (an assembly view or a smart view): its kind, name and
    /// number among the views of its kind, the framed layer it shows, its view template and the
    /// tagging configuration its views are tagged with.
    /// </summary>
    public interface IViewConfigItem
    {
        RevitAssemblyViewType AssemblieViewType { get; }

        string ViewName { get; }

        AssemblyViewViewNumberId ViewNumber { get; }

        FrameLayerType LayerType { get; }

        ViewTemplateConfigItem ViewTemplate { get; }

        TaggingConfigItem TaggingTemplateUnitDependent { get; }
    }
}
