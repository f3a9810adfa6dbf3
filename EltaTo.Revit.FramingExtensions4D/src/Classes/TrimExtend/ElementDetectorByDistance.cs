/*
 * Finds curve-driven elements of one category whose bounding boxes intersect a small cube around a
 * point, then applies a caller-supplied filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class ElementDetectorByDistance : IElementNeaerPointDetector
    {
        private readonly BuiltInCategory _bic;
        private readonly double _tolerance;
        private readonly Func<Element, bool> _filter;

        public ElementDetectorByDistance(BuiltInCategory bic, double tolerance, Document doc, Func<Element, bool> filter)
        {
            this._filter = filter;
            this._tolerance = tolerance;
            this._bic = bic;
            // The tolerance is never smaller than the application's ShortCurveTolerance.
            if (_tolerance < doc.Application.ShortCurveTolerance)
            {
                _tolerance = doc.Application.ShortCurveTolerance;
            }
        }

        public IEnumerable<Element> GetElementsNearEnd(XYZ location, Document doc, ElementId exclude)
        {
            // The cube half-width is tolerance plus 1e-6; with tolerance 0.1 it spans location
            // ±0.100001 on each axis. The query is deferred until the result is enumerated.
            var t = _tolerance + .000001;
            var searchBoxFilter = new BoundingBoxIntersectsFilter(new Outline(location + new XYZ(-t, -t, -t), location + new XYZ(t, t, t)));
            return new FilteredElementCollector(doc)
                .OfCategory(_bic)
                .WherePasses(searchBoxFilter)
                .WhereElementIsCurveDriven()
                .Excluding(new List<ElementId>() { exclude })
                .Where(_filter);
        }
    }
}
