using EltaTo.Common.Model;

namespace EltaTo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels
{
    /// <summary>
    /// A slot that holds the item chosen for it.
    /// </summary>
    public class SelectionDisplayModel
    {
        public DisplayModel SelectedModel { get; set; }
    }
}
