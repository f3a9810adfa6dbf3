using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The trimmers of one side of an opening as a custom connection, with whether the header
    /// and sill are extended over them where they can be, and which studs are then added under the
    /// extension.
    /// </summary>
    public class CustomTrimmerConnection : CustomConnectionBase
    {
        public bool ExtendSillAndHeaderIfAvailable { get; set; }

        public bool InsertAdditionalStudIfExtended { get; set; }

        public bool InsertSupportStudIfExtended { get; set; }

        /// <summary>
        /// Whether a member of this kind is extended over the trimmers: only headers and sills
        /// are.
        /// </summary>
        public bool GetExtend(StudType studType)
        {
            return ExtendSillAndHeaderIfAvailable && (studType == StudType.HeaderStud || studType == StudType.SillStud);
        }

        /// <summary>
        /// A copy through the XML form: nothing is shared with this one.
        /// </summary>
        public CustomTrimmerConnection CloneXML()
        {
            return (CustomTrimmerConnection)Serializer.DeserializeXml(Serializer.SerializeXml(this), typeof(CustomTrimmerConnection), false);
        }
    }
}
