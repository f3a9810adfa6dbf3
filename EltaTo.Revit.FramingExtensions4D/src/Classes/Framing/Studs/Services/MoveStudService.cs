using System;
using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;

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
        /// The studs selected (or picked) are moved along their frame by the distance the user gives.
        /// Cancelled when the distance is not given.
        /// </summary>
        public static Result PromtToMoveStuds(UIDocument uiDoc)
        {
            var window = new GetValueLength { Doc = uiDoc.Document };
            return window.ShowDialog() == true ? MoveStuds(uiDoc, window.ApiLengthValue) : Result.Cancelled;
        }

        /// <summary>
        /// The studs selected (or picked) keep the distance as their move from where their frame puts
        /// them, in place of an earlier move, and each of their frames is updated. Cancelled when the user
        /// stopped an update.
        /// </summary>
        public static Result MoveStuds(UIDocument uiDoc, double distance)
        {
            foreach (var hostAndStuds in WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc,
                         new OnlyVerticalStudOrJoistSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud")))
            {
                foreach (var studsInFrame in hostAndStuds.StudsInFrames)
                {
                    TotalFrame frame = studsInFrame.Item2;
                    foreach (FamilyInstance stud in studsInFrame.Item1)
                    {
                        FramingBeam fb = frame.FindAnySegmentByBeamUid(stud.UniqueId)?.ProfileCurve?.FramingBeamsMngr?.Find(stud.UniqueId);
                        fb?.SetSetting(MoveThisElementSettingKey, true);
                        fb?.SetSetting(MoveDistanceThisElementSettingKey, distance);
                    }

                    if (FramingUpdater.GetUpdaterForFrame(hostAndStuds.FrameHost, frame).UpdateFrame(frame, true))
                    {
                        return Result.Cancelled;
                    }
                }
            }

            return Result.Succeeded;
        }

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
