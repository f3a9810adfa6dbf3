namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Tells when two view configuration items, or an item and a view made from one, stand for the
    /// same view of an assembly: the same kind of view, of the same framed layer, with the same
    /// number among the views of its kind. Views keep the item they were made from in their
    /// persisted view info.
    /// </summary>
    public static partial class UniqueComparer
    {
        /// <summary>
        /// Set by the framing tool at start-up: its views are then matched through the view info
        /// persisted on them.
        /// </summary>
        public static bool IsFramingTool { get; set; }
    }
}
