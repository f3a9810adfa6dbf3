/*
 * Holds a BottomCrippleRidgeUpdaterCustom that the constructor builds once from the frame manager,
 * a StudsUpdaterCustom over the ridge block's Block, the bottom intersection and the ridge block,
 * and hands each CreateUpdate call to its vertical update of the given ridge.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Geometry;
using EltaTo.ElementUtils.StorageClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class BottomCrippleRidgeUpdater
    {
        private readonly BottomCrippleRidgeUpdaterCustom _ridgeUpdater;

        private WallFramingManager _frameManager;
        public BottomCrippleRidgeUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes,
            PointAndElement bottomIntersectCustom, RidgeBlock ridgeBlock)
        {
            _ridgeUpdater =
                new BottomCrippleRidgeUpdaterCustom(new StudsUpdaterCustom(frameManager, frameBoxes, ridgeBlock.Block),
                    frameManager, bottomIntersectCustom, ridgeBlock);
        }

        public void CreateUpdate(Ridge ridge, ProfileNode profileNode)
        {
            try
            {
                // Any exception from the vertical update is caught and dropped, so CreateUpdate
                // returns normally even when the ridge was not updated.
                _ridgeUpdater.UpdateVertical(ridge);
            }
            catch { }
        }
    }
}
