/*
 * Rebuilds the top cripple studs of the given openings so that they account for horizontal members
 * that act as support noggings. This runs only on the steel tool and only when the frame has
 * openings. The support members are gathered from two sources: from-top arrays of nogging managers
 * that place noggings only at some kind of opening, and additional horizontal beams. A new overlay
 * manager gets these members as its support noggings and is stored in OpeningUpdater's static
 * singleton before any opening is processed. Joined openings go through JoinedOpeningUpdater,
 * other openings through TopCrippleUpdaterFactory, and both then get their start and end data
 * reset.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    public class OpeningUpdaterSupportNoggingsOnTop
    {
        #region Fields and Constructor

        TotalFrame _frame;
        Document _doc;
        FramingHost? _frameHost;
        WallFramingManager _frameManager;
        public OpeningUpdaterSupportNoggingsOnTop(TotalFrame frame, FramingHost frameHost, WallFramingManager frameManager)
        {
            this._frame = frame;
            this._frameHost = frameHost;
            // The document is taken from the host, so the host must not be null when constructing.
            this._doc = frameHost.Document;
            this._frameManager = frameManager;
        }
        #endregion

        /// <summary>
        /// All exceptions are swallowed. Openings updated before a failure keep their new cripples.
        /// </summary>
        public void UpdateTopCripplesIfHasSupportNoggingsAbove(List<FrameOpening> frameOpenings)
        {
            try
            {
                if (_frame.HasFrameOpenings() && GLOBAL_STATE.IsSteelTool())
                {
                    List<FamilyInstance> supportNoggings = HasSupportNoggings();
                    // With no support members found, nothing is rebuilt and the existing singleton
                    // is left untouched.
                    if (supportNoggings.Any())
                    {
                        var overlayManager = new OpeningOverlayManager(_frame, _doc);
                        // This static assignment outlives the call: later OpeningUpdater code sees
                        // this overlay manager until something else replaces it.
                        OpeningUpdater.OverlayManagerSingelton = overlayManager;

                        overlayManager.Intersector.CheckIntersections = true;
                        // Intersection checking is switched on and the intersector initialized
                        // empty before the support list is assigned. Each member is wrapped as a
                        // NoggingStud line.
                        overlayManager.Intersector.InitEmpty();
                        overlayManager.Intersector.SupportNoggings = supportNoggings.Select(x => new LineAndFamilyInstance(x, StudType.NoggingStud)).ToList();

                        foreach (FrameOpening fOpening in frameOpenings)
                        {
                            FamilySymbol studSymbol = this._frameManager.FramingSymbols.VerticalStudSymbol.Symbol;

                            if (fOpening.IsJoinedOpening())
                            {

                                JoinedOpeningUpdater jpUpdater
                                     = new JoinedOpeningUpdater(this._frameHost, this._frameManager.FrameHostLevel, this._frame, this._frameManager.FrameHostProfile.GetCurrentLayerWidth(), new ProfileIntersectionProvider(this._frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane), this._frame.CommonWallFrameInfo.FrameV, studSymbol, _frameManager);

                                // The joined opening is initialized, then its intermediate data is
                                // calculated with the true flag, and only then are its top
                                // cripples created or updated.
                                jpUpdater.Init(fOpening.JoinedOpening);
                                jpUpdater.CalculateIntermediateData(fOpening.JoinedOpening, true);
                                jpUpdater.CreateUpdateTopCrippleStuds(fOpening.JoinedOpening);

                                // Start and end data are set after the cripples exist, so they
                                // describe the rebuilt studs.
                                new StartEndDataSetter(_frame, null).SetStartEndDataTopCripples(fOpening.JoinedOpening, _frameHost.Document);

                            }

                            else
                            {
                                ProfileIntersectionProvider profileIntersectionProvider = new ProfileIntersectionProvider(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane);
                                FamilySymbol studSymbol2 = studSymbol;


                                double currentLayerWidth = this._frame.GetCurrentLayerWidth();
                                // The cripple symbol is derived from the vertical stud symbol and
                                // the frame's current layer width.
                                FamilySymbol crippleStudSymbol = OpeningUpdater.GetTopCrippleSymbol(fOpening, studSymbol2, _doc, currentLayerWidth, false);
                                CrippleStudManager topCrippleStudsManager = fOpening.TopCrippleStudsManager;
                                double topOffset = fOpening.GetTopOffset(true);
                                bool autoAlignCripples = this._frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
                                SharedSegmentAndHeader segmentAndHeader = new SharedSegmentAndHeader(fOpening, this._doc, this._frame);
                                // The factory picks an updater from these inputs plus
                                // OpeningUpdater's static vertical segments. The true argument
                                // matches the flag passed to the joined path.
                                TopCrippleUpdaterFactory.Create(_frameManager, fOpening, profileIntersectionProvider, crippleStudSymbol, segmentAndHeader, topCrippleStudsManager, fOpening.OpeningInfo.OpeningUID, topOffset, autoAlignCripples, OpeningUpdater._verticalSegmenstForCripples).CreateUpdateTopCripples(true);


                                new StartEndDataSetter(_frame, null).SetStartEndDataTopCripples(fOpening, _frameHost.Document);

                            }

                            // A user cancel is checked after each opening, so the remaining
                            // openings keep their old cripples.
                            if (Progress.IsShown && Progress.WasTerminatedByUser) return;
                        }
                    }


                }
            }
            catch { }
        }
        /// <summary>
        /// Returns the support members rather than a flag; the result is empty when nothing
        /// qualifies. Each source sits in its own try, so a failure in the nogging managers still
        /// lets the additional beams be added. Duplicates are not removed.
        /// </summary>
        List<FamilyInstance> HasSupportNoggings()
        {
            List<FamilyInstance> all = new List<FamilyInstance>();
            try
            {
                foreach (var m in _frame.GetNoggingManagers(true, false, false, false))
                {
                    all.AddRange(HasSupportNoggings(m));
                }
            }
            catch { }
            try
            {
                // Horizontal must be non-null with at least one item before all horizontal beams
                // are collected.
                if(_frame.AdditionalElementsManager is not null)
                    if(_frame.AdditionalElementsManager?.Horizontal?.Any() == true)
                    {
                        all.AddRange(_frame.AdditionalElementsManager.GetAllHorBeams(_doc));
                    }
            }
            catch { }
            return all;
        }
        List<FamilyInstance> HasSupportNoggings(NoggingsManager noggingManager)
        {
            List<FamilyInstance> all = new List<FamilyInstance>();
            // A manager contributes only if it is non-null, inserts noggings, and its placement
            // limits allow noggings only at some kind of opening.
            if (noggingManager != null && noggingManager.Settings.Settings.InsertNoggings && NoggingPlacementLimitsUtils.AllowsOnlyOnSomeKindOfOpening(noggingManager.Settings.Settings.Limits.PlacementLimits))
            {
                // Each array is checked separately, so both arrays can contribute when both run
                // from the top.
                if (ArrayFromTopBottomUtils.IsFromTop(noggingManager.Settings.Settings.Array1.ArrayDirection))
                {
                    all.AddRange(noggingManager.GetAllArray1Beams(_doc));
                }
                if (ArrayFromTopBottomUtils.IsFromTop(noggingManager.Settings.Settings.Array2.ArrayDirection))
                {
                    all.AddRange(noggingManager.GetAllArray2Beams(_doc));
                }
            }
            return all;
        }
    }
}
