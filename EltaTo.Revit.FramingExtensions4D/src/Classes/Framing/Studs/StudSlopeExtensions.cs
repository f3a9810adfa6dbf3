using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// The cut slopes of an upright member (a stud, a cripple, a ridge stud) where its ends meet
    /// the plates above and below it: the signed angle, on the frame's plane, between a square cut
    /// of the member and the line of the plate it meets.
    /// </summary>
    public static class StudSlopeExtensions
    {
        /// <summary>
        /// The top slope from the top plate segment the member reaches (when it attaches to the
        /// top), the bottom slope from the bottom one (when it attaches to the bottom); a reversed
        /// end takes the opposite sign. With writeRoofSlope the member also keeps the roof slope of
        /// the segment it meets.
        /// </summary>
        public static void SetRoofSlope(this FamilyInstance beam, VerticalFrameSegment segment, TotalFrame frame, ExtendEndsData extendEnds,
            bool attachesToBottom, bool attachesToTop, ProfileSegment topSegment = null, ProfileSegment bottomSegment = null,
            bool reverseTop = false, bool reverseBottom = false, bool writeRoofSlope = false)
        {
            FrameVectorBase fv = frame?.CommonWallFrameInfo?.FrameV;
            if (beam == null || fv == null)
            {
                return;
            }

            XYZ memberDirection = segment?.ProfileCurve?.GetVector() ?? fv.BottomToTop;
            if (attachesToTop && topSegment?.ProfileCurve != null)
            {
                double slope = GetSlope(memberDirection, topSegment.ProfileCurve.GetVector(), fv.Normal);
                beam.SetTopSlope(reverseTop ? -slope : slope);
            }

            if (attachesToBottom && bottomSegment?.ProfileCurve != null)
            {
                double slope = GetSlope(memberDirection, bottomSegment.ProfileCurve.GetVector(), fv.Normal);
                beam.SetBottomSlope(reverseBottom ? -slope : slope);
            }

            ProfileSegment met = attachesToTop ? topSegment ?? bottomSegment : bottomSegment ?? topSegment;
            if (writeRoofSlope && met != null)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, met.RoofSlope);
            }
        }

        /// <summary>
        /// The bottom slope of a member that stands on the element below it: the slope of the
        /// element's line (the opposite sign when reversed). With customElementSlope the element's
        /// own top slope is taken as it is.
        /// </summary>
        public static void SetBottomSlopeFromElementOnBottom(this FamilyInstance beam, FamilyInstance elementOnBottom, TotalFrame frame,
            FrameVectorBase fv, bool reversed, bool customElementSlope)
        {
            Line below = elementOnBottom?.GetLocationCurveLine();
            Line member = beam?.GetLocationCurveLine();
            if (member == null || below == null || fv == null)
            {
                return;
            }

            double slope = customElementSlope
                ? elementOnBottom.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.SLOPE_TOP)
                : GetSlope(member.Direction, below.Direction, fv.Normal);
            beam.SetBottomSlope(reversed ? -slope : slope);
        }

        private static double GetSlope(XYZ memberDirection, XYZ metDirection, XYZ normal)
        {
            XYZ squareCut = normal.CrossProduct(memberDirection);
            if (squareCut.IsZeroLength() || metDirection.IsZeroLength())
            {
                return 0;
            }

            return AngleUtils.GetMinSlopeWithSignOnPlane(metDirection, normal, squareCut);
        }
    }
}
