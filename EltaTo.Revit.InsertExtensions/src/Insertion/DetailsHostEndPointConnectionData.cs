/*
 * Carries the facts about how a detail's host end meets a connected element. The end indices use 0
 * for start, 1 for end and -1 for none. SetInsertedDetail reads the direction to decide whether
 * the work plane is already correct. SetParatemeters reads the indices to write the Start/End
 * flags. SetOtherLocationsFalse uses IsStartEndGonnaBeWrittenElsware to leave HostStart or HostEnd
 * untouched.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    public class DetailsHostEndPointConnectionData
    {
        public bool IsButtJoin { get; set; }
        public ConnectionDirection ConnectionType { get; set; }

        /// <summary>
        /// For JSON parsing
        /// </summary>
        public DetailsHostEndPointConnectionData() { }
        public int ConnectedEndIndex { get; set; } = -1;
        public int ConnectedEndIndexForWritingStartEnd { get; set; } = -1;
        public int OtherConnectedElementEndIndex { get; set; } = -1;

        /// <summary>
        /// When the connected element is not compatible with detail's host
        /// </summary>
        public XYZ DirectionFromIntersectionToConnectedElement { get; set; }

        /// <summary>
        /// True only for HostStart with index 0 or HostEnd with index 1. The default -1 gives false
        /// for every location.
        /// </summary>
        public bool IsStartEndGonnaBeWrittenElsware(Location item) 
        {
            return (item == Location.HostStart && ConnectedEndIndexForWritingStartEnd == 0)
                || (item == Location.HostEnd && ConnectedEndIndexForWritingStartEnd == 1);
        }
    }
}
