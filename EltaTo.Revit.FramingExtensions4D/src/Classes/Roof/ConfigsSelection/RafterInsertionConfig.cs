using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection
{
    /// <summary>
    /// What a roof member insertion was given: the chosen hip/valley configuration (its member
    /// types), the mark settings of its frame layer and, for sleepers, the sleeper's index.
    /// </summary>
    public class RafterInsertionConfig
    {
        public HipValleyConfigVm Config { get; set; }

        public HipValleyMarkConfiguration MarkConfig { get; set; }

        public int Index { get; set; } = 1;
    }
}
