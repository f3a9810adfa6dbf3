/*
 * Plain holder pairing one Revit category with a sequence of bim elements; it has no logic.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;
using System.Collections.Generic;

namespace EltaTo.BimCore.Data
{
    public class CategoryAndElements
    {
        public Category Cat { get; set; }

        public IEnumerable<IBimElement> Elements { get; set; }
    }
}
