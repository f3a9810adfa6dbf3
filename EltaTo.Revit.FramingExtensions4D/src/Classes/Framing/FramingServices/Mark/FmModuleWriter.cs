/*
 * Writes the FM Module parameters on framing beams, grouped by the part of the wall they belong
 * to: T joins, vertical blocks, nogging managers, additional studs, support studs, horizontal
 * noggings, and regular or middle studs. Each public method gathers the beams of one kind of
 * segment from the document. It then builds a CustomJoinFmModuleManager from that kind's block or
 * connection settings and hands it the beams with a mark derived from the wall mark. The static
 * mark helpers build those strings, and SetFmModuleParameters writes or clears the two parameters
 * directly. Most methods swallow every exception, and those returning a list hand back whatever
 * beams were gathered before the failure.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class FmModuleWriter
    {
        private readonly Document _doc;

        /// <summary>
        /// Wall mark that every mark from this instance is built on; the static helpers take it as
        /// an argument instead.
        /// </summary>
        private readonly string _wallMark;


        public FmModuleWriter(Document doc, string wallMark)
        {
            _doc = doc;
            _wallMark = wallMark;
        }


        /// <summary>
        /// Walks every T join in the manager. Custom joins have their beams marked through the
        /// join's custom connection with the T-join mark, while all other joins have both FM Module
        /// parameters cleared to empty strings. A failure on one join ends the loop, so joins after
        /// it are left untouched.
        /// </summary>
        public void SetFmModule(TJoinManager tJoinManager)
        {
            try
            {
                foreach (TJoinInfo info in tJoinManager.TJoins)
                {
                    if (TJoinTypeUtils.IsCustomJoin(info.JoinType))
                    {
                        var customJoinFmModuleManager =
                            new CustomJoinFmModuleManager(info.ConnectionConfig.CustomConnection);

                        customJoinFmModuleManager.SetFmModuleParameters(info.CenterSegment.GetAllBeams(_doc), GetTJoinFmModuleMark(_wallMark));
                    }
                    else
                    {
                        SetFmModuleParameters<FamilyInstance>(info.CenterSegment.GetAllBeams(_doc), "", "");
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Marks the beams of an additional vertical block with the plain wall mark, using the
        /// block settings. The list is assigned before the manager runs, so a failure while writing
        /// still returns the beams; a failure inside GetAllBeams returns the empty list.
        /// </summary>
        public List<FamilyInstance> SetFmModule(Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock block)
        {
            var allInstances = new List<FamilyInstance>();
            try
            {
                allInstances = block.CreatedSegment.GetAllBeams(_doc);

                var noggingsFmModuleManager =
                    new CustomJoinFmModuleManager(block.Settings.Block);

                noggingsFmModuleManager.SetFmModuleParameters(allInstances, GetVerticalBlockFmModuleMark(_wallMark));
            }
            catch
            {
                // ignored
            }

            return allInstances;
        }


        public List<FamilyInstance> SetFmModule(DataClasses.NoggingsManager nm, DataClasses.TotalFrame frame)
        {
            var allInstances = new List<FamilyInstance>();
            try
            {
                // Nogging managers that belong to a frame-side module or to an opening module are
                // skipped here and yield an empty list. The frame-side ones are picked up by
                // FrameEndsFMModuleWriter.GetAttachedNoggingBaysToFrameSide; all others get the
                // plain wall mark through the nogging block.
                if (!FrameEndsFMModuleWriter.NoggingManagerShouldBeInModuleWithFrameSide(nm, frame) &&
                    !NoggingsThroughOpeningShouldBeInOpeningFmModule.NoggingManagerShouldBeInModuleWithOpening2(nm, frame))
                {
                    allInstances = nm.GetAllBeams(_doc);

                    var noggingsFmModuleManager =
                        new CustomJoinFmModuleManager(nm.Settings.Block.Block);

                    noggingsFmModuleManager.SetFmModuleParameters(allInstances, GeHorizontalNoggingsFmModuleMark(_wallMark));
                }
            }
            catch
            {
                // ignored
            }

            return allInstances;
        }

        public List<FamilyInstance> SetAdditionalStudFmModule(DataClasses.TotalFrame frame, Document doc)
        {
            var allInstances = new List<FamilyInstance>();
            try
            {
                // A null frame passes null to the list overload, which returns an empty list. A
                // null AdditionalElementsManager throws instead, and the catch gives the same
                // empty result.
                allInstances = SetAdditionalStudFmModule(frame?.AdditionalElementsManager.Vertical, doc);
            }
            catch
            {
                // ignored
            }

            return allInstances;
        }

        /// <summary>
        /// Each stud's beams are added to the result and marked with this writer's wall mark
        /// through that stud's block settings. A null list gives an empty result.
        /// </summary>
        public List<FamilyInstance> SetAdditionalStudFmModule(List<DataClasses.AdditionalElement.Vertical.AdditionalVerticalCreateData> additionalStuds, Document doc)
        {
            var allInstances = new List<FamilyInstance>();
            try
            {
                if (additionalStuds != null)
                {
                    foreach (DataClasses.AdditionalElement.Vertical.AdditionalVerticalCreateData additionalStud in additionalStuds)
                    {
                        List<FamilyInstance> familyInstances = additionalStud?.CreatedSegment?.GetAllBeams(doc);

                        if (familyInstances != null)
                        {
                            allInstances.AddRange(familyInstances);
                        }

                        var noggingsFmModuleManager = new CustomJoinFmModuleManager(additionalStud?.Settings?.Block);
                        noggingsFmModuleManager.SetFmModuleParameters(familyInstances, GeDefaultFmModuleMark());
                    }
                }
            }
            catch
            {
                // ignored
            }

            return allInstances;
        }

        /// <summary>
        /// Only support studs whose created segment has a profile curve are gathered and marked;
        /// the rest are skipped. Everything is skipped when the frame, its manager or the list is
        /// null.
        /// </summary>
        public List<FamilyInstance> SetAdditionalVerticalSupportFmModule(DataClasses.TotalFrame frame, Document doc)
        {
            var allInstances = new List<FamilyInstance>();
            try
            {
                if (frame?.AdditionalElementsManager?.VerticalSupportStuds != null)
                {
                    foreach (DataClasses.AdditionalElement.Vertical.AdditionalVerticalAdditionalStudCreateData additionalStud in frame.AdditionalElementsManager.VerticalSupportStuds)
                    {
                        if (additionalStud.CreatedSegment?.ProfileCurve != null)
                        {
                            var familyInstances = additionalStud.CreatedSegment.GetAllBeams(doc);
                            allInstances.AddRange(familyInstances);

                            var supportStudFmModuleManager =
                                new CustomJoinFmModuleManager(additionalStud?.Settings?.Block);

                            supportStudFmModuleManager.SetFmModuleParameters(familyInstances, GeDefaultFmModuleMark());
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return allInstances;
        }

        public List<FamilyInstance> SetAdditionalHorNoggingsFmModule(DataClasses.TotalFrame frame, Document doc)
        {
            // Passes every horizontal additional element of the frame. A null frame or manager
            // passes null, which the overload's catch turns into an empty list.
            return SetAdditionalHorNoggingsFmModule(frame?.AdditionalElementsManager?.GetAllHorizontal(), doc);
        }

        /// <summary>
        /// Beams are gathered and marked element by element, using the wall mark and each element's
        /// nogging block. Iterating a null list throws, and the catch returns the empty list.
        /// </summary>
        public List<FamilyInstance> SetAdditionalHorNoggingsFmModule(List<DataClasses.AdditionalElement.AdditionalElementCreateData> additionalHorNoggings, Document doc)
        {
            var allInstances = new List<FamilyInstance>();
            try
            {
                foreach (DataClasses.AdditionalElement.AdditionalElementCreateData additionalHorNogging in additionalHorNoggings)
                {
                    List<FamilyInstance> familyInstances = additionalHorNogging.GetAllBeams(doc, true);

                    if (familyInstances != null)
                    {
                        allInstances.AddRange(familyInstances);
                    }

                    var noggingsFmModuleManager =
                        new CustomJoinFmModuleManager(additionalHorNogging?.NoggingSettings?.Block?.Block);

                    noggingsFmModuleManager.SetFmModuleParameters(familyInstances, GeDefaultFmModuleMark());
                }
            }
            catch
            {
                // ignored
            }

            return allInstances;
        }


        /// <summary>
        /// Marks every stud segment from GetStudSegments(false) with the unchanged wall mark, using
        /// the stud block resolved for the frame. This method has no catch, so any exception
        /// reaches the caller.
        /// </summary>
        public void SetStudsFmModule(DataClasses.TotalFrame frame)
        {
            var studFmModuleManager =
                new CustomJoinFmModuleManager(DataClasses.DefaultConfig.Types.TypesOverride.ElementBlockUtils.GetStudBlock(frame));

            foreach (DataClasses.VerticalFrameSegment studSegment in frame.GetStudSegments(false))
            {
                studFmModuleManager.SetFmModuleParameters(studSegment.GetAllBeams(_doc), _wallMark);
            }
        }

        /// <summary>
        /// Walks the same segments as SetStudsFmModule but uses the middle-stud ridge block. A null
        /// link in the ridge-settings chain throws before the loop starts and leaves every stud
        /// unmarked.
        /// </summary>
        public void SetMiddleStudsFmModule(DataClasses.TotalFrame frame)
        {
            try
            {
                var middleStudFmModuleManager =
                    new CustomJoinFmModuleManager(frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block);

                foreach (DataClasses.VerticalFrameSegment studSegment in frame.GetStudSegments(false))
                {
                    middleStudFmModuleManager.SetFmModuleParameters(studSegment.GetAllBeams(_doc), _wallMark);
                }
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Builds the end-segment mark from the join type's module, a side letter and then the wall
        /// mark. For wall W1, a left segment gives "&lt;module&gt; L W1" and a segment on neither
        /// side gives "&lt;module&gt; W1". A null segment gives an empty string.
        /// </summary>
        public static string GetFrameEndSegmentFmModuleMark(DataClasses.EndFrameSegment segment, string wallMark)
        {
            var fmModuleMark = "";

            if (segment != null)
            {
                fmModuleMark = WallJoinTypeUtils.GetFmModule(segment.JoinType);
                if (segment.Side == Frame.FrameSide.Left)
                {
                    fmModuleMark += " L";
                }

                if (segment.Side == Frame.FrameSide.Right)
                {
                    fmModuleMark += " R";
                }

                fmModuleMark += " " + wallMark;
            }

            return fmModuleMark;
        }

        public static string GetTJoinFmModuleMark(string wallMark)
        {
            // Joins the module of the T wall join and the wall mark with a single space.
            return WallJoinTypeUtils.GetFmModule(WallJoinType.T) + " " + wallMark;
        }

        public static string GetVerticalBlockFmModuleMark(string wallMark)
        {
            // This helper and GeHorizontalNoggingsFmModuleMark both return the wall mark
            // unchanged.
            return wallMark;
        }

        public static string GeHorizontalNoggingsFmModuleMark(string wallMark)
        {
            return wallMark;
        }

        public string GeDefaultFmModuleMark()
        {
            // Instance counterpart of the static helpers above; it returns the mark this writer
            // was constructed with.
            return _wallMark;
        }
        /// <summary>
        /// Sets the FM Module type and mark parameters on the given elements
        /// </summary>
        public static void SetFmModuleParameters<T>(IEnumerable<T> elements, string fmModuleType, string fmModuleMark) where T : Element
        {
            // Writes "FM Module Type" on all elements first, then "FM Module Mark"; callers clear
            // both by passing two empty strings. An exception in the first pass prevents the
            // second pass and is swallowed.
            try
            {
                elements.ForEachExt(x => FramingParameterUtils.SetParameterValue(x, "FM Module Type", fmModuleType));
                elements.ForEachExt(x => FramingParameterUtils.SetParameterValue(x, "FM Module Mark", fmModuleMark));
            }
            catch
            {
                // ignored
            }
        }
    }
}
