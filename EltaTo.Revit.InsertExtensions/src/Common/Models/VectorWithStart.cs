/*
 * Pairs a direction vector with the point it starts from. Both values are set once in the
 * constructor and can only be read from outside the class.
 */
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.InsertExtensions.Common;
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Model.Base;

namespace EltaTo.Revit.InsertExtensions.Common.Models
{
    public class VectorWithStart
    {
        public VectorWithStart (XYZ direction, XYZ start)
        {
            Direction = direction;
            Start = start;
        }
        public XYZ Direction { get; private set; }
        public XYZ Start { get; private set; }
    }
}
