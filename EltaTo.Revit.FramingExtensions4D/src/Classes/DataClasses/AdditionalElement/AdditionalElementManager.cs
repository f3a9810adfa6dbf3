/*
 * Keeps one frame's additional elements: horizontal create data, vertical create data, vertical
 * support studs, vertical blocks and the ids of details on vertical faces, and turns them into
 * Revit FamilyInstances for a document. The collecting methods catch every exception and return
 * whatever they gathered up to that point. The static delete path works in four steps. It looks up
 * the create data behind a selected instance through the frame and moves to the main element of
 * its group. It then flags that group for deletion. If asked, it runs an update, which is either a
 * short group update followed by PersistOn or a full frame update, depending on a global setting.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.UI.MessageBoxEx;

using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public class AdditionalElementManager
    {
        /// <summary>
        /// Raw nogging info behind AdditionalHorElementSettings; it is also the source used to
        /// build the cached NoggingSettings below.
        /// </summary>
        private NoggingInfo _additionalHorElementSettings;
        /// <summary>
        /// Cache for AdditionalHorizontalElementSettings; it is built once from the nogging info
        /// and kept after that.
        /// </summary>
        private NoggingSettings _additionalHorizontalElementSettings;

        public AdditionalVerticalBlockManager AdditionalVerticalBlocksManager { get; set; } = new();

        public List<string> DetailsOnVericalFace { get; set; } = new();

        public List<AdditionalElementCreateData> Horizontal { get; set; } = new();

        public List<AdditionalVerticalCreateData> Vertical { get; set; } = new();
        public List<AdditionalVerticalAdditionalStudCreateData> VerticalSupportStuds { get; set; }
            = new();

        /// <summary>
        /// Under the ShouldSerialize{Property} naming convention used by XmlSerializer and
        /// designers, returning false keeps AdditionalHorElementSettings out of serialized output.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAdditionalHorElementSettings()
        {
            return false;
        }
        public NoggingInfo AdditionalHorElementSettings
        {
            get
            {
                // InitAdditionaTabs runs on every read, not only the first one, and is skipped
                // when no info is set.
                _additionalHorElementSettings?.InitAdditionaTabs();
                return _additionalHorElementSettings;
            }
            set => _additionalHorElementSettings = value;
        }
        public NoggingSettings AdditionalHorizontalElementSettings
        {
            get
            {
                // The wrapper is built only on the first read. Later changes to
                // AdditionalHorElementSettings do not rebuild it unless this property is set to
                // null or replaced.
                if (_additionalHorizontalElementSettings == null)
                {
                    _additionalHorizontalElementSettings = new NoggingSettings(AdditionalHorElementSettings);
                }

                return _additionalHorizontalElementSettings;
            }
            set => _additionalHorizontalElementSettings = value;
        }
        
        public AdditionalVerticalInfo AdditionalVerElementSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Flattens only one level of nesting. For example, 2 top-level entries, one of which has 3
        /// nested entries, give a list of 5; entries nested inside nested entries are not included.
        /// With no nested entries, the Horizontal list itself is returned rather than a copy, so
        /// changes made by the caller reach the manager.
        /// </summary>
        public List<AdditionalElementCreateData> GetAllHorizontal()
        {
            if (Horizontal == null) return new List<AdditionalElementCreateData>();
            var nestedElements = Horizontal
                .Where(x => x.NestedElements != null)
                .SelectMany(x => x.NestedElements).ToList();
            if (nestedElements.Any())
            {
                var list = new List<AdditionalElementCreateData>(Horizontal);
                list.AddRange(nestedElements);
                return list;
            }

            return Horizontal;
        }

        /// <summary>
        /// Takes only entries whose created segment has a profile curve. An exception part way
        /// through stops the loop, and the beams gathered so far are returned.
        /// </summary>
        internal List<FamilyInstance> GetAllHorBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                GetAllHorizontal()
                    ?.FindAll(x => x.CreatedSegment?.ProfileCurve != null)
                    .ForEach(x => beams.AddRange(x.CreatedSegment.GetAllBeams(doc)));
            }
            catch
            {
                // ignored
            }

            return beams;
        }

        internal List<FamilyInstance> GetAllVerBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                // Covers only the Vertical list; VerticalSupportStuds are not gathered here.
                Vertical?
                    .FindAll(x => x.CreatedSegment?.ProfileCurve != null)
                    .ForEach(x => beams.AddRange(x.CreatedSegment.GetAllBeams(doc)));
            }
            catch
            {
                // ignored
            }

            return beams;
        }

        /// <summary>
        /// Resolves each stored id one at a time. Ids that resolve to nothing, or to something
        /// other than a FamilyInstance, are skipped instead of failing the whole list.
        /// </summary>
        internal List<FamilyInstance> GetAllDetailsOnVerticalFace(Document doc)
        {
            var faceBox = new List<FamilyInstance>();
            try
            {
                foreach (var stuId in DetailsOnVericalFace)
                {
                    var element = CollectorUtils.GetElement(doc, stuId) as FamilyInstance;

                    if (element != null)
                    {
                        faceBox.Add(element);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return faceBox;
        }

        public static Result PromtToDeleteAdditionalElement(FamilyInstance selectedAdditionalElement,
            bool updateFrame, TotalFrame frame, FramingHost frameHost)
        {
            try
            {
                // Without CommonWallFrameInfo nothing is looked up or changed, and the method
                // still reports success.
                if (frame?.CommonWallFrameInfo != null)
                {
                    var selectedAdditionalElementUid = selectedAdditionalElement.UniqueId;
                    AdditionalElementCreateData hor = null;
                    AdditionalVerticalCreateData vert = null;
                    // The frame is searched by the selected instance's UniqueId. The type of the
                    // match decides which branch runs.
                    var finded = frame.FindAdditionalElementByStud(selectedAdditionalElementUid, out _);
                    if (finded is AdditionalElementCreateData)
                    {
                        hor = finded as AdditionalElementCreateData;


                        // Deletion works on whole groups, so the match is swapped for its group's
                        // main horizontal element.
                        hor = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(hor, frame);
                    }
                    else if (finded is AdditionalVerticalCreateData)
                    {
                        vert = GetMainGroupElementAdditionalStud(frame, (AdditionalVerticalCreateData) finded);
                        ;
                    }
                    else if (finded is AdditionalVerticalBlock.AdditionalVerticalBlock)
                    {
                        // Vertical blocks have their own delete service, which receives
                        // updateFrame directly, so the method returns before the DeleteGroup flag
                        // and UpdateFrame below.
                        AdditionalVerticalBlockServices.Delete(finded as AdditionalVerticalBlock.AdditionalVerticalBlock, frame,
                            frameHost, updateFrame);
                        return Result.Succeeded;
                    }


                    // The group is only flagged here. When updateFrame is false, this method runs
                    // no update.
                    if (finded != null)
                    {
                        if (hor != null)
                        {
                            hor.DeleteGroup = true;
                        }
                        else
                        {
                            vert.DeleteGroup = true;
                        }


                        if (updateFrame)
                        {
                            UpdateFrame(hor, vert, frame, frameHost);
                        }
                    }
                }
            }
            catch
            {
            }


            // Any exception raised above is swallowed, so callers receive Succeeded in every case.
            return Result.Succeeded;
        }

        /// <summary>
        /// Finds the main element of a vertical group: the member with the lowest NumberInGroup
        /// among entries sharing the GroupUid. For example, members numbered 3, 1 and 2 give the
        /// member numbered 1. Vertical is searched first, then VerticalSupportStuds. A blank
        /// GroupUid, or a group with only one match in the list being checked, returns vert
        /// unchanged.
        /// </summary>
        public static AdditionalVerticalCreateData GetMainGroupElementAdditionalStud(TotalFrame frame,
            AdditionalVerticalCreateData vert)
        {
            if (!string.IsNullOrWhiteSpace(vert.GroupUid))
            {
                var finded = frame.AdditionalElementsManager.Vertical.FindAll(x => x.GroupUid == vert.GroupUid);
                if (finded.Count > 1)
                {
                    var minNumber = finded.Min(x => x.NumberInGroup);
                    var mainElement = finded.Find(x => x.NumberInGroup == minNumber);


                    return mainElement;
                }
                else
                {
                    //Support
                    var findedSupports =
                        frame.AdditionalElementsManager.VerticalSupportStuds.FindAll(x =>
                            x.GroupUid == vert.GroupUid);
                    if (findedSupports.Count > 1)
                    {
                        var minNumber = findedSupports.Min(x => x.NumberInGroup);
                        var mainElement = findedSupports.Find(x => x.NumberInGroup == minNumber);


                        return mainElement;
                    }
                }
            }


            return vert;
        }

        /// <summary>
        /// Horizontal data takes priority over vertical when both are passed. The short path
        /// updates only the affected group and then calls PersistOn to store the frame on the host
        /// for the main layer. The long path rebuilds the whole frame.
        /// </summary>
        private static void UpdateFrame(AdditionalElementCreateData hor,
            AdditionalVerticalCreateData vert, TotalFrame frame, FramingHost frameHost)
        {
            var updateManager = FramingUpdater.GetUpdaterForFrame(frameHost, frame);
            var UseShortUpdateWerePossible = GLOBAL_SETTINGS.UseShortUpdateWerePossible;
            if (hor != null)
            {
                if (UseShortUpdateWerePossible)
                {
                    var gupUpdater = new AdditionalHorizontalGroupUpdater(updateManager);
                    gupUpdater.UpdateSingleAdditionalHorizontalAdditionalElement(hor.GroupUid,
                        FrameBoxes.GetOpeningBoxesNoHeightWidth(updateManager._frameManager));
                    frame.PersistOn(frameHost, updateManager.MainLayer);
                }
                else
                {
                    updateManager.UpdateFrame(frame);
                }
            }
            else if (vert != null)
            {
                if (UseShortUpdateWerePossible)
                {
                    // Support studs are checked before the general vertical case because a support
                    // stud is also an AdditionalVerticalCreateData; checked the other way round,
                    // it would go to AdditionalStudUpdater.
                    if (vert is AdditionalVerticalAdditionalStudCreateData st)
                    {
                        var gupUpdater = new AdditionalVerticalSupportStudGroupUpdater(updateManager);
                        gupUpdater.UpdateSingleAdditionalVerticalSupportStudAdditionalElement(st,
                            FrameBoxes.GetOpeningBoxesNoHeightWidth(updateManager._frameManager),
                            updateManager.GetOpeningBoxesFromElements());
                    }
                    else
                    {
                        var gupUpdater = new AdditionalStudUpdater(updateManager._frameManager.FrameHost.Document);
                        gupUpdater.UpdateSingleAdditionalVerticalAdditionalElement(updateManager, vert, frame,
                            updateManager._frameManager,
                            FrameBoxes.GetOpeningBoxesNoHeightWidth(updateManager._frameManager),
                            updateManager.GetOpeningBoxesFromElements());
                    }

                    frame.PersistOn(frameHost, updateManager.MainLayer);
                }
                else
                {
                    updateManager.UpdateFrame(frame);
                }
            }
        }
        /// <summary>
        /// Resolves all ids in one call. If Cast meets any element that is not a FamilyInstance,
        /// the exception leaves faceBox as the empty list it started as, unlike
        /// GetAllDetailsOnVerticalFace, which skips only that element.
        /// </summary>
        public List<FamilyInstance> GetAdditionalDetailsOnVerticalFace(Document doc)
        {
            var faceBox = new List<FamilyInstance>();

            try
            {
                faceBox = CollectorUtils.GetElements(doc, DetailsOnVericalFace).Cast<FamilyInstance>().ToList();
            }
            catch
            {
                // ignored
            }

            return faceBox;
        }


    }
}
