using System;
using System.Globalization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>
    /// Members the user moved keep the move in their settings ("MoveThisElement" and the distance
    /// "MoveDistanceThisElement"); each update puts them at the moved place again.
    /// </summary>
    public static class MoveStudService
    {
        public const string MoveThisElementSettingKey = "MoveThisElement";
        public const string MoveDistanceThisElementSettingKey = "MoveDistanceThisElement";

        /// <summary>
        /// The insert line moved by the member's move distance along the direction when the
        /// member is set to be moved; otherwise the line as it is.
        /// </summary>
        public static T MoveStudLineIfHasSettings<T>(T insertLine, FramingBeam fb, XYZ direction) where T : Curve
        {
            if (insertLine == null || fb == null || !fb.GetBoolSetting(MoveThisElementSettingKey)
                || !fb.Settings.TryGetValue(MoveDistanceThisElementSettingKey, out object value))
            {
                return insertLine;
            }

            double distance;
            try
            {
                distance = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return insertLine;
            }

            return (T)insertLine.CreateTransformed(Transform.CreateTranslation(direction.Normalize() * distance));
        }
    }
}
