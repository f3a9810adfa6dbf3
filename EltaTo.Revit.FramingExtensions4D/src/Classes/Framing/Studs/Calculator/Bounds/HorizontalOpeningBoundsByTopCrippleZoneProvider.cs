/*
 * Works out, for each opening of a frame, two planes that bound it horizontally. Both planes have
 * the frame's left-to-right direction as their normal. Joined openings are handed to a
 * HorizontalOpeningBoundsProvider that aligns with opening sides. Other openings are bounded by
 * the start and end points of their top cripple zone. If an opening fails, it yields null and is
 * left out of the list, so GetOpeningBounds can return fewer pairs than there are openings.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using EltaTo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

public class HorizontalOpeningBoundsByTopCrippleZoneProvider: IHorizontalOpeningBoundsProvider
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    private readonly IHorizontalOpeningBoundsProvider _joinedOpeningsBoundsProvider;

    public HorizontalOpeningBoundsByTopCrippleZoneProvider(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
        // Built once with AlignWithOpeningSides, so a joined opening is bounded by the offset side
        // curves of its outermost member openings, not by the positions of trimmer or king studs.
        _joinedOpeningsBoundsProvider = new HorizontalOpeningBoundsProvider(_frame, _doc, new StudsBetweenOpeningOptions
        {
            AlignmentType = BetweenOpeningsStudAlignmentType.AlignWithOpeningSides
        });
    }

    public List<TwoBoundingPlanes> GetOpeningBounds()
    {
        List<TwoBoundingPlanes> openingPlanes = new List<TwoBoundingPlanes>();
        // GetOpeningBound catches its own exceptions, so this catch only stops the loop if
        // enumerating FrameOpenings throws; the pairs gathered before that point are still
        // returned.
        try
        {
            foreach (var fOpening in _frame.FrameOpenings)
            {
                var plane = GetOpeningBound(fOpening);
                if (plane != null)
                    openingPlanes.Add(plane);
            }
        }
        catch
        {
            //ignored
        }

        return openingPlanes;
    }

    public TwoBoundingPlanes GetOpeningBound(FrameOpening fOpening)
    {
        TwoBoundingPlanes plane = null;
        try
        {
            if (fOpening.IsJoinedOpening())
            {
                plane = _joinedOpeningsBoundsProvider.GetOpeningBound(fOpening);
            }
            else
            {
                // The cripple length has to be computed first because the placement data is built
                // from it. The zone's start and end points become the origins of the two planes.
                var crippleLength = Update.Openings.Cripples.Top.TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, fOpening);
                var crippleData =
                    fOpening.TopCrippleStudsManager.GetCripplePlacementData(crippleLength, _frame, _doc, fOpening);
                plane = new(Plane.CreateByNormalAndOrigin(_frame.CommonWallFrameInfo.FrameV.LeftToRight,
                        crippleData.GeomericInfo.CrippleZoneStartPoint),
                    Plane.CreateByNormalAndOrigin(_frame.CommonWallFrameInfo.FrameV.LeftToRight,
                        crippleData.GeomericInfo.CrippleZoneEndPoint));
            }

        }
        catch
        {
            //ignored
        }

        // Null when the delegate returns null or either step throws; callers must check for it.
        return plane;
    }
}
