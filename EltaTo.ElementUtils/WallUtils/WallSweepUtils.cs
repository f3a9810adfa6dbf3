using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.WallUtils
{
    public static class WallSweepUtils
    {
        /// <summary>
        /// Deletes the sweeps and reveals that run along the wall; true when there was any. With
        /// regenerate the document is regenerated afterwards, else the caller does it. Needs an
        /// open transaction.
        /// </summary>
        public static bool RemoveSweepsAndReveals(Wall wall, bool regenerate)
        {
            var document = wall?.Document;
            if (document == null)
            {
                return false;
            }

            var sweepIds = new FilteredElementCollector(document).OfClass(typeof(WallSweep)).Cast<WallSweep>()
                .Where(s => s.GetHostIds().Contains(wall.Id))
                .Select(s => s.Id)
                .ToList();
            if (!sweepIds.Any())
            {
                return false;
            }

            document.Delete(sweepIds);
            if (regenerate)
            {
                document.Regenerate();
            }
            return true;
        }
    }
}
