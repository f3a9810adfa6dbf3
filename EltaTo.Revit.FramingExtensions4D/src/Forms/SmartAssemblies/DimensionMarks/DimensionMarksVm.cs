/*
 * View model that starts with three available mark items, BOTTOM, VERTIC and DEPTH, next to the
 * selected items held by the base class. Once SelectedItems is filled,
 * SynchronizeSelectedWithAvailabale takes every selected kind out of AvailableItems. GetCopy
 * duplicates the whole view model.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.WorkshopDrawings.Features.TextNoteFormula;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensionMarks
{
    public class DimensionMarksVm : DimensionMarksBase<DimensionMarkMajorItem>
    {
        public DimensionMarksVm()
        {
            var availableParams = new TrulyObservableCollection<DimensionMarkMajorItem>();

            availableParams.Add(new DimensionMarkMajorItem(DimensionMarkMajorItemType.BOTTOM));
            availableParams.Add(new DimensionMarkMajorItem(DimensionMarkMajorItemType.VERTIC));
            availableParams.Add(new DimensionMarkMajorItem(DimensionMarkMajorItemType.DEPTH));


            AvailableItems = availableParams;
        }


        /// <summary>
        /// synchro selected with available
        /// </summary>
        public void SynchronizeSelectedWithAvailabale()
        {
            foreach (var selected in SelectedItems)
            {
                // Items are matched by Parameter, not by reference, and only the first match is
                // removed. Example: with DEPTH selected, BOTTOM and VERTIC stay available.
                var availablePar = AvailableItems.FirstOrDefault(x => x.Parameter == selected.Parameter);

                if (availablePar != null)
                {
                    AvailableItems.Remove(availablePar);
                }
            }
        }




        public DimensionMarksVm GetCopy()
        {
            // Copies through ObjectCopier.CloneXML instead of the MemberwiseClone used by the item
            // classes' GetCopy methods.
            return ObjectCopier.CloneXML(this)  ;
        }
    }
}
