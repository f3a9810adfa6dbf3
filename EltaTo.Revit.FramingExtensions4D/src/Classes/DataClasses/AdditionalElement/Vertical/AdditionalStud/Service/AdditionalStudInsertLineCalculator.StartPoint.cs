using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service
{
    public partial class AdditionalStudInsertLineCalculator
    {
        /// <summary>
        /// The points an additional vertical is measured from: the foot of the frame's left end
        /// and of its right end; the top centre of the frame's profile where an end is missing.
        /// </summary>
        public static void GetStartPointForAdditionalVertical(WallFramingManager frameManager, out XYZ startPoint, out XYZ endPoint)
        {
            XYZ center = TotalFrameUtils.GetFrameCenter(frameManager);
            startPoint = TotalFrameUtils.GetFrameSideCoordinateAtZeroPossition(frameManager, FrameSide.Left) ?? center;
            endPoint = TotalFrameUtils.GetFrameSideCoordinateAtZeroPossition(frameManager, FrameSide.Right) ?? center;
        }
    }
}
