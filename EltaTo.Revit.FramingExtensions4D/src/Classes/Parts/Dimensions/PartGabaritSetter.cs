/*
 * Writes how far parts extend along a frame's vertical and horizontal directions into two element
 * parameters. The list overload feeds each part to the single-part overload, which collects every
 * point of the part's geometry and passes them on to be measured and written.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.GeometryUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Dimensions;

public class PartGabaritSetter
{
    public void SetDimensions(List<Autodesk.Revit.DB.Part> parts, FrameVectorBase fv)
    {
        if (parts is not null)
        {
            parts.ForEachExt(part =>
            {
                SetDimensions(part, fv);
            });
        }
    }

    public void SetDimensions(Autodesk.Revit.DB.Part part, FrameVectorBase fv)
    {
        // A null part or frame skips that part without any error.
        if (part is not null && fv is not null)
        {
            SetDimensions(part, part.GetAllPointsInGeometry(), fv);
        }
    }

    /// <summary>
    /// Writes on the element how far the points spread along the frame's axes.
    /// </summary>
    public void SetDimensions(Autodesk.Revit.DB.Element element, List<Autodesk.Revit.DB.XYZ> points, FrameVectorBase fv)
    {
        // Height is measured along bottom-to-top and length along left-to-right, so the variable
        // named depth ends up in "Calculated Height".
        var depth = points.GetDimensionInVector(fv.BottomToTop);
        var length = points.GetDimensionInVector(fv.LeftToRight);

        element.SetParameterValue("Calculated Height", depth);
        element.SetParameterValue("Calculated Length", length);
    }
}
