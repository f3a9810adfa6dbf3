using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// One kind of trimmer of the former opening configurations: its type, how many studs (left,
    /// and right when the sides differ), in how many rows, and from where to where they run (the
    /// inner rows may run otherwise than the outer one).
    /// </summary>
    public class SerializedTrimmerItem : SerializedTypeByDepth
    {
        public int StudCount { get; set; }

        public int StudCountRight { get; set; }

        public int RowCount { get; set; }

        public bool Rotate90 { get; set; }

        public TrimmerType TrimmerPosition { get; set; }

        public TrimmerType InternalSecondRowTrimmerPossition { get; set; }
    }
}
