/*
 * Sets the start and end data of an opening's top cripple beams: the bottom end is tied to the
 * nearest header beam and the top end to the nearest top plate beam. Both public overloads gather
 * cripple segments and header beams and pass them to SetStartEndData. One overload reads a single
 * opening; the other reads every opening in a joined opening. Nearest compares the distance from a
 * cripple end to each member's location line.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// What the ends of an opening's top cripples meet once they are laid again: the start (at the
    /// bottom) the header member nearest it, the end (at the top) the plate nearest it.
    /// </summary>
    public class StartEndDataSetter
    {
        private readonly TotalFrame _frame;
        private readonly List<FamilyInstance> _plates;

        /// <summary>
        /// Without plates given, the frame's top plates are taken.
        /// </summary>
        public StartEndDataSetter(TotalFrame frame, List<FamilyInstance> plates)
        {
            _frame = frame;
            _plates = plates;
        }

        public void SetStartEndDataTopCripples(FrameOpening fOpening, Document doc)
        {
            SetStartEndData(fOpening?.TopCrippleStudsManager?.GetAllSegments(), fOpening?.GetHeaderBeams(doc, true), doc);
        }

        public void SetStartEndDataTopCripples(JoinedFrameOpening joinedOpening, Document doc)
        {
            SetStartEndData(joinedOpening?.GetAllTopCrippleSegments(),
                joinedOpening?.OpeningsInJoin?.Where(x => x != null).SelectMany(x => x.GetHeaderBeams(doc, true)).ToList(), doc);
        }

        private void SetStartEndData(List<VerticalFrameSegment> cripples, List<FamilyInstance> headers, Document doc)
        {
            if (cripples == null || doc == null)
            {
                return;
            }

            // Plates come from the constructor list, else the frame's TopStud beams, else an empty
            // list. Members without a location line are dropped so Nearest can measure every one.
            var plates = (_plates ?? _frame?.GetBeams(doc, new List<StudType> { StudType.TopStud }) ?? new List<FamilyInstance>())
                .Where(x => x?.GetLocationCurveLine() != null)
                .ToList();
            var below = (headers ?? new List<FamilyInstance>()).Where(x => x?.GetLocationCurveLine() != null).ToList();
            foreach (FamilyInstance cripple in cripples.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)))
            {
                Line line = cripple.GetLocationCurveLine();
                if (line == null)
                {
                    continue;
                }

                // End 0 is taken as the cripple's bottom and end 1 as its top. An empty header or
                // plate list gives null, and that end is left unset.
                FamilyInstance header = Nearest(below, line.GetEndPoint(0));
                FamilyInstance plate = Nearest(plates, line.GetEndPoint(1));
                if (header != null)
                {
                    cripple.SetStartData(header, true, true, false, false, false);
                }

                if (plate != null)
                {
                    cripple.SetEndData(plate, true, true, false, false, false);
                }
            }
        }

        private static FamilyInstance Nearest(List<FamilyInstance> members, XYZ point)
        {
            // On equal distances the first member in list order wins, since OrderBy keeps the
            // original order of ties.
            return members.OrderBy(x => x.GetLocationCurveLine().Distance(point)).FirstOrDefault();
        }
    }
}
