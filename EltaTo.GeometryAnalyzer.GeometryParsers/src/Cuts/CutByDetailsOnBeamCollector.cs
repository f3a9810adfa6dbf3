/*
 * Builds the first cut list of a parsed beam from the detail elements around it. Candidates are
 * pulled from five sources in turn and merged by UniqueId. Nails can then be grouped into one
 * NailingLine cut, and children of parents whose detail command reads nested are split off as
 * Parametrized cuts. Every other candidate runs through an ordered chain of type tests. Each
 * accepted element appends a CutInfo to parsedBeam.InitialCutouts, and dovetail rectangle tenons
 * are also added to the beam's start or end detail list. The beam is the only shared state:
 * InitialCutouts grows in place, and the accepted elements are written to DetailsOnBeam as the
 * last step.
 */
using Autodesk.Revit.DB;
using EltaTo.Common;
using EltaTo.Common.ResultMonad;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.Extensions;
using EltaTo.Geometry;
using EltaTo.CollectionExtensions;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ArcCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseShoulderCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SeatCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ShoulderCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    #region --------------------------------CutByDetailsOnBeamCollector.cs----------------------------
    /// <summary>
    /// Gathers every detail element linked to a beam and records one CutInfo per recognised element
    /// in the beam's InitialCutouts.
    /// </summary>
    public class CutByDetailsOnBeamCollector : ICutsByDetailOnBeamCollector
    {
        /// <summary>
        /// Any exception is swallowed, so a failure part way leaves InitialCutouts partly filled
        /// and DetailsOnBeam not updated.
        /// </summary>
        public void SearchForStructuralConnectorsOnBeam(
            IParsedBeam parsedBeam, 
            bool collectNails)
        {
            // Nothing is returned, so callers learn the outcome only through the collections held
            // by parsedBeam.
            try
            {
                // The order of this list is the order in which elements are classified below, so
                // it also sets the order of the CutInfo entries added to InitialCutouts.
                var elements = new List<Element>();

                // A beam element that is not a FamilyInstance gives null here, and the shared
                // catch ends the whole search.
                var subcomponents = (parsedBeam.E as FamilyInstance).GetSubComponents();
                // A null or empty subcomponent list adds nothing, and the other four sources are
                // still collected.
                if (!subcomponents.IsNullOrEmptyIList())
                {
                    elements.AddRange(subcomponents);
                }



                // Each source is merged only for elements whose UniqueId is not already present,
                // so an element found by several routes is classified once. Sources are checked in
                // this order: subcomponents, solid cutters, void cutters, hosted elements,
                // elements located inside the beam boundary.
                elements.AddRange(SolidUtilities.GetSolidCuttingElements(parsedBeam.E)
                    .FindAll(x => !elements.Any(e => e.UniqueId == x.UniqueId)));
                // The UniqueId test sees only what elements held before this call. It removes
                // overlaps between sources, but not repeats inside one source's own result.
                elements.AddRange(SolidUtilities.GetInstanceVoidCuttingElements(parsedBeam.E)
                    .FindAll(x => !elements.Any(e => e.UniqueId == x.UniqueId)));
                // Hosted elements are merged after both cutter sets. An element that is both
                // hosted and a cutter keeps the earlier list position it got as a cutter.
                elements.AddRange(parsedBeam.E.GetHostedElements(true)
                    .FindAll(x => !elements.Any(e => e.UniqueId == x.UniqueId)));
                // This last source is queried on the parsed beam itself rather than on
                // parsedBeam.E, and it is deduplicated against everything gathered so far.
                elements.AddRange(parsedBeam.FindElementsByLocationPointInsideBoundary()
                    .FindAll(x => !elements.Any(e => e.UniqueId == x.UniqueId)));



                // Each branch that accepts an element fills this list alongside InitialCutouts. It
                // starts empty, so a beam with no candidates still ends with an empty list written
                // to DetailsOnBeam.
                List<Element> relevantElements = new List<Element>();

                // With no candidates, nothing is classified, but the final DetailsOnBeam call
                // still runs and stores the empty list.
                if (!elements.IsNullOrEmptyIList())
                {
                    // When collectNails is false, nails get no NailingLine grouping and pass
                    // through the type chain like any other element.
                    if (collectNails)
                    {
                        // Nails become a single NailingLine cut grouping all of them; they stay in
                        // the list and can still match a branch below.
                        var nails = elements.FindAll(detail => (detail as FamilyInstance).IsNail() && parsedBeam.E.IsHostedOrNested(detail)).ToList();
                        // At most one NailingLine cut is made per call, however many nails there
                        // are.
                        if (nails.IsNotEmpty())
                        {
                            // Nails are stored in GeneratingElements, whereas every other cut
                            // built in this method sets CuttingElement instead.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                GeneratingElements = nails,
                                Type = CutType.NailingLine
                            });
                            relevantElements.AddRange(nails);
                        }
                    }

                    // Parents whose detail command reads "nested" (case-insensitive); their direct
                    // children are handled as parametrized cuts, not by the type checks.
                    var nestedParents = elements
                        .Where(h => h.GetDetailCommandName(false, "bvx").ToLower() == "nested")
                        .Select(x=>x.Id)
                        .ToList();

                    // An element with no SuperComponent passes a null id to Contains and is not
                    // selected. The nested parent itself is not removed and still goes through the
                    // type checks below.
                    List<Element > nestedParamtrizedElements = elements
                        .Where(e => e is FamilyInstance && nestedParents
                        .Contains((e as FamilyInstance).SuperComponent?.Id)).ToList();

                    // Removed before the type loop so a nested child is recorded only as
                    // Parametrized, never twice.
                    elements.RemoveAll(e => nestedParamtrizedElements.Select(n=>n.Id).Contains(e.Id));

                    // An element whose type test passes but whose host or location test fails is
                    // not rejected outright; it moves on to the later branches. An element that
                    // matches no branch adds no cut and is left out of relevantElements.
                    foreach (var elem in elements)
                    {
                        // The branches are exclusive and checked in order, so an element fitting
                        // several types takes the first matching type only.
                        if (Cuts.Marking.PositionLayoutMark.CanConstruct(elem as FamilyInstance))
                        {
                            // The first three branches check no hosting relation, so an element
                            // from any of the five sources can match them.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.PositionLayoutMark
                            });
                            relevantElements.Add(elem);
                        }

                        else if (RipCuts.LongitudinalRipCutBtlParser.IsLongitudinalRipCutElement(elem as FamilyInstance))
                        {
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.LongitudinalRipCut
                            });
                            relevantElements.Add(elem);
                        }
                        
                        else if (SlotCutParserByDetail.IsSlotCutElement(elem) && elem.Category?.Id?.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                        {
                            // The slot test also needs the element's category id to equal
                            // OST_StructuralFraming. A slot detail of any other category falls
                            // through to the later branches.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.SlotByStructuralFramingDetail
                            });
                            relevantElements.Add(elem);
                        }

                        #region Geometries
                        
                        else if (DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(elem as FamilyInstance)
                              && parsedBeam.E.IsHostedOrNested(elem))
                        {
                            // From here on, most branches also need the element to be hosted by or
                            // nested in the beam, which limits cutter and boundary candidates to
                            // those with that link.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.DovetailMortise
                            });
                            relevantElements.Add(elem);
                        }
                        else if (BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(elem) && parsedBeam.E.IsHostedOrNested(elem))
                        {
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.BlockHouseHalfLapBTLByDetail
                            });
                            relevantElements.Add(elem);

                        }
                        else if (DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(elem as FamilyInstance)
                              && (elem.HostId() != parsedBeam.E.Id.IntOrLong() || parsedBeam.BP.IsPointInside(((FamilyInstance)elem).GetLocationPointByConnector(), true, 0.017)))
                        {
                            // The branch takes an element hosted elsewhere as it is. An element
                            // hosted by this beam is taken only when its connector location point
                            // lies inside the beam boundary within the given tolerance.
                            XYZ lp = (elem as FamilyInstance).GetLocationPointByConnector();
                            // The connector point and detail normal set the start and direction of
                            // the test ray built on the next lines.
                            XYZ ln = (elem as FamilyInstance).GetDetailNormalByPriority();
                            // A ray 100000 units along the detail normal is tested against the
                            // beam's left and right planes; a hit on either means a tenon at a
                            // beam end, no hit means a mortise in the beam.
                            var l = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineBound(lp, lp + ln * 100000d), parsedBeam.BP.Left, false);
                            var r = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineBound(lp, lp + ln * 100000d), parsedBeam.BP.Right, false);
                            if (l != null || r != null)
                            {
                                // The tenon side is judged against the end points of LC_by_Solids,
                                // the location curve derived from the solids, rather than the
                                // element's own location.
                                var bs = CurveUtils.GetEndPoint(parsedBeam.LC_by_Solids, 0);
                                var be = CurveUtils.GetEndPoint(parsedBeam.LC_by_Solids, 1);
                                if (bs is not null && be is not null)
                                {

                                    // The nearer end of the solid-based location curve picks the
                                    // side; an equal distance falls to Right.
                                    var position = lp.DistanceTo(bs) < lp.DistanceTo(be)
                                       ? CutPosition.Left
                                       : CutPosition.Right;
                                    // Only Left or Right can come out of the comparison above. For
                                    // example, a point 2 units from the start and 5 from the end
                                    // gives Left, and the element joins DetailsOnStart.
                                    if (position == CutPosition.Left)
                                    {
                                        // Appended to the end-detail list and written back, so the
                                        // element is also recorded as a start or end detail.
                                        var lineInitialCuts = parsedBeam.DetailsOnStart();
                                        // The list is read, extended by one element and passed
                                        // back through the setter overload, so the beam ends up
                                        // holding the extended list.
                                        lineInitialCuts.Add(elem);
                                        parsedBeam.DetailsOnStart(lineInitialCuts);
                                    }
                                    else if (position == CutPosition.Right)
                                    {
                                        // The Right side mirrors the Left case and updates
                                        // DetailsOnEnd.
                                        var lineInitialCuts = parsedBeam.DetailsOnEnd();
                                        lineInitialCuts.Add(elem);
                                        parsedBeam.DetailsOnEnd(lineInitialCuts);
                                    }

                                    // Among the CutInfo objects built directly in this method,
                                    // this is the only one that sets Position; the others leave it
                                    // at its default.
                                    parsedBeam.InitialCutouts.Add(new CutInfo()
                                    {
                                        CuttingElement = elem,
                                        Position = position,
                                        Type = CutType.DovetailRectangleTenon
                                    });
                                }
                            }
                            else
                            {
                                // A mortise gets no Position and is not added to the start or end
                                // detail lists.
                                parsedBeam.InitialCutouts.Add(new CutInfo()
                                {
                                    CuttingElement = elem,
                                    Type = CutType.DovetailRectangleMortise
                                });
                            }
                            // If either curve end point is missing, no cut is added, yet the
                            // element is still marked relevant.
                            relevantElements.Add(elem);
                        }
                        else if (MortiseByMortiseDetailCutParser.IsMortiseElement(elem as FamilyInstance)
                              && parsedBeam.E.IsHostedOrNested(elem))
                        {
                            // A mortise detail found this way is stored under the same
                            // RoundedTenonMortise type that the rounded tenon branch below uses
                            // for tenons hosted elsewhere.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.RoundedTenonMortise
                            });
                            relevantElements.Add(elem);
                        }
                        else if (ArcCutByDetailParser.IsArcCutByDetail(elem as FamilyInstance) && parsedBeam.E.IsHostedOrNested(elem))
                        {
                            // An arc cut needs the hosted or nested link; a cutter with no such
                            // link falls through to the later tests.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.ArcCut
                            });
                            relevantElements.Add(elem);
                        }
                        else if (TenonByDetailCutParser.IsRoundedTenon(elem as FamilyInstance)
                              && (elem.HostId() != parsedBeam.E.Id.IntOrLong() || (parsedBeam.E as FamilyInstance).IsSubcomponent(elem)))
                        {
                            // The branch condition allows two cases. A subcomponent of the beam is
                            // turned into a cut by the parser from both the beam and the element,
                            // while a tenon hosted elsewhere gets a plain CutInfo.
                            if ((parsedBeam.E as FamilyInstance).IsSubcomponent(elem))
                            {
                                var cutInfo = TenonByDetailCutParser.CreateInitialCutInfo(parsedBeam, elem as FamilyInstance);
                                if (cutInfo is null)
                                {
                                    // Skipped when no cut info can be built, so the element is not
                                    // marked relevant.
                                    continue;
                                }
                                else
                                {
                                    parsedBeam.InitialCutouts.Add(cutInfo);
                                    relevantElements.Add(elem);
                                }
                            }
                            else
                            {
                                if (elem.HostId() == parsedBeam.E.Id.IntOrLong())
                                {
                                    // Hosted here but not a subcomponent cannot reach this point
                                    // through the branch condition; the check guards against it
                                    // anyway.
                                    continue;
                                }

                                // A rounded tenon hosted by another element is recorded as the
                                // mortise it makes in this beam, with no Position.
                                parsedBeam.InitialCutouts.Add(new CutInfo()
                                {
                                    CuttingElement = elem,
                                    Type = CutType.RoundedTenonMortise
                                });
                                relevantElements.Add(elem);
                            }
                        }
                        else if (DrillCutByDetailParser.IsDrillElement(elem as FamilyInstance)
                              && (parsedBeam.E.IsHostedOrNested(elem) || parsedBeam.IsWithoutHostAndInsideBounding(elem)))
                        {
                            // A drill is accepted when it is hosted by or nested in the beam. It
                            // is also accepted when it has no host and lies within the beam's
                            // bounding region.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.DrillByDetail
                            });
                            relevantElements.Add(elem);
                        }
                        else if (HousingCutByDetailParser.IsHousingElement(elem as FamilyInstance)
                              && (parsedBeam.E.IsHostedOrNested(elem) || parsedBeam.E.IsCutting(elem)))
                        {
                            // A housing detail may instead qualify by cutting the beam, so a void
                            // placed on another host can still count.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.HousingByDetail
                            });
                            relevantElements.Add(elem);
                        }
                        else if (SeatCutByDetailParser.IsLapElement(elem as FamilyInstance)
                              && (parsedBeam.E.IsHostedOrNested(elem) || parsedBeam.IsCncCommandConnectorAndInsideBoundings(elem)))
                        {
                            // A lap qualifies by hosting, or as a CNC command connector that lies
                            // within the beam's boundings. It is tested before the shoulder lap,
                            // so an element passing both type tests with a valid relation is
                            // recorded as a plain lap.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.LapByDetail
                            });
                            relevantElements.Add(elem);
                        }
                        else if (ShoulderSeatCutByDetailParser.IsShoulderLapElement(elem as FamilyInstance)
                            && parsedBeam.E.IsHostedOrNested(elem))
                        {

                            // A shoulder lap needs the hosted or nested link, with no
                            // location-based alternative.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.ShoulderLapByDetail
                            });
                            relevantElements.Add(elem);
                        }
                        else if (MortiseShoulderCutByDetailParser.IsMortiseShoulderElement(elem as FamilyInstance)
                                && parsedBeam.E.IsHostedOrNested(elem))
                        {
                            // The mortise shoulder is the last test in the chain; anything that
                            // fails it is dropped from this beam's cuts.
                            parsedBeam.InitialCutouts.Add(new CutInfo()
                            {
                                CuttingElement = elem,
                                Type = CutType.MortiseShoulder
                            });
                            relevantElements.Add(elem);
                        }

                        #endregion
                    }

                    // Parametrized cuts are appended after every type-based cut, in the order
                    // their elements were gathered.
                    foreach (var elem in nestedParamtrizedElements)
                    {
                        parsedBeam.InitialCutouts.Add(new CutInfo()
                        {
                            CuttingElement = elem,
                            Type = CutType.Parametrized
                        });
                        relevantElements.Add(elem);
                    }
                }
                // Stores only the elements that produced a cut, replacing what the beam held
                // before.
                parsedBeam.DetailsOnBeam(relevantElements);
            }
            catch
            {
              
            }
        }
    }
    #endregion
}
