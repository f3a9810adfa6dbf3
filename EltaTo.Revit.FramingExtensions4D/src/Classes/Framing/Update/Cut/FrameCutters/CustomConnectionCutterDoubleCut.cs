using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters
{
    /// <summary>
    /// Cuts the members of a custom join against the other members of the frame, each by its own
    /// cut settings: a member reached near its start or its end takes the cut type of that end,
    /// one reached along its length the member's cut type. The opening elements cut the members
    /// they reach with their voids.
    /// </summary>
    public class CustomConnectionCutterDoubleCut
    {
        private readonly List<KeyValuePair<FamilyInstance, CustomCutSettings>> _members;
        private readonly List<FamilyInstance> _toCutAgainst;
        private readonly List<FamilyInstance> _openingElements;

        public CustomConnectionCutterDoubleCut(List<KeyValuePair<FamilyInstance, CustomCutSettings>> members,
            List<FamilyInstance> toCutAgainst, List<FamilyInstance> openingElements)
        {
            _members = members ?? new List<KeyValuePair<FamilyInstance, CustomCutSettings>>();
            _toCutAgainst = toCutAgainst ?? new List<FamilyInstance>();
            _openingElements = openingElements ?? new List<FamilyInstance>();
        }

        public void Cut()
        {
            foreach (var member in _members.Where(x => x.Key != null))
            {
                var doc = member.Key.Document;
                foreach (var other in _toCutAgainst.Where(x => x != null && TotalFrameCutUtils.AreBoxesOverlapping(member.Key, x)))
                {
                    TotalFrameCutUtils.CutByType(doc, member.Key, new[] { other }, GetCutType(member.Key, member.Value, other));
                }

                foreach (var opening in _openingElements.Where(x => x != null && TotalFrameCutUtils.AreBoxesOverlapping(member.Key, x)))
                {
                    if (!InstanceVoidCutUtils.GetCuttingVoidInstances(member.Key).Contains(opening.Id))
                    {
                        InstanceVoidCutUtils.AddInstanceVoidCut(doc, member.Key, opening);
                    }
                }
            }
        }

        /// <summary>
        /// The cut type of the end the other member lies at: the member's own cut type when the
        /// other member's middle lies along the member, away from its two ends by more than a
        /// tenth of its length.
        /// </summary>
        private static BridgingCutType GetCutType(FamilyInstance member, CustomCutSettings settings, FamilyInstance other)
        {
            var curve = (member.Location as LocationCurve)?.Curve;
            var box = other.get_BoundingBox(null);
            if (curve == null || box == null || settings.IsCutTypeAndSeparateEndsEqual())
            {
                return settings.CutType;
            }

            var middle = (box.Min + box.Max) / 2.0;
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            double endZone = start.DistanceTo(end) / 10.0;
            if (middle.DistanceTo(start) <= middle.DistanceTo(end))
            {
                return middle.DistanceTo(start) <= endZone + (box.Max - box.Min).GetLength() / 2.0 ? settings.CutStartType : settings.CutType;
            }

            return middle.DistanceTo(end) <= endZone + (box.Max - box.Min).GetLength() / 2.0 ? settings.CutEndType : settings.CutType;
        }
    }
}
