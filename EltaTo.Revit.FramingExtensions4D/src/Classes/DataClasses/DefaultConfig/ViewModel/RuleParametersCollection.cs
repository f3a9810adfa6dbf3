using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The rules of one settings tab, with the choice whether the tab shows the symbolic preview of
    /// its member types beside them.
    /// </summary>
    public class RuleParametersCollection : ObservableCollectionEx<RuleParameterExtended>
    {
        public bool IsSymbolicPreviewVisible { get; set; } = true;
    }
}
