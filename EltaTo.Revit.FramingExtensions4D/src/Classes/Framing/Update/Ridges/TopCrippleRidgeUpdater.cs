/*
 * Wraps a TopCrippleRidgeUpdaterCustom for one ridge block and hands it a studs updater built from
 * the same frame boxes and block. CreateUpdate passes only the ridge on to the vertical update,
 * and it catches any exception that update raises, so the caller carries on.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

public class TopCrippleRidgeUpdater
{
    #region Private Fields

    private readonly TopCrippleRidgeUpdaterCustom _ridgeUpdater;

    #endregion

    #region Constructors

    public TopCrippleRidgeUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes,
        PointAndElement bottomIntersectCustom, RidgeBlock ridgeBlock)
    {
        // The studs updater and the custom updater both take ridgeBlock.Block, so the analysed
        // join and the placed studs come from the same block.
        var customJoin = new StudsUpdaterCustom(frameManager, frameBoxes, ridgeBlock.Block);
        _ridgeUpdater = new TopCrippleRidgeUpdaterCustom(customJoin, frameManager, bottomIntersectCustom, ridgeBlock);
    }

    #endregion

    #region Public Methods

    public void CreateUpdate(Ridge ridge, ProfileNode? profileNode)
    {
        try
        {
            _ridgeUpdater.UpdateVertical(ridge);
        }
        catch
        {
        }
    }

    #endregion


}
