/*
 * Wraps the sort and numbering configuration and keeps its four structural framing sort types
 * mutually exclusive. Selecting one deselects the other three, while other item types are left
 * alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class SortAndNumberingConfigurationVm
    {
        public SortAndNumberingConfiguration Model { get; set; }
        public SortAndNumberingConfigurationVm(SortAndNumberingConfiguration model)
        {
            Model = model;
            // Only items in the list at construction are subscribed; a list assigned later through
            // Items gets no handler.
            model.Items.ForEach(x => x.PropertyChanged += IsSelectedChanged);
        }

        public List<MultiSelectSortNumberItemModel> Items
        {
            get => Model.Items;
            set => Model.Items = value;
        }

        void IsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                if (sender is MultiSelectSortNumberItemModel item && item.IsSelected)
                {
                    if(IsFraming(item))
                    {
                        // Setting the others to false raises IsSelected again for them, but those
                        // calls stop at the IsSelected check, so no loop arises. Items are matched
                        // by their Item type, not by reference.
                        Model.Items.Where(IsFraming).Where(x => x.Item != item.Item).ForEachExt(x => x.IsSelected = false);
                    }

                }
            }
        }

        private static bool IsFraming(MultiSelectSortNumberItemModel item)
        {
            return item.Item == SortAndNumberingType.SortStrFramingByAssemblyName ||
                   item.Item == SortAndNumberingType.SortStrFramingById ||
                   item.Item == SortAndNumberingType.SortStrFramingByWallMark ||
                   item.Item == SortAndNumberingType.SortStructuralFramingFromStartToEnd;
        }

    }
}
