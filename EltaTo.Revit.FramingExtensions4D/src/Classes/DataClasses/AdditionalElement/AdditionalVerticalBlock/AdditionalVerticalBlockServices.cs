using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public static class AdditionalVerticalBlockServices
    {
        /// <summary>
        /// Adds a block of vertical members to the frame of the member picked, where that member
        /// stands: the block is made of the members last put in a block (at first those of the
        /// frame's additional vertical elements), shown in the framing window under the caption.
        /// Cancelled when no member of a frame is picked or the window is not accepted.
        /// </summary>
        public static Result PromptToAdd(UIDocument uiDoc, string caption)
        {
            WallAndFrames hostAndFrames = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance member, out _, false,
                FramingLocalizationUtils.GetString("globalMessageSelectFrameToAddAdditionalStudTo"));
            TotalFrame frame = hostAndFrames?.Frames[0];
            if (frame == null || member == null)
            {
                return Result.Cancelled;
            }

            frame.InitAdditionalManagerIfEmpty();
            var settings = new AdditionalVerticalBlockSettings(new GlobalLastUsedVerticalBlockSettingsProvider().Get().Value?.Settings
                                                              ?? frame.AdditionalElementsManager.AdditionalVerElementSettings.Settings);
            if (!Accepted(settings, frame, uiDoc.Document, caption))
            {
                return Result.Cancelled;
            }

            Add(hostAndFrames.FrameHost, frame, member, settings);
            return Result.Succeeded;
        }

        /// <summary>
        /// The block added to the frame where the member stands: locked to the frame's start at the
        /// distance of the member's segment from it, its members laid as the frame lays a stud
        /// there (the member and the other studs in their way taken out), kept as the block last
        /// used and stored with the frame.
        /// </summary>
        public static AdditionalVerticalBlock Add(FramingHost frameHost, TotalFrame frame, FamilyInstance member, AdditionalVerticalBlockSettings settings)
        {
            VerticalFrameSegment segment = frame.FindAnySegmentByBeamUid(member.UniqueId);
            Line line = segment?.ProfileCurve?.GetLine() ?? member.GetLocationCurveLineAsCopy();
            var block = new AdditionalVerticalBlock
            {
                Settings = settings,
                StartSegment = new LineBeamAndSegmentUID(member.GetLocationCurveLineAsCopy(), segment, member),
                CreatedSegment = new FrameSegment(line)
            };
            WallFramingManager manager = WallFramingManager.GetFrameManager(frameHost, frame);
            settings.LockToElementSettings.LockDirectionForm = MeasureDirection.FromStart;
            settings.LockToElementSettings.DistanceFromLock = 0;
            XYZ frameStart = VerticalBlockBase.GetZeroPoint(block, manager, settings.LockToElementSettings);
            settings.LockToElementSettings.DistanceFromLock = (line.GetEndPoint(0) - frameStart).DotProduct(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());

            frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Add(block);
            new AdditionalBlockUpdater(manager, manager.GetFramePolygon()).Update(block, false);
            new GlobalLastUsedVerticalBlockSettingsProvider().Save(block);
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            return block;
        }

        /// <summary>
        /// Takes the block out of the frame: its members are deleted from the model and the frame
        /// forgets it; with updateFrame the frame is then built anew.
        /// </summary>
        public static void Delete(AdditionalVerticalBlock block, TotalFrame frame, FramingHost frameHost, bool updateFrame)
        {
            block.CreatedSegment?.ProfileCurve?.RemoveAllBeams(frameHost.Document);
            frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Remove(block);

            if (updateFrame)
            {
                FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
            }
        }

        /// <summary>
        /// Whether the user accepts the block's members in the framing window under the caption.
        /// </summary>
        private static bool Accepted(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, string caption)
        {
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            void Init() => window.Init(settings, frame, doc, ModifyFrameHandlerExecuter.EDIT_FRAME, DefaultSettingsUtilities.InitMaterialClassTypes(doc),
                GLOBAL_STATE.GetCurrentStructuralMaterialType(), caption, out _);
            Init();
            window.SetTitle(caption);
            window.ShowDialogModifyAdditionalVerticalBlock(Init);
            return window.DialogResult == true;
        }
    }
}
