/*
 * Pairs an outline with the element id and oriented box it came from. It can draw the outline into
 * a Revit document as a single line from its minimum to its maximum point.
 */
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{
    public class OutlineHelper 
    {
        private Outline _outline;

        private string _elementUid;

        private OrientedXYZBox _box;

        public OutlineHelper(Outline outline, string elementUid, OrientedXYZBox box)
        {
            Outline1 = outline;
            _elementUid = elementUid;
            _box = box;
        }

        public Outline Outline1
        {
            get => _outline;
            set => _outline = value;
        }

        /// <summary>
        /// Refreshes the active view after drawing; any failure, such as a null outline, is
        /// swallowed.
        /// </summary>
        public void Draw(Document doc)
        {
            try
            {
                doc.DrawLine(Outline1.MinimumPoint, Outline1.MaximumPoint);
                doc.RegenerateWithRefreshActiveView();
            }
            catch
            {
            }
        }
    }
}
