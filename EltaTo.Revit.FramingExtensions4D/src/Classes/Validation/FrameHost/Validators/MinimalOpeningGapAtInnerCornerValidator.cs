/*
 * Flags an opening whose header lies too close to the side boundaries of the inner parts, and also
 * provides a static helper that rebuilds parts for framing hosts. Validate takes the opening's top
 * line and builds a bounded test line along left-to-right through its start point. The injected
 * provider intersects that line, and the smallest distance from any hit to either header end is
 * compared with the minimum. ResetCreateParts stands apart from validation: it resets and
 * recreates the parts of each host inside one sub-transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
    public class MinimalOpeningGapAtInnerCornerValidator : IPreFrameValidator
    {
        private readonly FrameOpening _fOpening;
        private readonly double _minimalDistance;
        private readonly Document _doc;
        private readonly FrameVectorBase _fv;
        private readonly Func<Line, List<XYZ>> _intersectionProvider;

        public MinimalOpeningGapAtInnerCornerValidator(FrameOpening fOpening, double minimalDistance, Document doc, FrameVectorBase fv,
            Func<Line, List<XYZ>> intersectionProvider)
        {
            _fOpening = fOpening;
            _minimalDistance = minimalDistance;
            _doc = doc;
            _fv = fv;
            _intersectionProvider = intersectionProvider;
        }

        /// <summary>
        /// Exceptions are swallowed here as well, so a failed lookup yields a valid result.
        /// </summary>
        public ValidationResult Validate()
        {
            try
            {
                var topLine = _fOpening.OpeningInfo.GetTopLine(_fv);
                if (CheckDistanceToSides(topLine).IsLessAndNotEqual(_minimalDistance))
                {
                    return new ValidationResult
                    {
                        Element = _fOpening.OpeningInfo.GetOpening(_doc),
                        Message = FramingLocalizationUtils.GetString("globalCaptionValidationMinimalOpeningGapAtInnerCorner"),
                        IsValid = false,
                    };
                }
            }
            catch
            {
                // ignored
            }

            return ValidationResult.GetValid();
        }

        /// <summary>
        /// Distances are plain 3D point distances to both header ends, and the smallest one wins.
        /// Example: header from (0,0,0) to (3,0,0) with hits at x=-0.5 and x=4 gives distances 0.5,
        /// 4, 3.5 and 1, so the result is 0.5. No hits, a null provider, or an exception all return
        /// double.MaxValue, which always passes.
        /// </summary>
        private double CheckDistanceToSides(Line headerLine)
        {
            try
            {
                var headerStart = headerLine.GetEndPoint(0);
                var headerEnd = headerLine.GetEndPoint(1);
                // The test line spans 100 internal units (feet in Revit) on each side of the
                // header start, so it reaches part boundaries on both the left and the right.
                var testLine = LineUtils.NewLineBound(headerStart + _fv.LeftToRight.Negate() * 100, headerStart + _fv.LeftToRight * 100);
                var intersections = _intersectionProvider.Invoke(testLine);
                if (intersections.Any())
                {
                    return intersections.Select(p => p.GetDistance(headerStart))
                        .Concat(intersections.Select(p => p.GetDistance(headerEnd))).Min();
                }
            }
            catch
            {
                // ignored
            }

            return double.MaxValue;
        }

        /// <summary>
        /// the parts for wall with framing sometimes become unjoined or they can be unjoined without user acknowledgment (we can't check it from the API)
        /// so if we get an inconsistent result for one of the validators, it can be fixed by the recreation of the parts
        /// </summary>
        public static void ResetCreateParts(List<FramingHost> allFrameHosts)
        {
            // The sub-transaction is opened on the first host's document, and every host in the
            // list is processed inside it. Any exception in the setup, including one that comes
            // from an empty list, is swallowed by the outer catch.
            try
            {
                var doc = allFrameHosts.FirstOrDefault()?.Document;
                using var t = new SubTransaction(doc);
                try
                {
                    t.Start();
                    foreach (var fh in allFrameHosts)
                    {
                        //unjoin and join back to after the recreation the geometry could be changed and this should fix the inconsistent position of the frame
                        PartUtilities.ResetPartsToOriginal(fh.ParentHost);
                        // Parts are created again for the whole parent host, after the reset has
                        // returned it to its original element.
                        PartUtilities.CreateParts(fh.ParentHost);
                    }
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    // Commit runs in finally, so resets already done for earlier hosts are kept
                    // even if a later host throws.
                    SubTransactionUtilities.Commit(t);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
