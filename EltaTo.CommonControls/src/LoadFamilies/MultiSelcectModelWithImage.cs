/*
 * Adds an image string to the multi-select model.
 */
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class MultiSelcectModelWithImage<T>: MultiSelcectModel<T>
    {
   public string Image { get; set; }
    }
}
