using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Puts the studs of a frame on the project's grid: the lines at every stud spacing from the
    /// project base point along the frame.
    /// </summary>
    public static class FrameAllignByProjectBasePointUtils
    {
        /// <summary>
        /// Sets the distance of the first stud from the frame's left end so that it, and with it
        /// every stud laid by spacing after it, stands on a grid line.
        /// </summary>
        public static void UpdateStudAllignemenByProjectBasePoint(WallFramingManager frameManager)
        {
            CommonFrameInfo info = frameManager.Frame.CommonWallFrameInfo;
            XYZ leftOrigin = TotalFrameUtils.GetLeftRightOrigin(frameManager, FrameSide.Left);
            if (leftOrigin == null || !info.Spacing.IsMoreAndNotEqual(0))
            {
                return;
            }

            info.DGL1 = DistanceToNextGridLine(frameManager.FrameHost.Document, leftOrigin, frameManager.FrameHost.Fv.LeftToRight, info.Spacing);
        }

        /// <summary>
        /// How far from the point along the direction the next grid line stands, more than zero
        /// and at most one spacing.
        /// </summary>
        public static double DistanceToNextGridLine(Document doc, XYZ point, XYZ direction, double spacing)
        {
            double position = (point - BasePoint.GetProjectBasePoint(doc).Position).DotProduct(direction.Normalize());
            double pastLine = position - System.Math.Floor(position / spacing) * spacing;
            double distance = spacing - pastLine;
            return distance.IsMoreAndNotEqual(0) ? distance : spacing;
        }
    }
}
