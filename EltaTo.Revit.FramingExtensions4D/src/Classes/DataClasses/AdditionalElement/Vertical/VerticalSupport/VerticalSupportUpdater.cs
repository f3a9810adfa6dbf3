using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Puts new additional support studs into a frame. Support studs may run across openings, so
    /// the opening boxes the creator gathers set no bounds to them.
    /// </summary>
    public class VerticalSupportUpdater
    {
        private readonly WallFramingManager _frameManager;

        public VerticalSupportUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Lays the support stud from the member below it to the member above it at its distance
        /// along the frame (the members chosen for the whole group where the stud has none of its
        /// own). False when either member or the point it is measured from is gone.
        /// </summary>
        public bool CreateUpdateSupportStud(AdditionalVerticalAdditionalStudCreateData support,
            AdditionalVerticalAdditionalStudCreateData groupSettings)
        {
            support.StartSegment ??= groupSettings?.StartSegment;
            support.EndSegment ??= groupSettings?.EndSegment;
            return AdditionalVerticalSupportStudGroupUpdater.Place(support, _frameManager, _frameManager.FrameHost.Document);
        }
    }
}
