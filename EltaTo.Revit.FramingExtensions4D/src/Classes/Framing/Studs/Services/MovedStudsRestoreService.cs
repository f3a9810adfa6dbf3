/*
 * Clears the move and move-distance settings from every framing beam of each selected frame, then
 * regenerates that frame with a full update so its studs are rebuilt without those settings.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.CollectionExtensions;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class MovedStudsRestoreService
    {
        public static Result PromtToRestoreMovedStuds(UIDocument uiDoc)
        {
            // Selection may start from a stud or a host. A true result from any frame update stops
            // the loop with Failed. Otherwise the command always succeeds, including on an empty
            // selection.
            var wallAndFramesData = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc);
            foreach (var data in wallAndFramesData)
            {
                foreach (var frame in data.Frames)
                {
                    ClearMoveStudSetting(frame);
                    if (FramingUpdater.GetUpdaterForFrame(data.FrameHost, frame).UpdateFrame(frame, true))
                    {
                        return Result.Failed;
                    }
                }
            }

            return Result.Succeeded;
        }

        private static void ClearMoveStudSetting(Classes.DataClasses.TotalFrame frame)
        {
            
            // Settings are cleared from the beams of all vertical segment groups and all cripple
            // managers, so regular and cripple studs alike lose their stored move data.
            frame.VerticalSegmentGroups.SelectMany(x =>
                    x.Segments.SelectMany(y => y.ProfileCurve.GetAllFramingBeams())).ForEachExt(x=>
            {
                x.RemoveSetting("MoveThisElement");
                x.RemoveSetting("MoveDistanceThisElement");
            });

            frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams())).ForEachExt(
                x =>
                {
                    x.RemoveSetting("MoveThisElement");
                    x.RemoveSetting("MoveDistanceThisElement");
                });
        }


    }
}
