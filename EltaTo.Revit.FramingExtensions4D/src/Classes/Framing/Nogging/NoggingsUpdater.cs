using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Lays the noggings of a nogging manager between the members of the frame: the noggings
    /// both arrays of its settings need are worked out, the noggings it has are moved onto them,
    /// the missing ones are created of the manager's block type and the ones left over deleted.
    /// </summary>
    public static class NoggingsUpdater
    {
        /// <summary>
        /// Vertical noggings that split the other noggings are laid before the horizontal ones.
        /// </summary>
        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(FrameNoggingsManagers verticalManagers)
        {
            return verticalManagers?.Managers?.Any(x => x?.Settings?.Settings != null && IsSplittingOthers(x.Settings.Settings)) == true;
        }

        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(NoggingsConfiguration verticalConfiguration)
        {
            return verticalConfiguration?.Noggings?.Any(x => x?.Settings != null && IsSplittingOthers(x.Settings)) == true;
        }

        public static void CreateUpdateNoggings(NoggingsManager nm, FramePolygon framePolygon, Document doc, TotalFrame frame, FramingHost frameHost,
            HostObjectProfileInLayer frameHostProfile, FramingUpdater updater, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings, FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, AutoNoggingSplitter autoNoggingSplitter,
            bool isMixup)
        {
            var manager = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, frame.GetConfigurationType());
            manager.InitData(frameHostProfile, openingBoxes, openingBoxesRealHeight, updater._frameManager, updater);
            NoggingInfo settings = nm.Settings.Settings;
            FamilySymbol symbol = nm.Settings.Block?.Block?.Definition?.GetFirstSymbol(doc, frame.GetCurrentLayerWidth()) ?? verticalSymbol;
            // A nogging is numbered in its row over the first array, then the second.
            Func<int, FramingBeam, Line, FramingBeam> place = (number, previous, line) => autoNoggingSplitter == null
                ? OpeningUpdater.PlaceOrMove(previous, line, symbol, doc, frame, updater._frameManager, string.Empty)
                : autoNoggingSplitter.PlaceOrMove(nm, number, previous, line, symbol);
            nm.Noggings = Sync(nm.Noggings, manager.CalculateNeededNoggings(settings.Array1, 1), 0, place, doc);
            nm.Noggings2 = Sync(nm.Noggings2, manager.CalculateNeededNoggings(settings.Array2, 2), nm.Noggings.Count, place, doc);
        }

        private static bool IsSplittingOthers(NoggingInfo settings)
        {
            return settings.InsertNoggings && settings.ThisElementsSplitsOtherNoggings;
        }

        /// <summary>
        /// The noggings needed, each taking the members of the nogging laid in its place before and
        /// placed with its number in the row, counted from firstNumber.
        /// </summary>
        private static List<HorizontalFrameSegment> Sync(List<HorizontalFrameSegment> existing, List<HorizontalFrameSegment> needed, int firstNumber,
            Func<int, FramingBeam, Line, FramingBeam> place, Document doc)
        {
            existing ??= new List<HorizontalFrameSegment>();
            var result = new List<HorizontalFrameSegment>();
            for (int i = 0; i < needed.Count; i++)
            {
                if (!(needed[i]?.ProfileCurve?.GetCurve() is Line line))
                {
                    continue;
                }

                List<FramingBeam> framingBeams = needed[i].ProfileCurve.FramingBeamsMngr.FramingBeams;
                FramingBeam previous = existing.ElementAtOrDefault(i)?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.FirstOrDefault();
                FramingBeam placed = place(firstNumber + result.Count, previous, line);
                framingBeams.Clear();
                framingBeams.Add(placed);
                result.Add(needed[i]);
            }

            foreach (HorizontalFrameSegment leftOver in existing.Skip(result.Count))
            {
                leftOver?.RemoveAllBeams(doc);
            }

            return result;
        }
    }
}
