using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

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
        List<Curve> curves = splittingCurves?.Select(x => x.SplitCurve).Where(x => x != null).ToList();
        if (part == null || curves == null || curves.Count == 0)
        {
            return;
        }
        Document doc = _frameHost.Document;
        SketchPlane sketchPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(_frameHost.Fv.Normal, curves[0].GetEndPoint(0)));
        PartUtils.DivideParts(doc, new List<ElementId> { part.Id }, new List<ElementId>(), curves, sketchPlane.Id);
    }
}
