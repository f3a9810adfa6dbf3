/*
 * Numbers elements the same way as the plain left-then-top strategy, then shifts numbers so the
 * king beams of each opening of the given frame sit on consecutive numbers. The numbering is first
 * materialized into a list, and every later change edits those ElementAndNumber objects in place,
 * so each opening works on the numbers left by the one before it. Each move opens a slot right
 * after the previous king and closes the slot the moved king left, so the whole sequence keeps no
 * gaps or duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    public class NumberByLeftThenByTopSpecialCaseKings : INumberingStrategy
    {
        private readonly XYZ _leftDirection;
        private readonly XYZ _topDirection;
        private Classes.DataClasses.TotalFrame _frame;
        private Document _doc;

        public NumberByLeftThenByTopSpecialCaseKings(DataClasses.TotalFrame frame, Document doc, XYZ leftDirection, XYZ topDirection)
        {
            _doc = doc;
            _frame = frame;
            _leftDirection = leftDirection;
            _topDirection = topDirection;
        }

        public IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
        {
            List<ElementAndNumber> numberedElements =  elements.Select(x => new ElementWithSortPoint<XYZ, Element>(x.GetLocationCurvesStartPoint(), x)).Where(x => x.Point != null).
                OrderBy(x => x.Point, new XYZ_ByDirectionComparer(_leftDirection)).
                ThenBy(x => x.Point, new XYZ_ByDirectionComparer(_topDirection)).
                Select(x => new ElementAndNumber(x.Element, startNumber++)).ToList();

            try
            {
                // Holds one id sequence per frame opening. A null frame or opening list leaves
                // this null, and the foreach then throws. The empty catch absorbs that and the
                // plain numbering is returned.
                List<IEnumerable<ElementId>> kingsByOpenings = _frame?.FrameOpenings?.Select(x =>
                    x.GetKingBeams(_doc).Select(y => y.Id)).ToList();
                foreach (var kingByOpening in kingsByOpenings)
                {
                    // Kings of one opening, ordered by their current numbers; a king with no start
                    // point is not in numberedElements and is ignored.
                    List<ElementAndNumber> sorted = numberedElements.FindAll(x => kingByOpening.Contains(x.Element.Id)).OrderBy(x => x.NumberInt).ToList();
                    if (sorted.Any())
                    {
                        // Kings are visited in ascending number order, and each move keeps that
                        // order, so every king is placed right after the one already placed.
                        for (int i = 1; i < sorted.Count; i++)
                        {
                            // Example: kings numbered 4 and 7. Every number above 4 is raised by
                            // one, so the second king becomes 8, and then it is set to 5. Every
                            // number above 8 is then lowered by one, so no number is skipped.
                            if (sorted[i-1].NumberInt+1 != sorted[i].NumberInt)
                            {
                                // Read before the shift, because the increment below also raises
                                // this king.
                                int oldNumber = sorted[i].NumberInt;
                                IncrementNumberByOneFromNumber(numberedElements, sorted[i-1].NumberInt);
                                sorted[i].NumberInt = sorted[i-1].NumberInt + 1;
                                sorted[i].Number = sorted[i].NumberInt.ToString();
                                // Elements that were above the king's old number now sit at
                                // oldNumber + 2 or higher, and lowering them gives back their old
                                // numbers.
                                foreach (var numbered in numberedElements.Where(x => x.NumberInt > oldNumber + 1).ToList())
                                {
                                    numbered.NumberInt--;
                                    numbered.Number = numbered.NumberInt.ToString();
                                }
                            }
                        }
                    }
                }
           
            }
            catch
            {
            }

            return numberedElements;
        }


        /// <summary>
        /// Raises every number strictly above the given one, in both forms, leaving number + 1 free
        /// for the next king.
        /// </summary>
        private void IncrementNumberByOneFromNumber(List<ElementAndNumber> numberedElements, int number)
        {
            foreach (var numberedElement in numberedElements)
            {
                if (numberedElement.NumberInt > number)
                {
                    numberedElement.NumberInt++;
                    numberedElement.Number = numberedElement.NumberInt.ToString();
                }
            }
        }
    }
}
