/*
 * Writes FM Module parameters for the left and right end segments of a frame, including nogging
 * bays tied to a frame side. For each side, a custom end type sends the end beams, the attached
 * nogging beams and the end-segment mark to a CustomJoinFmModuleManager. Any other end type clears
 * both parameters on that same set of beams. GetAttachedNoggingBaysToFrameSide decides which
 * nogging managers count as attached. NoggingManagerShouldBeInModuleWithFrameSide is the shared
 * test that FmModuleWriter also uses to keep such noggings out of its own nogging marking.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class FrameEndsFMModuleWriter
    {
        /// <summary>
        ///     Contains all necessary framing information
        /// </summary>
        private readonly DataClasses.TotalFrame _frame;

        private readonly Document _doc;

        private readonly string _wallMark;


        public FrameEndsFMModuleWriter(DataClasses.TotalFrame frame, Document doc, string wallMark)
        {
            _frame = frame;
            _doc = doc;
            _wallMark = wallMark;
        }

        public void SetFmModule()
        {
            // Runs the list overload on the side segments of the frame given to the constructor.
            SetFmModule(_frame.SideSegments);
        }

        /// <summary>
        /// Only the first segment found on each side is used; further segments on the same side are
        /// ignored. Both sides share one try block, so a failure on the left leaves the right side
        /// unprocessed.
        /// </summary>
        public void SetFmModule(List<DataClasses.EndFrameSegment> sideSegments)
        {
            try
            {
                DataClasses.EndFrameSegment leftFrameEndSegment = sideSegments.Find(x => x.Side == Frame.FrameSide.Left);
                if (leftFrameEndSegment != null)
                {
                    if (FrameEndTypeUtils.IsCustomJoin(leftFrameEndSegment.EndType))
                    {
                        var frameEndCustomJoinFmModuleManager =
                            new CustomJoinFmModuleManager(leftFrameEndSegment.ConnectionConfig.CustomConnection);

                        frameEndCustomJoinFmModuleManager.SetFmModuleParameters(leftFrameEndSegment.GetAllBeams(_doc),
                            GetAttachedNoggingBaysToFrameSide(leftFrameEndSegment.Side, _frame, _doc), FmModuleWriter.GetFrameEndSegmentFmModuleMark(leftFrameEndSegment, _wallMark));
                    }
                    else
                    {
                        // On the left side the clear also covers attached nogging bays, as does
                        // the right branch below.
                        FmModuleWriter.SetFmModuleParameters<FamilyInstance>(
                            GetEndModuleBeams(leftFrameEndSegment), "", "");
                    }
                }

                DataClasses.EndFrameSegment rightFrameEndSegment =
                    sideSegments.Find(x => x.Side == Frame.FrameSide.Right);
                if (rightFrameEndSegment != null)
                {
                    if (FrameEndTypeUtils.IsCustomJoin(rightFrameEndSegment.EndType))
                    {
                        var frameEndCustomJoinFmModuleManager =
                            new CustomJoinFmModuleManager(rightFrameEndSegment.ConnectionConfig.CustomConnection);

                        frameEndCustomJoinFmModuleManager.SetFmModuleParameters(rightFrameEndSegment.GetAllBeams(_doc),
                            GetAttachedNoggingBaysToFrameSide(rightFrameEndSegment.Side, _frame, _doc), FmModuleWriter.GetFrameEndSegmentFmModuleMark(rightFrameEndSegment, _wallMark));
                    }
                    else
                    {
                        FmModuleWriter.SetFmModuleParameters<FamilyInstance>(
                            GetEndModuleBeams(rightFrameEndSegment), "", "");
                    }
                }
            }
            catch
            {
                // ignored
            }
        }


        //################################
        //Helper methods
        public List<FamilyInstance> GetEndModuleBeams(DataClasses.EndFrameSegment endSegment)
        {
            // Appends the attached nogging beams to the list returned by GetAllBeams, so the end
            // beams come first.
            var instances = endSegment.GetAllBeams(_doc);
            instances.AddRange(GetAttachedNoggingBaysToFrameSide(endSegment.Side, _frame, _doc));
            return instances;
        }

        /// <summary>
        /// Returns the beams of every nogging manager that passes the frame-side test and whose
        /// L-bay position matches the side. StartSide matches Left, EndSide matches Right, and
        /// BaySectionsAndBayLengths matches either side. An exception returns whatever beams were
        /// collected up to that point.
        /// </summary>
        public static List<FamilyInstance> GetAttachedNoggingBaysToFrameSide(Frame.FrameSide side,
            DataClasses.TotalFrame frame,
            Document doc)
        {
            List<FamilyInstance> moduleInstances = new List<FamilyInstance>();
            try
            {
                List<DataClasses.NoggingsManager> nms = frame.NoggingManagers.Managers.FindAll(nm =>
                    NoggingManagerShouldBeInModuleWithFrameSide(nm, frame));
                foreach (DataClasses.NoggingsManager nm in nms)
                {
                    DataClasses.DefaultConfig.ViewModel.Noggings.BaysPossitionType lBayType =
                        BayCountUtils.GetLBayPosition(frame, nm.Settings.Settings.BayPossition);
                    // && binds tighter than ||, so this reads as (Left and StartSide) or (Right
                    // and EndSide) or BaySectionsAndBayLengths. For example, a Right side with
                    // StartSide adds nothing.
                    if ((side == Frame.FrameSide.Left
                            && lBayType == DataClasses.DefaultConfig.ViewModel.Noggings.BaysPossitionType.StartSide
                            || side == Frame.FrameSide.Right
                            && lBayType == DataClasses.DefaultConfig.ViewModel.Noggings.BaysPossitionType.EndSide)
                        || lBayType
                        == DataClasses.DefaultConfig.ViewModel.Noggings.BaysPossitionType.BaySectionsAndBayLengths)
                        moduleInstances.AddRange(nm.GetAllBeams(doc));
                }
            }
            catch
            {
                // ignored
            }

            return moduleInstances;
        }

        public static bool NoggingManagerShouldBeInModuleWithFrameSide(DataClasses.NoggingsManager nm,
            DataClasses.TotalFrame frame)
        {
            // True only when three checks hold: the bay position is an L connection, its resolved
            // L-bay position is start or end, and the bay settings are active. The checks
            // short-circuit from left to right.
            return nm.Settings.Settings.BayPossition.IsLConnection()
                   && BayCountUtils.GetLBayPosition(frame, nm.Settings.Settings.BayPossition).IsStartOrEnd()
                   && nm.Settings.Settings.BaySettingsAreActive();
        }
    }
}
