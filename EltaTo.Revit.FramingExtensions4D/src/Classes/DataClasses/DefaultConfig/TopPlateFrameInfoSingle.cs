using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Top-plate framing options as configurations kept them before top plates were laid by
    /// custom connections; read when such a configuration is migrated.
    /// </summary>
    public class TopPlateFrameInfoSingle : StudGroupFrameInfoBase
    {
        public TopPlateFrameInfoSingle()
        {
            GroupName = "Top Plate";
            StudsType = Classes.Mark.StudType.TopStud;
        }

        public int Top_Plate_N { get; set; } = 1;

        public int RowCount { get; set; } = 1;

        public bool DoNotRotateBySlope { get; set; }

        public BridgingCutType CutType { get; set; }
    }
}
