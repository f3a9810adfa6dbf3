using System.Collections.Generic;
using EltaTo.Revit.Extentions.InsertElements.VirtualGrid;

namespace EltaTo.Revit.Extentions.InsertElements
{
    /// <summary>
    /// A controller to Aplly virtual grid binding. Virutal grid binding act as instruction which element should be inserted
    /// in relation to virutal grid and which one should be inserted without virutal grid connection
    /// </summary>
    public interface IVirtualGridBindingController
    {
        /// <summary>
        /// Run the gird binding alghorithm with the selected virutal grid manager
        /// </summary>
        /// <param name="vgManger">Selected Virtual Grid Manager that have all the grids used in current Bim</param>
        /// <returns>List of ELements with binding status</returns>
        List<InsertedElement> CheckBinding(IVirtualGridManager vgManger);
    }
}
