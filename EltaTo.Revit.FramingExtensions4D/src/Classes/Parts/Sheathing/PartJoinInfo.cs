namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
    /// <summary>
    /// Which sheathing layer a part lies in at a wall end: the first or the second layer, on the
    /// outer (exterior) or the inner side of the wall. The end settings of a configuration are
    /// picked by it.
    /// </summary>
    public class PartJoinInfo
    {
        public bool IsFirst { get; set; }

        public bool IsExterior { get; set; }
    }
}
