using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Writes and reads the framing parameters of members: their lock, row and layout group,
    /// build-in-place and wall link flags, rotation, extension of their ends, slope angles at the
    /// ends, the width of the layer they frame and the type's offsets and usage.
    /// </summary>
    public static class BeamCreator
    {
        private const string UsageParameter = "Usage";

        private const string LayerWidthParameter = "#d";

        /// <summary>
        /// The ends that joined other members before a member was turned, by member.
        /// </summary>
        private static readonly Dictionary<ElementId, bool[]> JoinsBeforeRotate = new Dictionary<ElementId, bool[]>();

        /// <summary>
        /// Set while custom joins decide which members are turned by 180 degrees, so the automatic
        /// turning of members leaves them as the joins set them.
        /// </summary>
        public static bool SetRotate180ParameterFromCustomJoins { get; set; }

        /// <summary>
        /// A member the user locked in place is left where it is by the framing updates.
        /// </summary>
        public static bool IsBeamLocked(Element beam)
        {
            return beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.LOCK_POSITION);
        }

        public static void SetRowNumber(Element beam, int rowNumber)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROW, rowNumber);
        }

        public static void SetGroupNumber(Element beam, int groupNumber)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.GroupIndex, groupNumber);
        }

        public static void SetBuildInPlace(Element beam, bool buildInPlace)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BUILD_IN_PLACE, buildInPlace);
        }

        public static void SetLinkToConnectedWall(Element beam, bool linkToConnectedWall)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LINK_TO_WALL, linkToConnectedWall);
        }

        public static void SetIsRotated180(Element beam, bool isRotated180)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROTATED180, isRotated180);
        }

        /// <summary>
        /// Whether the member's end (0 the start, 1 the end) is extended by its configuration.
        /// </summary>
        public static void SetExtended(Element beam, int end, bool extended)
        {
            FramingParameterUtils.SetParameterValue(beam, end == 0 ? GLOBAL_PARAMETERS.ExtendStart : GLOBAL_PARAMETERS.ExtendEnd, extended);
        }

        /// <summary>
        /// Whether both ends of the member are extended by its configuration.
        /// </summary>
        public static void SetExtended(Element beam, bool extended)
        {
            SetExtended(beam, 0, extended);
            SetExtended(beam, 1, extended);
        }

        public static void SetSlopeAngleStart(Element beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START, angle);
        }

        public static void SetSlopeAngleEnd(Element beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END, angle);
        }

        /// <summary>
        /// The width of the layer the member frames, which its formulas take as its depth.
        /// </summary>
        public static void SetCurentLayerWidth(Element beam, double layerWidth)
        {
            FramingParameterUtils.SetParameterValue(beam, LayerWidthParameter, layerWidth);
        }

        public static double GetFaceOffset(Element beamType)
        {
            return beamType.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.FACE_OFFSET);
        }

        public static double GetCutOffset(Element beamType)
        {
            return beamType.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.CUT_OFFSET);
        }

        /// <summary>
        /// The member's cross-section rotation, in radians.
        /// </summary>
        public static double GetSectionRotation(Element beam)
        {
            Parameter parameter = beam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            return parameter != null && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : 0;
        }

        /// <summary>
        /// What the member is used as (stud, plate, brace, ...), from the member or its type.
        /// </summary>
        public static string GetBeamUsage(this Element beam)
        {
            return FramingParameterUtils.LookupParameter(beam, UsageParameter, true)?.AsString() ?? string.Empty;
        }
        /// <summary>
        /// The member no longer joins the members it touches at either end.
        /// </summary>
        public static void DisallowJoins(FamilyInstance beam)
        {
            StructuralFramingUtils.DisallowJoinAtEnd(beam, 0);
            StructuralFramingUtils.DisallowJoinAtEnd(beam, 1);
        }

        /// <summary>
        /// Before a member is turned its ends stop joining, so the members it touches are not
        /// dragged along; the ends that joined are kept for AllowJoinsRotate.
        /// </summary>
        public static void DisallowJoinsRotate(FamilyInstance beam)
        {
            if (beam == null)
            {
                return;
            }

            if (!JoinsBeforeRotate.ContainsKey(beam.Id))
            {
                JoinsBeforeRotate[beam.Id] = new[]
                {
                    StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 0),
                    StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 1)
                };
            }

            DisallowJoins(beam);
        }

        /// <summary>
        /// After a member is turned, the ends that joined before DisallowJoinsRotate join again.
        /// </summary>
        public static void AllowJoinsRotate(FamilyInstance beam)
        {
            if (beam == null || !JoinsBeforeRotate.TryGetValue(beam.Id, out bool[] joined))
            {
                return;
            }

            JoinsBeforeRotate.Remove(beam.Id);
            for (int end = 0; end < 2; end++)
            {
                if (joined[end])
                {
                    StructuralFramingUtils.AllowJoinAtEnd(beam, end);
                }
            }
        }

        /// <summary>
        /// A member whose formulas are a plate's (plates, braces, bridging, rim joists, girders,
        /// boards and truss chords).
        /// </summary>
        public static bool IsPlateForFormulas(Element beam)
        {
            return beam != null && BeamAutoParameterFiller.IsPlateByContains(beam);
        }

        /// <summary>
        /// A member whose formulas are a stud's (studs, joists, columns, posts and truss webs).
        /// </summary>
        public static bool IsStudForFormulas(Element beam)
        {
            return beam != null && BeamAutoParameterFiller.IsStudByContainsOrColumn(beam);
        }
    }
}
