/*
 * Numbers elements one after another from a start value. They are first ordered by the start point
 * of their location curve, along the left direction and then along the top direction. Elements
 * with no start point are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    public class NumberByLeftThenByTop : INumberingStrategy
    {
        private readonly XYZ _leftDirection;
        private readonly XYZ _topDirection;

        public NumberByLeftThenByTop(XYZ leftDirection, XYZ topDirection)
        {
            _leftDirection = leftDirection;
            _topDirection = topDirection;
        }

        public IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
        {
            // The result is lazy and the captured startNumber keeps counting, so a second
            // enumeration continues from the last number given.
            return elements.Select(x => new ElementWithSortPoint<XYZ, Element>(x.GetLocationCurvesStartPoint(), x)).Where(x => x.Point != null).
                OrderBy(x => x.Point, new XYZ_ByDirectionComparer(_leftDirection)).
                ThenBy(x => x.Point, new XYZ_ByDirectionComparer( _topDirection)).
                Select(x => new ElementAndNumber(x.Element, startNumber++));
        }
    }
}
