using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.CreateElementUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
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

        private const string FlipedParameter = "Fliped";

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

        /// <summary>
        /// Places a framing member of the type along the curve on the level and marks it as a
        /// member of the frame of the host (and of the opening, when one is given). Its ends stop
        /// joining when asked; it is turned by 180 degrees when asked, and the document is
        /// regenerated after it when asked.
        /// </summary>
        public static FamilyInstance CreateBeam(TotalFrame.CreateBeamSettings settings, string frameHostUid, Document doc, FamilySymbol symbol, Level level,
            Curve insertCurve, bool disallowJoins, bool rotate180, string openingUid = "", bool regenerate = true)
        {
            FamilyInstance beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, insertCurve, symbol, level, StructuralType.Beam);
            if (beam == null)
            {
                return null;
            }

            if (disallowJoins)
            {
                DisallowJoins(beam);
            }

            StudInfo.PersistOn(beam, frameHostUid, string.IsNullOrEmpty(openingUid) ? null : openingUid);
            if (rotate180)
            {
                Set180DegreeRotationForBeam(beam, settings);
                SetIsRotated180(beam, true);
            }

            if (regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(doc);
            }

            return beam;
        }

        /// <summary>
        /// Turns the member's cross-section to the angle (radians, taken within one turn); its
        /// ends stop joining while it turns.
        /// </summary>
        public static void SetSectionRotationParameter(FamilyInstance beam, double angle, TotalFrame.CreateBeamSettings settings)
        {
            Parameter parameter = beam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            if (parameter == null || parameter.IsReadOnly)
            {
                return;
            }

            double fullTurn = 2.0 * System.Math.PI;
            angle %= fullTurn;
            if (angle < 0)
            {
                angle += fullTurn;
            }

            DisallowJoinsRotate(beam);
            parameter.Set(angle);
            AllowJoinsRotate(beam);
        }

        public static void Set0DegreeRotationForBeam(FamilyInstance beam, TotalFrame.CreateBeamSettings settings)
        {
            SetSectionRotationParameter(beam, GetFacingAngle(0, settings), settings);
        }

        public static void Set180DegreeRotationForBeam(FamilyInstance beam, TotalFrame.CreateBeamSettings settings)
        {
            SetSectionRotationParameter(beam, GetFacingAngle(System.Math.PI, settings), settings);
        }

        /// <summary>
        /// A quarter turn; against the direction given, when the member's line runs against it.
        /// </summary>
        public static void Set90DegreeRotationForBeam(FamilyInstance beam, TotalFrame.CreateBeamSettings settings, XYZ vectorOfElementLocationLine = null)
        {
            double angle = System.Math.PI / 2;
            if (vectorOfElementLocationLine != null && LocationUtils.GetLocationCurveCurve(beam) is Line line
                && line.Direction.DotProduct(vectorOfElementLocationLine) < 0)
            {
                angle = -angle;
            }

            SetSectionRotationParameter(beam, GetFacingAngle(angle, settings), settings);
        }

        public static void SetMinus90DegreeRotationForBeam(FamilyInstance beam, TotalFrame.CreateBeamSettings settings)
        {
            SetSectionRotationParameter(beam, GetFacingAngle(-System.Math.PI / 2, settings), settings);
        }

        /// <summary>
        /// Records whether the member faces against the direction; on a frame whose members face
        /// its left-to-right direction the other way round.
        /// </summary>
        public static void SetFlipedParameter(FamilyInstance beam, XYZ direction, bool rotate180FacingLeftToRight)
        {
            bool fliped = beam.FacingOrientation.DotProduct(direction) < 0;
            FramingParameterUtils.SetParameterValue(beam, FlipedParameter, rotate180FacingLeftToRight ? !fliped : fliped);
        }

        /// <summary>
        /// The angle a line of the frame makes with the frame's horizontal (its left-to-right
        /// direction), rising to the right positive; a line drawn the other way round gives the
        /// same angle when asked for its slope only.
        /// </summary>
        public static double GetAnglePerpendicularyWithGround(FrameVectorBase fv, XYZ vector, bool slopeOnly = false)
        {
            double angle = System.Math.Atan2(vector.DotProduct(fv.BottomToTop), vector.DotProduct(fv.LeftToRight));
            if (slopeOnly)
            {
                if (angle > System.Math.PI / 2)
                {
                    angle -= System.Math.PI;
                }
                else if (angle <= -System.Math.PI / 2)
                {
                    angle += System.Math.PI;
                }
            }

            return angle;
        }

        /// <summary>
        /// The slope a plate along the vector takes on its top or bottom face: the angle of the
        /// vector with the frame's horizontal, none when the plate is turned by the slope and its
        /// faces follow it.
        /// </summary>
        public static double GetSlope(XYZ vector, FrameVectorBase fv, bool rotateBySlope)
        {
            return rotateBySlope ? 0 : GetAnglePerpendicularyWithGround(fv, vector, true);
        }

        /// <summary>
        /// Writes the slope of the member's top face, or of its bottom face when asked.
        /// </summary>
        public static void SetAngle(Element beam, double angle, bool bottom)
        {
            FramingParameterUtils.SetParameterValue(beam, bottom ? GLOBAL_PARAMETERS.SLOPE_BOTTOM : GLOBAL_PARAMETERS.SLOPE_TOP, angle);
        }

        /// <summary>
        /// True when the member faces across the frame, so the side of its width runs along the
        /// frame and meets what stands beside it.
        /// </summary>
        public static bool IsConnectingToBSide(FamilyInstance beam, XYZ leftToRight, XYZ normal)
        {
            XYZ facing = beam.FacingOrientation;
            return System.Math.Abs(facing.DotProduct(normal)) >= System.Math.Abs(facing.DotProduct(leftToRight));
        }

        /// <summary>
        /// Members of a frame whose members face its left-to-right direction are turned half a
        /// turn further.
        /// </summary>
        private static double GetFacingAngle(double angle, TotalFrame.CreateBeamSettings settings)
        {
            return settings?.RotateFacingLeftToRight == true ? angle + System.Math.PI : angle;
        }
            /// <summary>
        /// True when the member is turned by the slope and its start (its end) takes a slope.
        /// </summary>
        public static bool IsStartRotateBySlope(FamilyInstance beam)
        {
            return IsRotateBySlopeAt(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START);
        }

        public static bool IsEndRotateBySlope(FamilyInstance beam)
        {
            return IsRotateBySlopeAt(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END);
        }

        private static bool IsRotateBySlopeAt(FamilyInstance beam, string angleParameter)
        {
            return beam != null && beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.ROTATED_BY_SLOPE)
                && System.Math.Abs(beam.GetParameterValueInstaceOrTypeDoubleNotNulable(angleParameter)) > 1e-9;
        }

        /// <summary>
        /// The level the member is placed on.
        /// </summary>
        public static void SetReferenceLevel(FamilyInstance beam, Level level)
        {
            Parameter parameter = beam?.get_Parameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
            if (parameter != null && !parameter.IsReadOnly && level != null)
            {
                parameter.Set(level.Id);
            }
        }

        /// <summary>
        /// Places the member's cross-section on its line (centred across and at its origin
        /// vertically); its ends stop joining, or join again, when asked; it records whether it
        /// faces against the direction when one is given.
        /// </summary>
        public static void SetCenterAndOtherCommonParameters(FamilyInstance beam, TotalFrame.CreateBeamSettings settings, bool? disallowJoins = null,
            XYZ facingDirection = null)
        {
            if (beam == null)
            {
                return;
            }

            SetCenterParameters(beam, ZJustification.Origin);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.CENTERED, true);
            if (disallowJoins == true)
            {
                DisallowJoins(beam);
            }
            else if (disallowJoins == false)
            {
                StructuralFramingUtils.AllowJoinAtEnd(beam, 0);
                StructuralFramingUtils.AllowJoinAtEnd(beam, 1);
            }

            if (facingDirection != null)
            {
                SetFlipedParameter(beam, facingDirection, settings?.RotateFacingLeftToRight == true);
            }
        }

        /// <summary>
        /// Justifies the member's cross-section on its line: across at its origin, vertically as given.
        /// </summary>
        public static void SetCenterParameters(FamilyInstance beam, ZJustification zJustification)
        {
            SetIntegerParameter(beam, BuiltInParameter.Y_JUSTIFICATION, (int)YJustification.Origin);
            SetIntegerParameter(beam, BuiltInParameter.Z_JUSTIFICATION, (int)zJustification);
        }

        private static void SetIntegerParameter(FamilyInstance beam, BuiltInParameter builtInParameter, int value)
        {
            Parameter parameter = beam?.get_Parameter(builtInParameter);
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(value);
            }
        }

        /// <summary>
        /// What the start of the member meets: the width of the member it stops at, whether it
        /// meets it in a T, by a butt joint, at the cut offset of its type, with its analytical
        /// line carried to it, and the flange (half that width) it stands over.
        /// </summary>
        public static void SetStartData(this FamilyInstance beam, FamilyInstance connected, bool setB, bool isTConnection, bool isButtConnection,
            bool useCutOffset, bool isAnalytical, bool setFlange = false)
        {
            SetEndData(beam, connected, 0, setB, isTConnection, isButtConnection, useCutOffset, isAnalytical, setFlange);
        }

        public static void SetEndData(this FamilyInstance beam, FamilyInstance connected, bool setB, bool isTConnection, bool isButtConnection,
            bool useCutOffset, bool isAnalytical, bool setFlange = false)
        {
            SetEndData(beam, connected, 1, setB, isTConnection, isButtConnection, useCutOffset, isAnalytical, setFlange);
        }

        private static void SetEndData(FamilyInstance beam, FamilyInstance connected, int end, bool setB, bool isTConnection, bool isButtConnection,
            bool useCutOffset, bool isAnalytical, bool setFlange)
        {
            if (beam == null || connected == null)
            {
                return;
            }

            bool start = end == 0;
            double b = FramingBeamUtils.GetB(connected);
            if (setB)
            {
                FramingParameterUtils.SetParameterValue(beam, start ? GLOBAL_PARAMETERS.B_START : GLOBAL_PARAMETERS.B_END, b);
            }

            FramingParameterUtils.SetParameterValue(beam, start ? GLOBAL_PARAMETERS.IS_T_CONNECTION_START : GLOBAL_PARAMETERS.IS_T_CONNECTION_END, isTConnection);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BUTT_CONNECTION + (start ? " Start" : " End"), isButtConnection);
            if (useCutOffset)
            {
                FramingParameterUtils.SetParameterValue(beam, start ? GLOBAL_PARAMETERS.START_CUT_OFFSET : GLOBAL_PARAMETERS.END_CUT_OFFSET, GetCutOffset(connected.Symbol));
            }

            FramingParameterUtils.SetParameterValue(beam, start ? GLOBAL_PARAMETERS.ANALYTICAL_START : GLOBAL_PARAMETERS.ANALYTICAL_END, isAnalytical);
            if (setFlange)
            {
                FramingParameterUtils.SetParameterValue(beam, start ? GLOBAL_PARAMETERS.START_FLANGE : GLOBAL_PARAMETERS.END_FLANGE, b / 2);
            }
        }

        /// <summary>
        /// Half the depth the member shows along the direction: its height when its
        /// cross-section stands along the direction, its width otherwise.
        /// </summary>
        public static double GetFlange(FamilyInstance beam, XYZ direction)
        {
            XYZ along = (LocationUtils.GetLocationCurveCurve(beam) as Line)?.Direction ?? beam.HandOrientation;
            XYZ facing = beam.FacingOrientation;
            XYZ up = along.CrossProduct(facing);
            bool standsAlong = System.Math.Abs(up.DotProduct(direction)) >= System.Math.Abs(facing.DotProduct(direction));
            return (standsAlong ? FramingBeamUtils.GetH(beam) : FramingBeamUtils.GetB(beam)) / 2;
        }

        /// <summary>
        /// A distance measured across a sloped bottom plate (its width) as it shows across the
        /// plate's segment: a plate not turned by the slope stands upright, so across the sloped
        /// segment it shows the distance times the cosine of the pitch.
        /// </summary>
        public static double RecalculateBIfNotRotateBySlope(bool rotateBySlope, FrameVectorBase fv, ProfileSegment segment, double distance)
        {
            return rotateBySlope || segment == null ? distance : distance * System.Math.Cos(segment.Pitch);
        }

        /// <summary>
        /// As for a bottom plate, with the pitch of a top plate taken from its segment's line in
        /// the frame, which holds for the top cover too.
        /// </summary>
        public static double RecalculateBIfNotRotateBySlopeTopPlate(bool rotateBySlope, FrameVectorBase fv, ProfileSegment segment, double distance)
        {
            if (rotateBySlope || segment?.ProfileCurve == null)
            {
                return distance;
            }

            return distance * System.Math.Cos(GetAnglePerpendicularyWithGround(fv, segment.ProfileCurve.GetVector(), true));
        }

        /// <summary>
        /// The angle by which the end of a plate along topVector leans from the square of the
        /// member along bottomVector that it stops at.
        /// </summary>
        public static double GetSlopeOnZPlaneFromPerpendicularV1(XYZ bottomVector, XYZ topVector)
        {
            double angle = bottomVector.AngleTo(topVector);
            return System.Math.Abs(System.Math.PI / 2 - angle);
        }

        /// <summary>
        /// Marks the member as a top or bottom plate of its segment: turned by the slope as the
        /// frame sets for that side, with the segment's pitch on its face.
        /// </summary>
        public static void SetTopBottomPlate(FamilyInstance beam, bool isBottom, TotalFrame frame, ProfileSegment segment)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE, true);
            bool rotateBySlope = isBottom ? frame.IsBottomRotateBySlope(segment) : frame.IsTopRotateBySlope(segment);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, rotateBySlope);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, segment?.Pitch ?? 0);
        }

        /// <summary>
        /// A member that its custom join item turns by half a turn is marked as turned.
        /// </summary>
        public static void SetRotatedParametersSpecialCase180(this FamilyInstance beam, CustomJoinItemAnalyzed item)
        {
            if (beam != null && item?.Item?.JoinItemDefinition != null && !SetRotate180ParameterFromCustomJoins)
            {
                SetIsRotated180(beam, item.Item.JoinItemDefinition.Rotate180);
            }
        }

        /// <summary>
        /// The slope of the roof a top plate is cut to: the pitch of its segment, none when the
        /// plate is turned by the slope and lies along it.
        /// </summary>
        public static void SetAttachedRoofSlope(FamilyInstance beam, ProfileSegment segment, TotalFrame frame)
        {
            double slope = segment == null || frame.IsTopRotateBySlope(segment) ? 0 : segment.Pitch;
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE2, slope);
        }

        /// <summary>
        /// Mitres the ends of a plate to the slopes its segment takes at them, when the frame
        /// mitres its plates or has corner ridges; a member turned a quarter turn by its item
        /// takes the slopes on the horizontal plane. Otherwise its ends are square.
        /// </summary>
        public static void MitterByParameter(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileSegment segment, TotalFrame frame, bool cornerRidges)
        {
            bool miter = cornerRidges || frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates == true;
            bool onZPlane = item?.Item?.JoinItemDefinition?.Rotate90 == true;
            double start = !miter || segment == null ? 0 : onZPlane ? segment.SlopeP0onZPlane : segment.SlopeP0;
            double end = !miter || segment == null ? 0 : onZPlane ? segment.SlopeP1onZPlane : segment.SlopeP1;
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, start);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, end);
        }

        /// <summary>
        /// On a sloped floor or roof the horizontals of the frame (plates, noggings, headers and
        /// sills; those of the opening with the given id only, when asked) turn their
        /// cross-section by the slope of the host from where they stand, so they lie along its
        /// plane (a member laid a half turn keeps it). A member the update kept (sills, noggings)
        /// stands turned already, off the quarter turns members are laid at, and is left.
        /// </summary>
        public static void FixSlopedFloorHorizontalsSectionRotationParameter(TotalFrame frame, Document doc, bool onlyOpening, string openingUid)
        {
            FramingHost frameHost = frame.CommonWallFrameInfo.GetFrameHost(doc);
            if (frameHost == null || !frameHost.IsFloorRoof())
            {
                return;
            }

            double slope = frameHost.GetFrameHostSlope();
            if (System.Math.Abs(slope) < 1e-9)
            {
                return;
            }

            var horizontals = new List<FamilyInstance>();
            foreach (var opening in frame.FrameOpenings ?? new List<DataClasses.Opening.FrameOpening>())
            {
                if (onlyOpening && opening.OpeningInfo?.OpeningUID != openingUid)
                {
                    continue;
                }

                horizontals.AddRange(opening.GetHeaderAndHeaderFrameBeams(doc, false));
                horizontals.AddRange(opening.GetSillAndSillFrameBeams(doc, false));
            }

            if (!onlyOpening)
            {
                frame.GetTopPlateSegments().ForEach(x => horizontals.AddRange(x.GetAllBeams(doc)));
                frame.GetBottomPlateSegments(true).ForEach(x => horizontals.AddRange(x.GetAllBeams(doc)));
                frame.GetAllNoggingSegments().ForEach(x => horizontals.AddRange(x.GetAllBeams(doc)));
            }

            TotalFrame.CreateBeamSettings settings = frame.GetCreateBeamData();
            foreach (FamilyInstance beam in horizontals.Where(x => System.Math.Abs(System.Math.IEEERemainder(GetSectionRotation(x), System.Math.PI / 2)) < 1e-9))
            {
                DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(beam, slope, frameHost.Fv, settings);
            }
        }
    }
}
