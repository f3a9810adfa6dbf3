using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// The ridge studs of a node where the plates meet without a step: the members of the ridge
/// block laid on the ridge as studs are, from plate to plate.
/// </summary>
public class NonSteepedRidgeUpdater
{
    private readonly StudCustomUpdater _ridgeUpdater;

    public NonSteepedRidgeUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes, RidgeBlock ridgeBlock)
    {
        _ridgeUpdater = new StudCustomUpdater(new StudsUpdaterCustom(frameManager, frameBoxes, ridgeBlock.Block), frameManager,
            ridgeBlock.Block);
    }

    /// <summary>
    /// Failures are swallowed, so one ridge cannot stop the others.
    /// </summary>
    public void CreateUpdate(Ridge ridge, ProfileNode profileNode)
    {
        try
        {
            _ridgeUpdater.UpdateVertical(ridge);
        }
        catch
        {
        }
    }
}
