/*
 * Lays out the beams of a custom connection along one vertical frame segment, placing one beam per
 * analyzed join item in a slot of the segment's FramingBeams list. UpdateVertical drives the work
 * and leaves the geometry to virtual hooks (GetSegmentCenterLine, GetInsertLine, IsAllowedToPlace,
 * IsCutLengthValid, CreateBeam, UpdateParameters), while GetItemsToPlace supplies the items. For
 * each item, the center line is shifted along X, adjusted by stud move settings, trimmed by
 * GetInsertLine, recalculated for slope and shifted along Y. The slot's beam is then moved,
 * created or removed. The base hooks return null or do nothing, so a derived class must supply the
 * real placement.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class VerticalCustomElementUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly CustomConnectionBase _customConnection;
        protected readonly Document _doc;
        /// <summary>
        /// Built once per updater from the frame manager and used for the slope recalculation of
        /// every item.
        /// </summary>
        private RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;
        public VerticalCustomElementUpdaterBase(WallFramingManager frameManager, CustomConnectionBase block)
        {
            _frameManager = frameManager;
            _customConnection = block;
            // The document is taken from the frame host, so the frame manager must already have
            // one at construction.
            _doc = _frameManager.FrameHost.Document;
            _topBottomRotateBySlopeCalculator = new RotateBySlopeAndPushToSideReCalculator(frameManager);
        }
        public void UpdateVertical(VerticalFrameSegment segment)
        {
            try
            {
                // With no segment or profile curve, the method does nothing and throws nothing.
                if (segment?.ProfileCurve == null)
                    return;

                // Runs before any slot is read, using the connection's total beam count. The loop
                // below takes slot i for the i-th item, so it needs at least as many slots as
                // items.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, _customConnection.Definition.GetTotalBeamCount(), _doc);

                List<CustomJoinItemAnalyzed> itemsToPlace = GetItemsToPlace(_doc);

                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams == null)
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();

                // Computed once; each item starts from this line with its own X translation.
                IInsertLineData segLine = GetSegmentCenterLine(segment);
                int i = 0;
                foreach (CustomJoinItemAnalyzed item in itemsToPlace)
                {
                    FramingBeam fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                    FamilyInstance beam = fb.GetBeam(_doc) as FamilyInstance;
                    // A deleted or locked stud is skipped; its slot is still consumed so every
                    // later item keeps its own slot.
                    if (DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _doc, segment.ProfileCurve) || BeamCreator.IsBeamLocked(beam))
                    {
                        i++;
                        continue;
                    }

                    IInsertLineData lineTranslatedXYZ = segLine.Transform(Transform.CreateTranslation(item.TranslationFromZeroXAxis));

                    // Stud move settings stored on the slot are applied in the frame's
                    // left-to-right direction before the line is trimmed.
                    lineTranslatedXYZ.InsertLine = MoveStudService.MoveStudLineIfHasSettings(lineTranslatedXYZ.InsertLine, fb, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    // GetInsertLine also reports the segments the line meets at top and bottom,
                    // which the slope recalculation and UpdateParameters both use.
                    lineTranslatedXYZ = GetInsertLine(segment, lineTranslatedXYZ, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment);
                    // The Y translation is given to the slope calculator before it is applied on
                    // the next line.
                    lineTranslatedXYZ = lineTranslatedXYZ is null ? null : ReCalculateYTranslatedLine(lineTranslatedXYZ, item.TranslationFromXAxisToYAxis, joinsToTopSegment, joinsToBottomSegment);
                    // With no line, the slot's beams are removed and the slot is skipped. The base
                    // GetInsertLine always returns null, so the base class alone removes every
                    // slot that is not deleted or locked.
                    if (lineTranslatedXYZ is null)
                    {
                        fb?.RemoveAll(_doc);
                        i++;
                        continue;
                    }
                    lineTranslatedXYZ = lineTranslatedXYZ.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

                    // Both checks return true in the base. IsAllowedToPlace takes the line by ref,
                    // so an override can change it before the cut length check sees it.
                    if (IsAllowedToPlace(ref lineTranslatedXYZ, item.Symbol.Symbol) &&
                        IsCutLengthValid(segment, lineTranslatedXYZ))
                    {
                        if (beam != null)
                        {
                            // An existing beam is moved rather than recreated.
                            AssignLocationCurve(beam, lineTranslatedXYZ, segment, item);
                        }
                        else
                        {
                            beam =  CreateBeam(item, lineTranslatedXYZ);
                            // A new beam takes the slot in a wrapper that keeps the old one's
                            // tag, settings and split pieces.
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i] = new FramingBeam(beam, fb);
                        }
                        // Written on fb, the slot wrapper read at the start of this pass.
                        fb.SetSetting("ElementIsMovedWhenIntersectsWithOtherElement", lineTranslatedXYZ.ElementIsMovedWhenIntersectsWithOtherElement);

                        // CreateBeam can return null, as the base does, and then no parameters are
                        // updated.
                        if (beam != null)
                        {
                            UpdateParameters(beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
                        }
                    }
                    else
                    {
                        // A rejected line removes the slot's beams, the same way as a missing line
                        // does.
                        fb?.RemoveAll(_doc);
                    }

                    i++;
                }

                // Runs only when the loop finishes; any exception above skips it.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, _customConnection);

            }
            catch
            {
                // Passed on, so the framing that asked for this segment fails instead of keeping
                // it half laid.
                throw;
            }
        }
        protected IInsertLineData ReCalculateYTranslatedLine(IInsertLineData line, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            line.InsertLine = _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine, yTranslation, joinsToTopSegment, joinsToBottomSegment);
            return line;
        } 

        /// <summary>
        /// Analyzes the connection as a T layout at the origin with zero top length. It uses the
        /// current layer width and the host's left-to-right direction and normal, with the normal
        /// passed twice.
        /// </summary>
        protected virtual List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            XYZ topPic = XYZ.Zero;
            double topLength = 0;

            var analyzer = new CustomJoinAnalyzer(_customConnection, _frameManager.Frame.GetCurrentLayerWidth(), doc);
            return analyzer.AnalyzeT(topPic, _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal, _frameManager.FrameHost.Fv.Normal, topLength);
        }
        protected virtual bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs)
        {
            return true;
        }
        protected virtual bool IsCutLengthValid(VerticalFrameSegment verticalSegment, IInsertLineData insertLine)
        {
            return true;
        }
        /// <summary>
        /// The base returns null, so UpdateVertical fails on segLine.Transform unless this is
        /// overridden.
        /// </summary>
        protected virtual IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment)
        {
            return null;
        }
        /// <summary>
        /// The base clears both out segments and returns null.
        /// </summary>
        protected virtual IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            joinsToTopSegment = joinsToBottomSegment = null;
            return null;
        }
        protected virtual FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            return null;
        }
        protected virtual void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item,
                                                         VerticalFrameSegment segment,
                                                         ProfileSegment joinsToTopSegment,
                                                         ProfileSegment joinsToBottomSegment,
                                                         FramingBeam fb)
        {
            return;
        }

        /// <summary>
        /// The joins setting is read through .Value, so DissallowJoins must hold a value.
        /// </summary>
        private void AssignLocationCurve(FamilyInstance beam, IInsertLineData insertLine, VerticalFrameSegment verticalSegment, CustomJoinItemAnalyzed item)
        {
            UtilsWallPlus.AssignLocationCurve(beam,
                                          insertLine.InsertLine,
                                          item.Symbol.Symbol,
                                          verticalSegment.ProfileCurve.FramingBeamsMngr,
                                          _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
        }
    }
}
