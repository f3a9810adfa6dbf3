/*
 * Flags an opening when there is too little room above its header. The start point of the
 * opening's top line is used to cast an unbounded line along the host's bottom-to-top direction.
 * The injected intersection provider, such as the closure from GetIntersector, returns the hits,
 * and the distance to the chosen hit is compared with the configured minimum. If the distance
 * falls below the minimum, the result is invalid and points at the opening element; a failure or a
 * missing hit counts as valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
    public class MinimalHeaderHeightValidator : IPreFrameValidator
    {
        private readonly FrameOpening _fOpening;
        private readonly double _minimalHeaderHeight;
        private readonly Document _doc;
        private readonly FrameVectorBase _fv;
        private readonly Func<Line, List<XYZ>> _intersectionProvider;

        public MinimalHeaderHeightValidator(FrameOpening fOpening, double minimalHeaderHeight, Document doc, FrameVectorBase fv,
            Func<Line, List<XYZ>> intersectionProvider)
        {
            _fOpening = fOpening;
            _minimalHeaderHeight = minimalHeaderHeight;
            _doc = doc;
            _fv = fv;
            _intersectionProvider = intersectionProvider;
        }

        /// <summary>
        /// Any exception while reading the top line or the opening is swallowed, so the method then
        /// returns a valid result.
        /// </summary>
        public ValidationResult Validate()
        {
            try
            {
                var topLine = _fOpening.OpeningInfo.GetTopLine(_fv);
                // Only end point 0 of the top line is tested, not the whole header.
                if (CheckDistanceToTop(topLine.GetEndPoint(0)).IsLessAndNotEqual(_minimalHeaderHeight))
                {
                    return new ValidationResult
                    {
                        Element = _fOpening.OpeningInfo.GetOpening(_doc),
                        Message = FramingLocalizationUtils.GetString("globalCaptionValidationMinimalHeaderHeight"),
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
        /// Returns double.MaxValue when the provider is null (Invoke throws and the exception is
        /// caught), when there are no hits, or on any other exception, so all of these pass the
        /// minimum check. A single hit is used as it is, without a side check. With several hits,
        /// only those whose vector from the point points to the bottom-to-top side are kept. The
        /// rest are sorted with the by-direction comparer and the first is taken. If filtering
        /// leaves none, first becomes null and MaxValue is returned.
        /// </summary>
        private double CheckDistanceToTop(XYZ pointOnHeader)
        {
            try
            {
                var testLine = LineUtils.NewLineUnbound(pointOnHeader, _fv.BottomToTop);
                var intersections = _intersectionProvider.Invoke(testLine);
                var first = intersections.FirstOrDefault();
                if (intersections.Count > 1)
                {
                    intersections = intersections
                        .Where(x => VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(pointOnHeader, x), _fv.BottomToTop)).ToList();
                    intersections.Sort(new Geometry.Comparers.XYZ_ByDirectionComparer(_fv.BottomToTop));
                    first = intersections.FirstOrDefault();
                }

                if (first != null)
                {
                    // The distance is measured along bottom-to-top, not as a straight 3D distance.
                    return pointOnHeader.GetDistance(first, _fv.BottomToTop);
                }
            }
            catch
            {
                // ignored
            }

            return double.MaxValue;
        }
    }
}
