/*
 * Lets a segment beam be fetched through a wall framing manager by passing on its frame; a null
 * manager passes a null frame.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class LineBeamAndSegmentUID
    {
        public FamilyInstance GetSegmentBeamAndRefreshInfo(Document doc, WallFramingManager frameManager)
        {
            return GetSegmentBeamAndRefreshInfo(doc, frameManager?.Frame);
        }
    }
}
