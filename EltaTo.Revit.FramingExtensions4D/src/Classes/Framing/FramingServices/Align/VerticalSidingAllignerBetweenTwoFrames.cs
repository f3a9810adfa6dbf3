/*
 * Shifts the nogging array offset in one frame so that its noggings line up with another frame,
 * measured from one vertical siding element in each frame. Allign looks up the nogging manager for
 * each frame and siding pair. It then passes the first array of the frame being aligned to Align,
 * and passes the second array only if the first one was skipped. Align measures how far apart the
 * two sidings' start points are along the aligned frame's LeftToRight direction. It then adds the
 * remainder of that distance over the array spacing to the array's Offset, with a sign chosen by
 * which side the reference siding lies on.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align
{
    public class VerticalSidingAllignerBetweenTwoFrames
    {
        

        private readonly Element _verticalSidingInAllignToFrame;
        private readonly Element _verticalSidingInToAllignFrame;
        private readonly TotalFrame _allignToFrame;
        private readonly TotalFrame _allignFrame;
        public VerticalSidingAllignerBetweenTwoFrames(Element verticalSidingInAllignToFrame, TotalFrame allignToFrame, Element verticalSidingInToAllignFrame, TotalFrame allignFrame)
        {
            _verticalSidingInAllignToFrame = verticalSidingInAllignToFrame;
            _allignToFrame = allignToFrame;
            _verticalSidingInToAllignFrame = verticalSidingInToAllignFrame;
            _allignFrame = allignFrame;
        }

        /// <summary>
        /// Returns true only when both nogging managers are found and one array was adjusted.
        /// Because || short-circuits, Array2 is looked at only when Array1's direction is None.
        /// </summary>
        public bool Allign()
        {
            var allignToManager = NoggingsManagerUtils.GetNoggingManagerByBeam(_allignToFrame, _verticalSidingInAllignToFrame);
            var allignManager = NoggingsManagerUtils.GetNoggingManagerByBeam(_allignFrame, _verticalSidingInToAllignFrame);

            if (allignToManager != null && allignManager != null)
            {
                if (Align(allignManager.Settings.Settings.Array1) || Align(allignManager.Settings.Settings.Array2))
                {
                    return true;
                }
            }

            return false;
        }

        private bool Align(ArrayNoggings array)
        {
            XYZ l1 = LocationUtils.GetLocationCurveCurve(_verticalSidingInAllignToFrame).GetEndPoint(0);
            XYZ l2 = LocationUtils.GetLocationCurveCurve(_verticalSidingInToAllignFrame).GetEndPoint(0);

            // The distance is taken along the LeftToRight direction of the frame being aligned,
            // between the start points of the two sidings' location curves.
            double distance = PointUtils.GetDistance(l1, l2, _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight, 0);

            var arrayDir = XYZ.Zero;

            // An array with direction None is left unchanged, and false is returned.
            if (array.ArrayDirection != ArrayFromTopBottom.None)
            {
                if (ArrayFromTopBottomUtils.IsFromBottom(array.ArrayDirection))
                {
                    arrayDir = _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                }
                else if (ArrayFromTopBottomUtils.IsFromTop(array.ArrayDirection))
                {
                    arrayDir = _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                }

                // The vector runs from the siding being aligned (l2) to the reference siding (l1).
                var isPointingToArrayDir = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(l2, l1), arrayDir, 0);

                // Only the part of the distance that does not fit into whole spacings moves the
                // array. For example, with a distance of 1000 and a spacing of 600, remained is
                // 400. The offset then changes by -400 when l1 lies in the array direction, and by
                // +400 otherwise.
                double remained =  distance % array.Spacing;
                if (isPointingToArrayDir)
                    remained = -remained;
                array.Offset += remained;
                return true;
            }

            return false;
        }
    }
}
