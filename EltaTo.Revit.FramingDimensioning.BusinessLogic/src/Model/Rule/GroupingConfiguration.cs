/*
 * Stores the UI state and dimension grouping choices for one measurement: an expand flag that
 * defaults to true, an image path left out of XML serialization, and three grouping slots filled
 * in by the constructor.
 */
using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class GroupingConfiguration
    {
        private bool _isExpandedUI = true;

        public GroupingConfiguration()
        {
            Initialize();
        }

        public bool IsExpandedUI
        {
            get { return _isExpandedUI; }
            set { _isExpandedUI = value; }
        }

        [XmlIgnore]
        public string ImagePath { get; set; }

        public SelectionDisplayModel[] DimensionGroups { get; set; }

        private void Initialize()
        {
            // Creates exactly three slots, each preselected with a model of id "0" and an empty
            // name, so the array and its entries are non-null after construction.
            DimensionGroups = new SelectionDisplayModel[] {
                new SelectionDisplayModel()
                {
                    SelectedModel = new DisplayModel("0", string.Empty)
                },
                new SelectionDisplayModel()
                {
                    SelectedModel = new DisplayModel("0", string.Empty)
                },
                new SelectionDisplayModel()
                {
                    SelectedModel = new DisplayModel("0", string.Empty)
                }
            };
        }
    }
}
