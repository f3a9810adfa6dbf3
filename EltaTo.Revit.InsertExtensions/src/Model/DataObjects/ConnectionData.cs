using EltaTo.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Model.DataObjects
{
    /// <summary>
    /// An element met by the host: where they meet, which element it is and on which side of the
    /// host it lies; null ConnectionDirection lets the rule's own location decide.
    /// </summary>
    public class ConnectionData : DetailsHostEndPointConnectionData
    {
        public XYZ Point { get; set; }
        public long ConnectToElementId { get; set; }
        public Location? ConnectionDirection { get; set; }

        /// <summary>
        /// Along the connected element, away from the joint.
        /// </summary>
        public XYZ ConnectedElementDirectionFromConnection { get; set; }

        /// <summary>
        /// The host's side vector that faces the connected element.
        /// </summary>
        public XYZ DirectionFromIntersectionToConnectedElementByMainElementVectors { get; set; }
    }
}
