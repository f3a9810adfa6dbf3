using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// A configuration of the views made for an assembly or a host (assembly views, smart views).
    /// </summary>
    public interface IViewConfig
    {
        /// <summary>
        /// The item of the configuration that the view was made from, or null.
        /// </summary>
        IViewConfigItem GetIViewParameters(View v);
    }
}
