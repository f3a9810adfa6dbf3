using System;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Aligns the studs of a frame: a secondary frame with the main frame of its host, and any
    /// frame with a line that one of its studs has to stand on.
    /// </summary>
    public static class FrameAllignUtils
    {
        /// <summary>
        /// A secondary frame follows the main frame of its host, when the host has one.
        /// </summary>
        public static bool IsAlignWithMainFrameNeeded(TotalFrame frame)
        {
            return frame != null && frame.GetConfigurationType() == ConfigurationType.SecondaryFrame
                                 && frame.LayerInfo?.IsInCoreBoundary != true;
        }

        /// <summary>
        /// The studs themselves are placed on the main frame's studs only when the frame has studs.
        /// </summary>
        public static bool IsAlignWithMainFramePhysicalElementsNeeded(TotalFrame frame)
        {
            return IsAlignWithMainFrameNeeded(frame) && frame.DefaultFrameInfo?.DefaultVerticalStudsInfo?.AddStuds == true;
        }

        /// <summary>
        /// Takes the stud layout of the main frame: its spacing type and the distances of its
        /// first studs from the ends, so both frames lay their studs at the same places.
        /// </summary>
        public static void AlignWithMainFrame(WallFramingManager frameManager, FramingUpdater updater)
        {
            var frame = frameManager.Frame;
            if (!IsAlignWithMainFrameNeeded(frame))
                return;

            var mainFrame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame(frameManager.FrameHost, frame);
            if (mainFrame == null || ReferenceEquals(mainFrame, frame))
                return;

            var main = mainFrame.CommonWallFrameInfo;
            var info = frame.CommonWallFrameInfo;
            info.StudSpacingType = main.StudSpacingType;
            info.FirstStudSpacingType = main.FirstStudSpacingType;
            info.Spacing = main.Spacing;
            info.DGL1 = main.DGL1;
            info.DGR1 = main.DGR1;
        }

        /// <summary>
        /// Sets the distance of the first stud from the frame's left end so that, laid at the
        /// frame's spacing, a stud stands on the alignment line (the line of the given element
        /// when no line is given, or the picked point when there is one). With a transaction name
        /// the change is made in a transaction of its own.
        /// </summary>
        public static void UpdateStudAllignement(Element alignElement, Document doc, TotalFrame frame, XYZ pickedPoint,
            string transactionName, WallFramingManager frameManager, FrameDatumPlane profilePlane, Line alignLine,
            XYZ direction, SpacingType spacingType)
        {
            var alignPoint = pickedPoint ?? alignLine?.GetEndPoint(0) ?? alignElement?.GetLocationCurveLine()?.GetEndPoint(0);
            var leftOrigin = TotalFrameUtils.GetLeftRightOrigin(frameManager, FrameSide.Left);
            var info = frame.CommonWallFrameInfo;
            if (alignPoint == null || leftOrigin == null || !info.Spacing.IsMoreAndNotEqual(0))
                return;

            if (profilePlane != null)
                alignPoint = profilePlane.PointProjectionOnPlane(alignPoint);

            var distance = (alignPoint - leftOrigin).DotProduct(direction ?? frameManager.FrameHost.Fv.LeftToRight);
            var first = distance - Math.Floor(distance / info.Spacing) * info.Spacing;
            if (first.IsLessOrEqual(0))
                first = info.Spacing;

            Action apply = () =>
            {
                info.StudSpacingType = spacingType;
                info.DGL1 = first;
            };
            if (string.IsNullOrEmpty(transactionName))
            {
                apply();
                return;
            }

            using (var transaction = new Transaction(doc, transactionName))
            {
                transaction.Start();
                apply();
                frame.PersistOn(frameManager.FrameHost, null);
                transaction.Commit();
            }
        }
    }
}
