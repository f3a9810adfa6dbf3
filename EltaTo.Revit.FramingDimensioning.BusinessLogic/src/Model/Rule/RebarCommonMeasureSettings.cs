using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Which bars of a rebar set are measured. A field, so a combo box can set it by reference.
    /// </summary>
    public class RebarCommonMeasureSettings
    {
        public RebarPresentationMode PresentationMode = RebarPresentationMode.All;

        /// <summary>
        /// Shows the bars of the document's own rebar sets in the view as set here; linked ones
        /// can't be changed and are left as they are.
        /// </summary>
        public void Apply(View view, IEnumerable<ElementOrLinkedElement> elements)
        {
            foreach (var element in elements)
            {
                if (!element.IsLinked() && element.Instance is Rebar rebar)
                    rebar.SetPresentationMode(view, PresentationMode);
            }
        }
    }
}
