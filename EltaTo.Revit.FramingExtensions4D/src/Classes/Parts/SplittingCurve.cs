using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts;

/// <summary>
/// A curve that divides parts, with the settings it was made with; pieces cut from it keep the
/// same settings.
/// </summary>
public class SplittingCurve
{
    private readonly string _name;
    private readonly bool _isVertical;
    private readonly bool _isFromOpening;
    private readonly Element _source;

    public SplittingCurve(Curve splitCurve, string name, bool isVertical, bool isFromOpening, Element source)
    {
        SplitCurve = splitCurve;
        _name = name;
        _isVertical = isVertical;
        _isFromOpening = isFromOpening;
        _source = source;
    }

    public Curve SplitCurve { get; set; }

    /// <summary>
    /// A copy with the same curve and settings; the curve can then be replaced on the copy alone.
    /// </summary>
    public SplittingCurve CloneSplittingCurve()
    {
        return new SplittingCurve(SplitCurve, _name, _isVertical, _isFromOpening, _source);
    }
}
