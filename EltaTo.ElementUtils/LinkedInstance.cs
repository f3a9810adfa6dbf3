using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The link instance that shows a linked document in the current one, with the transform that
    /// carries the linked document's coordinates into the current document.
    /// </summary>
    public class LinkedInstance
    {
        public LinkedInstance(RevitLinkInstance revitLinkInstance)
        {
            RevitLinkInstance = revitLinkInstance;
            Transform = revitLinkInstance.GetTransform();
        }

        public RevitLinkInstance RevitLinkInstance { get; }

        public Transform Transform { get; }
    }
}
