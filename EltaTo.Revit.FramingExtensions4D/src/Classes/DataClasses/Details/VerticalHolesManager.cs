using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// The holes or details that one tab of a frame's details configuration put on the frame:
    /// the settings they were placed with and the unique ids of the placed elements. The flags
    /// tell which members the details sit on: plates (horizontal details) or studs and joists.
    /// </summary>
    public class VerticalHolesManager
    {
        public VerticalHolesManager()
        {
        }

        public VerticalHolesManager(VerticalHolesInfo settings, bool detailsOnHorizontal, bool detailsOnStuds)
        {
            VertHoleSettings = settings;
            DetailsOnHorizontal = detailsOnHorizontal;
            DetailsOnStuds = detailsOnStuds;
        }

        public VerticalHolesInfo VertHoleSettings { get; set; }

        public bool DetailsOnHorizontal { get; set; }

        public bool DetailsOnStuds { get; set; }

        public List<string> PlacedElements { get; set; } = new List<string>();

        /// <summary>
        /// The placed elements still in the model; ids that no longer resolve to a family
        /// instance are left out.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var result = new List<FamilyInstance>();
            foreach (var uid in PlacedElements ?? new List<string>())
            {
                if (CollectorUtils.GetElement(doc, uid) is FamilyInstance instance)
                {
                    result.Add(instance);
                }
            }

            return result;
        }
    }
}
