using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.WorkshopDrawings.TextNote;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Adds grouping and join options on top of the shared measurement settings.
    /// </summary>
    public class MeasurementDetails : MeasurementDetailsBase
    {
        /// <summary>
        /// Initialize new empty instance.
        /// </summary>
        public MeasurementDetails()
        {
            Grouping = new GroupingConfiguration();
        }

        /// <summary>
        /// Puts all the dimensions in one group.
        /// </summary>
        public bool JoinMeasurements { get; set; }
        /// <summary>
        /// Configuration for grouping dimensions.
        /// </summary>
        public GroupingConfiguration Grouping { get; set; }

        /// <summary>
        /// Not written to XML; set again after loading.
        /// </summary>
        [XmlIgnore]
        public string ImagePath { get; set; }
    }
}
