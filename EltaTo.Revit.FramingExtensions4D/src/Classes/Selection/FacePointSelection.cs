using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// The faces the alignment commands let the user pick.
    /// </summary>
    public static class FacePointSelection
    {
        /// <summary>
        /// A point of the face the user picks that the filter allows; null when the pick is cancelled or gives
        /// no face.
        /// </summary>
        public static XYZ Pick(UIDocument uiDoc, ISelectionFilter filter, string promptKey, string prompt)
        {
            Reference reference = SelectionUtils.PromptUserToSelectAndGetReference(uiDoc.Application, ObjectType.Face, filter,
                FramingLocalizationUtils.GetString(promptKey, prompt));
            return reference == null ? null : FaceUtils.GetFaceFromReference(reference, uiDoc.Document)?.GetOrigin();
        }
    }
}
