/*
 * Exposes a settable ComboBoxRevitVM as the implementer's data context.
 */
namespace EltaTo.CommonControls.UI.ItemsSelection
{
    public interface ICmbBoxRevit
    {
        ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; }
    }
}
