/*
 * Holds enums and label constants for Modify2 menu commands: curve reference points, elevation
 * positions, framing location mark names and compass orientations.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public enum CurveCalculationtype
    {
        Undefined = 0,
        /// <summary>
        /// The tens digit picks the Shared or Project group and the units digit picks start (1),
        /// middle (2) or end (3), so 22 is ProjectMiddlePoint.
        /// </summary>
        SharedStartPoint = 11,
        SharedMiddlePoint = 12,
        SharedEndPoint = 13,
        ProjectStartPoint = 21,
        ProjectMiddlePoint = 22,
        ProjectEndPoint = 23,
    }

    public enum ElevationPositionType
    {
        Bottom = 0,
        Center = 1,
        Top = 2
    }
    public static class FramingLocationGlobalConstants
    {
        public const string FramingLocationMark = "Location Mark";
        public const string FramingStartLocationMark = "Start Location Mark";
        public const string FramingEndLocationMark = "End Location Mark";
    }
    public enum Orientation
    {
        N = 1,
        NNE = 2,
        NE = 3,
        ENE = 4,
        E = 5,
        ESE = 6,
        SE = 7,
        SSE = 8,
        S = 9,
        SSW = 10,
        SW = 11,
        WSW = 12,
        W = 13,
        WNW = 14,
        NW = 15,
        NNW = 16,
        /// <summary>
        /// Lies outside the 1 to 16 range of the compass points, which run clockwise from N.
        /// </summary>
        INVALID = -1,
    }

}
