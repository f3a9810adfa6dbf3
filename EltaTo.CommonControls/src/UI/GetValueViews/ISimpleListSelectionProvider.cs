/*
 * Contract for offering display-wrapped items of type T and providing one value of T.
 */
using System.Collections.Generic;
using EltaTo.Common.Model;

namespace EltaTo.CommonControls.UI.GetValueViews
{
    public interface ISimpleListSelectionProvider<T>
    {
        List<DisplayModel<T>> AvailableItems { get; set; }
        T Provide();
    }
}
