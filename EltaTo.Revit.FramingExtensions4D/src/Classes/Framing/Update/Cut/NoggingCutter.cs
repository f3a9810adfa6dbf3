using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// What the cuts of noggings and other bridging members take from the frame.
    /// </summary>
    public static class NoggingCutter
    {
        /// <summary>
        /// The elements of the frame's openings (doors, windows) whose voids cut the members that
        /// reach into the openings, each once.
        /// </summary>
        public static List<FamilyInstance> GetOpeningElementsToCutWithVoid(TotalFrame frame, Document doc)
        {
            return (frame?.GetSingleFrameOpenings() ?? new List<DataClasses.Opening.FrameOpening>())
                .Select(x => x?.OpeningInfo?.GetOpening(doc) as FamilyInstance)
                .Where(x => x != null)
                .GroupBy(x => x.Id)
                .Select(x => x.First())
                .ToList();
        }

        /// <summary>
        /// In the steel tool the start and end extensions of the members are set to zero, so their
        /// cuts are made on the members' own lengths.
        /// </summary>
        public static void NullifyExtensionsIfSteelTool(List<FamilyInstance> beams)
        {
            if (!GLOBAL_STATE.IsSteelTool() || beams == null)
            {
                return;
            }

            foreach (var beam in beams.Where(x => x != null))
            {
                SetZero(beam.get_Parameter(BuiltInParameter.START_EXTENSION));
                SetZero(beam.get_Parameter(BuiltInParameter.END_EXTENSION));
            }
        }

        private static void SetZero(Parameter parameter)
        {
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(0.0);
            }
        }
    }
}
