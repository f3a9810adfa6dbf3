/*
 * Holds one element together with the number assigned to it, as text for display and as an integer
 * for arithmetic.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    public class ElementAndNumber
    {
        public Element Element { get; set; }

        public string Number { get; set; }

        public int NumberInt { get; set; }

        /// <summary>
        /// Leaves NumberInt at zero.
        /// </summary>
        public ElementAndNumber(Element element, string number)
        {
            Element = element;
            Number = number;
        }

        public ElementAndNumber(Element element, int number) : this(element, number.ToString())
        {
            NumberInt = number;
        }
    }

}
