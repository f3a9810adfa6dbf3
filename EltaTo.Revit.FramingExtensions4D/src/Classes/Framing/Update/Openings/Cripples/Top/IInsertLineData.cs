using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// The line a vertical member is inserted on, with what the member's placement found.
    /// </summary>
    public interface IInsertLineData
    {
        Curve InsertLine { get; set; }

        /// <summary>
        /// Set when the member was moved off its place because it met another element.
        /// </summary>
        bool ElementIsMovedWhenIntersectsWithOtherElement { get; set; }

        /// <summary>
        /// A copy of the data with the line transformed.
        /// </summary>
        IInsertLineData Transform(Transform transform);
    }
}
