// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.PartMaker, the element that makes parts from hosts or other parts.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PartMaker : Element
    {
        public PartMaker(Document document)
            : base(document)
        {
        }

        /// <summary>The hosts or parts the maker divides.</summary>
        internal List<ElementId> SourceIds { get; } = new List<ElementId>();

        /// <summary>The curves that divide the sources.</summary>
        internal List<Curve> SplittingCurves { get; } = new List<Curve>();

        internal PartMakerMethodToDivideVolumes Method { get; } = new PartMakerMethodToDivideVolumes();

        /// <summary>Whether the maker merges its sources into one part.</summary>
        internal bool Merges { get; set; }
    }
}
