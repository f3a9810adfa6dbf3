using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Collisions
{
    /// <summary>
    /// The elements of the model that are not members of a frame but stand in its way.
    /// </summary>
    public static class CollisionsManager
    {
        /// <summary>
        /// Lets the user pick straight structural beams that no frame made: elements that carry no
        /// frame member data.
        /// </summary>
        public class NonFrameLineBasedBeamSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                return elem is FamilyInstance instance
                       && instance.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming
                       && instance.Location is LocationCurve location && location.Curve is Line
                       && StudInfo.GetStudInfoFromElement(instance) == null;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }
}
