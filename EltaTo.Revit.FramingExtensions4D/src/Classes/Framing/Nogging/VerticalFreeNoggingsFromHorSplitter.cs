using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// The splitting of a frame's free vertical noggings by its horizontal noggings.
    /// </summary>
    public partial class VerticalFreeNoggingsFromHorSplitter
    {
        /// <summary>
        /// A row of horizontal noggings that is inserted and splits the other noggings.
        /// </summary>
        public static bool HasSplitingHorizontals(TotalFrame frame)
        {
            return frame?.NoggingManagers?.Managers?.Any(nm => nm.Settings.Settings.InsertNoggings && nm.Settings.Settings.ThisElementsSplitsOtherNoggings) == true;
        }
    }
}
