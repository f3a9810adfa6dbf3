/*
 * Extension methods on OriginPointType. GetCaption looks up a localized caption for each value,
 * and three predicates group the values by end and by face. StartEndPointCloserToPickedPoint and
 * StartAndEndPoint match none of the predicates, so all three return false for them.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public static class OriginPointTypeUtils
    {
        public static string GetCaption(this OriginPointType enu)
        {
            switch (enu)
            {
                case OriginPointType.StartPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionStartPoint");
                case OriginPointType.EndPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionEndPoint");
                case OriginPointType.StartPointOnFace:
                    return FramingLocalizationUtils.GetString("globalCaptionStartPointOnFace");
                case OriginPointType.EndPointOnFace:
                    return FramingLocalizationUtils.GetString("globalCaptionEndPointOnFace");
                case OriginPointType.StartEndPointCloserToPickedPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionStartEndPointCloserToPickedPoint");
                case OriginPointType.StartAndEndPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionStartAndEndPoint");
                // Values without a case get a fixed fallback text that is not localized.
                default:
                    return "-- No Transaltion --";
            }
        }

        public static bool IsOnStart(this OriginPointType enu)
        {
            return enu == OriginPointType.StartPoint || enu == OriginPointType.StartPointOnFace;
        }

        public static bool IsOnEnd(this OriginPointType enu)
        {
            return enu == OriginPointType.EndPoint || enu == OriginPointType.EndPointOnFace ;
        }

        /// <summary>
        /// Checks only the face aspect, regardless of end; combine it with IsOnStart or IsOnEnd.
        /// For example, EndPointOnFace makes both IsOnEnd and IsOnPointOnFace true, while EndPoint
        /// makes only IsOnEnd true.
        /// </summary>
        public static bool IsOnPointOnFace(this OriginPointType enu)
        {
            return enu == OriginPointType.StartPointOnFace || enu == OriginPointType.EndPointOnFace;
        }
    }
}
