/*
 * Sorts and marks the elements of a single wall frame by the default numbering setup, but only
 * when the frame's tool settings ask for it. The static entry checks that setting and builds an
 * instance, which reads the default configuration from the repository of the frame host's
 * document. It then runs the same configuration-driven sorter used for whole documents, limited to
 * this frame by its element source.
 */
#region Namespaces

using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class SortMarkSingleFrameByNumberingSetup
    {
        private readonly NumberingSetupConfiguration _config;
        private readonly WallFramingManager _frameManager;


        /// <summary>
        /// With the setting off, nothing is sorted and Succeeded is returned.
        /// </summary>
        public static Result ProcessSingleFrameByNumberingSetup(WallFramingManager frameManager)
        {
            if (frameManager.Frame.CommonWallFrameInfo.ToolsSettings.SortNumberElementsWithFrameCommand)
            {
                return new SortMarkSingleFrameByNumberingSetup(frameManager).SortMark(Localization.GetString("cMarkAllFramesByNumberingSetup"));

            }

            return Result.Succeeded;

        }
        private SortMarkSingleFrameByNumberingSetup(WallFramingManager frameManager)
        {
            _frameManager = frameManager;

            NumberingSetupRepository repo = NumberingSetupRepository.GetRepository(frameManager.FrameHost.Document);
            _config = repo.GetDefaultConfiggg();
        }



        private Result SortMark(string progressCaption)
        {
            // The library path is taken from the application configuration rather than passed in.
            SortFrameElementsBySortMarkConfig sorter = new SortFrameElementsBySortMarkConfig(_config, _frameManager.FrameHost.Document,
                AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(),
                progressCaption, new NumberingSetupSingleFrame(_frameManager));

            return sorter.ProccessAllFrames();
        }
    }

}
