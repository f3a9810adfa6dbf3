using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    /// <summary>
    /// The cripple segments of an opening's side brought to the ones the placement needs: extra
    /// segments lose their members and are dropped, missing ones are added, and each kept segment
    /// takes the needed line (keeping its members).
    /// </summary>
    public class CrippleSegmentSyncWithNeeded
    {
        private readonly CrippleStudManager _manager;
        private readonly CrippleSegmentsCalculatorBase _calculator;
        private readonly Document _doc;

        public CrippleSegmentSyncWithNeeded(CrippleStudManager manager, CrippleSegmentsCalculatorBase calculator, Document doc)
        {
            _manager = manager;
            _calculator = calculator;
            _doc = doc;
        }

        public void Sync(CripplePlacementData placementData)
        {
            var existing = _manager.LeftStuds.Segments;
            var needed = _calculator.Calculate(placementData);
            while (existing.Count > needed.Count)
            {
                existing[existing.Count - 1]?.RemoveAllBeams(_doc);
                existing.RemoveAt(existing.Count - 1);
            }

            for (int i = 0; i < needed.Count; i++)
            {
                if (i >= existing.Count || existing[i]?.ProfileCurve == null)
                {
                    if (i < existing.Count)
                    {
                        existing[i] = needed[i];
                    }
                    else
                    {
                        existing.Add(needed[i]);
                    }

                    continue;
                }

                existing[i].ProfileCurve.SetCurve(needed[i].ProfileCurve.GetCurve());
                existing[i].Number = needed[i].Number;
            }
        }
    }
}
