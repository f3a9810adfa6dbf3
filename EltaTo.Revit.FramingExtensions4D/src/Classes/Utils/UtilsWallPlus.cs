using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Placing the members of a segment: the slots of its members brought to the count its
    /// configuration asks for, a member moved onto its line, and a member turned to face a direction.
    /// </summary>
    public static class UtilsWallPlus
    {
        public static void RemoveAddSegmentFramingBeams(VerticalFrameSegment segment, int count, Document doc)
        {
            RemoveAddSegmentFramingBeams(segment?.ProfileCurve, count, doc);
        }

        /// <summary>
        /// Brings the member slots of the curve to the count: the last members beyond it are
        /// deleted from the model with their split pieces, and empty slots are added for the
        /// members still to place.
        /// </summary>
        public static void RemoveAddSegmentFramingBeams(ProfileCurve profileCurve, int count, Document doc)
        {
            if (profileCurve == null)
            {
                return;
            }

            profileCurve.FramingBeamsMngr ??= new FramingBeamsManager();
            List<FramingBeam> beams = profileCurve.FramingBeamsMngr.FramingBeams ??= new List<FramingBeam>();
            var toDelete = new List<string>();
            while (beams.Count > System.Math.Max(count, 0))
            {
                FramingBeam last = beams[beams.Count - 1];
                beams.RemoveAt(beams.Count - 1);
                toDelete.Add(last.BeamUID);
                toDelete.AddRange((last.SplittedBeams ?? new List<FramingBeam>()).Select(x => x.BeamUID));
            }

            DocumentUtils.DeleteElements(doc, toDelete.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList());
            while (beams.Count < count)
            {
                profileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
            }
        }

        /// <summary>
        /// Moves the member onto the curve and gives it the type; the slot of the member in the
        /// manager, when one is given, records the new line. Its ends stop joining when asked.
        /// </summary>
        public static void AssignLocationCurve(FamilyInstance beam, Curve curve, FamilySymbol symbol, FramingBeamsManager beamsManager = null,
            bool disallowJoins = false)
        {
            if (beam == null || curve == null)
            {
                return;
            }

            if (symbol != null && beam.Symbol?.Id != symbol.Id)
            {
                beam.ChangeTypeId(symbol.Id);
            }

            if (beam.Location is LocationCurve location)
            {
                location.Curve = curve;
            }

            if (disallowJoins)
            {
                BeamCreator.DisallowJoins(beam);
            }

            FramingBeam slot = beamsManager?.Find(beam.UniqueId);
            if (slot != null)
            {
                slot.LocationCurve = new SerializableCurve(curve);
            }
        }

        /// <summary>
        /// Turns the member about its line to face the direction: the other way when it is turned
        /// by half a turn, when the frame turns its members by half a turn, and when the wall is
        /// flipped; two of these cancel.
        /// </summary>
        public static void RotateBeamY(bool frameRotated180, Wall wall, FamilyInstance beam, bool rotate180, XYZ direction)
        {
            if (wall != null && wall.Flipped)
            {
                rotate180 = !rotate180;
            }

            RotateBeam(beam, rotate180 ? direction.Negate() : direction, frameRotated180);
        }

        public static void RotateBeam(FamilyInstance beam, XYZ direction, bool frameRotated180)
        {
            if (beam == null || direction == null)
            {
                return;
            }

            CommonTypeInfoBase.RotateBeam(beam, frameRotated180 ? direction.Negate() : direction, null);
        }

        /// <summary>
        /// A steel member keeps its profile drawn as before a turn until its cross-section
        /// rotation is written again and the document regenerated.
        /// </summary>
        public static void RefreshSteelElementRotate(FamilyInstance beam)
        {
            Parameter rotation = beam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            if (rotation == null || rotation.IsReadOnly)
            {
                return;
            }

            rotation.Set(rotation.AsDouble());
            DocumentRefreshUtils.RegenerateDocument(beam.Document);
        }
    }
}
