using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The kings and trimmers on the two sides of one opening of joined openings, each side's
    /// studs given as left studs; the kings only on the outer sides of the join, the main
    /// trimmers only where neighbouring openings share middle trimmers.
    /// </summary>
    public class SingleOpeningInJoinManagers
    {
        public CustomJoinKingStudManager LeftKingManager { get; set; }

        public CustomJoinKingStudManager RightKingManager { get; set; }

        public MainTrimmerStudManager LeftTrimmerManager { get; set; }

        public MainTrimmerStudManager RightTrimmerManager { get; set; }

        public MainTrimmerStudManager LeftMainTrimmerStudsManager { get; set; }

        public MainTrimmerStudManager RightMainTrimmerStudsManager { get; set; }

        /// <summary>
        /// Every member of both sides once.
        /// </summary>
        public List<FamilyInstance> GetAll(Document doc)
        {
            return new TrimmerStudManager[]
                {
                    LeftKingManager?.KingStudManager, RightKingManager?.KingStudManager, LeftTrimmerManager, RightTrimmerManager,
                    LeftMainTrimmerStudsManager, RightMainTrimmerStudsManager
                }
                .Where(x => x != null)
                .SelectMany(x => x.GetAllSegments())
                .SelectMany(x => x.GetAllBeams(doc))
                .GroupBy(x => x.Id)
                .Select(x => x.First())
                .ToList();
        }
    }
}
