/*
 * Pairs a point with a spatial element such as a room or space, both kept as public fields; the
 * constructor with arguments sets both, and the parameterless one leaves both null until they are
 * assigned.
 */
using Autodesk.Revit.UI;

using System.Xml.Serialization;
using ellipses = Autodesk.Revit.DB.Ellipse;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using Autodesk.Revit.DB.Architecture;
using EltaTo.Utilities.SerializationUtils;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public class ZaltezaCheckPointRoom
    {
        public XYZ CheckPoint;
        public SpatialElement Room;
        public ZaltezaCheckPointRoom(XYZ CheckPoint, SpatialElement Room)
        {
            this.CheckPoint = CheckPoint;
            this.Room = Room;
        }
        public ZaltezaCheckPointRoom() { }
    }
}
