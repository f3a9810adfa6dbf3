/*
 * Turns a MeasureDirection into a localized caption or a direction vector. The extension methods
 * let layout code choose a measuring axis without branching on the enum itself.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
public static class MeasureDirectionUtils
{
    /// <summary>
    /// Returns enum member caption
    /// </summary>
    public static string GetCaption(MeasureDirection enu)
    {
        switch (enu)
        {
            case MeasureDirection.FromSelected:
                return FramingLocalizationUtils.GetString("globalCaptionFromSelectedStud", "");
            case MeasureDirection.FromStart:
                return FramingLocalizationUtils.GetString("globalCaptionFromWallStart", "");
            case MeasureDirection.FromEnd:
                return FramingLocalizationUtils.GetString("globalCaptionFromWallEnd", "");
            case MeasureDirection.FromSelectedExternal:
                return FramingLocalizationUtils.GetString("globalCaptionFromSelectedExternalStud", "");
            // Values not listed above get an empty caption instead of an exception.
            default:
                return "";
        }
    }

    /// <summary>
    /// The two selected-stud modes return false, because they measure from a chosen stud rather
    /// than a wall end.
    /// </summary>
    public static bool IsFromStartOrEnd(this MeasureDirection enu)
    {
        return enu == MeasureDirection.FromEnd || enu == MeasureDirection.FromStart;
    }

    /// <summary>
    /// Only FromEnd flips the vector: (1,0,0) becomes (-1,0,0) for FromEnd and stays (1,0,0) for
    /// every other value, including the selected-stud modes.
    /// </summary>
    public static XYZ PickDirection(this MeasureDirection enu, XYZ directionFromStartToEnd)
    {
        return enu == MeasureDirection.FromEnd ? directionFromStartToEnd.Negate() : directionFromStartToEnd;
    }
}
}
