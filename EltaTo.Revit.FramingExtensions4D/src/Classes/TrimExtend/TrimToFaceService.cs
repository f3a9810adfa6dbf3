using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    /// <summary>
    /// Trims or extends straight members to a face.
    /// </summary>
    public class TrimToFaceService
    {
        private readonly UIDocument _uiDoc;

        public TrimToFaceService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Takes the selected straight structural framing members (or asks for them), then asks
        /// for a flat face: the end of each member nearer the face's plane is moved onto it, so a
        /// member reaching through the face is trimmed and one short of it extended; a member
        /// running along the face is left as it is. Cancelled when no member or no flat face is
        /// picked.
        /// </summary>
        public Result PromtToTrimToFace()
        {
            var members = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc, new LineBasedStrFramingFilter(),
                Localization.GetString("messageSelectelementToExtend", "Select the element to trim or extend"));
            SelectionUtils.ClearSelection(_uiDoc);
            if (!members.Any() || !(PickFace() is PlanarFace face))
            {
                return Result.Cancelled;
            }

            var plane = Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin);
            foreach (var member in members)
            {
                var line = member.GetLocationCurveLine();
                var point = line.MakeLineUnbound().CurvePlaneIntersection(plane);
                if (point != null)
                {
                    member.SetLocationCurveCurve(line.ExtendLineToPoint(point));
                }
            }

            return Result.Succeeded;
        }

        private Face PickFace()
        {
            try
            {
                var reference = _uiDoc.Selection.PickObject(ObjectType.Face, Localization.GetString("messageSelectFaceToTrimTo", "Select the face to trim or extend to"));
                return _uiDoc.Document.GetElement(reference)?.GetGeometryObjectFromReference(reference) as Face;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }
    }
}
