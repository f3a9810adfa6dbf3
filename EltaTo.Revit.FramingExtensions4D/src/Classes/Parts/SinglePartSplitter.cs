/*
 * Picks one framed part and then model lines, and divides that part by the lines.
 * PromptToSplitPart wraps each picked line's geometry in a SplittingCurve and hands the list to
 * Split, on a splitter built for the host the part was made from. Split takes the plane's normal
 * from that host's frame and calls PartUtils.DivideParts on the single part.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts;

/// <summary>
/// Divides one part by the splitting curves, sketched on the frame plane through the first curve.
/// </summary>
public class SinglePartSplitter
{
    private readonly FramingHost _frameHost;

    public SinglePartSplitter(FramingHost frameHost)
    {
        _frameHost = frameHost;
    }

    public void Split(Part part, List<SplittingCurve> splittingCurves)
    {
        // Null lists and null curves are dropped; with no curve left, or no part, nothing is
        // divided and no sketch plane is created.
        List<Curve> curves = splittingCurves?.Select(x => x.SplitCurve).Where(x => x != null).ToList();
        if (part == null || curves == null || curves.Count == 0)
        {
            return;
        }
        Document doc = _frameHost.Document;
        // The plane's origin is the start point of the first remaining curve; the other curves add
        // no point to the plane.
        SketchPlane sketchPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(_frameHost.Fv.Normal, curves[0].GetEndPoint(0)));
        // The empty element list passes no intersecting elements, so only the curves divide the
        // part.
        PartUtils.DivideParts(doc, new List<ElementId> { part.Id }, new List<ElementId>(), curves, sketchPlane.Id);
    }

    /// <summary>
    /// A part of a framed host, selected or picked, divided by the model lines the user picks next.
    /// Cancelled when no part or no line is picked.
    /// </summary>
    public static Result PromptToSplitPart(UIDocument uiDoc)
    {
        var part = StudSelectionManager.GetSelectedOrPickedSingle(uiDoc, new FramedPartSelectionFilter(true),
            FramingLocalizationUtils.GetString("messageSelectPart", "Select a part"), false, out _) as Part;
        if (part == null)
        {
            return Result.Cancelled;
        }

        uiDoc.ClearSelection();
        // Each picked model line becomes a SplittingCurve with an empty name, not vertical, not
        // from an opening, and the line as its source.
        var curves = SelectionUtils.PromptUserToSelectInModelMulti(uiDoc, ObjectType.Element, new ModelCurveFilter(),
                FramingLocalizationUtils.GetString("messageSelectSplitLines", "Select the lines that divide the part"))
            .OfType<ModelCurve>()
            .Select(x => new SplittingCurve(x.GeometryCurve, string.Empty, false, false, x))
            .ToList();
        if (!curves.Any())
        {
            return Result.Cancelled;
        }

        new SinglePartSplitter(new FramingHost(part.GetPartsHost())).Split(part, curves);
        return Result.Succeeded;
    }
}
