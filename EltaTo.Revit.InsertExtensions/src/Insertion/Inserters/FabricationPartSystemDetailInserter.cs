/*
 * A fabrication-part inserter for a multi-element ElementHostSystem. The system is the base host,
 * and each insertion point resolves its own host through the system, so connections and reference
 * directions use the element at that point.
 */
using Autodesk.Revit.DB;

using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using EltaTo.Revit.InsertExtensions.Model.Base;


namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    public class FabricationPartSystemDetailInserter : FabricationPartInserter
    {
        ElementHostSystem _elementHostSystem;
        public FabricationPartSystemDetailInserter(ElementHostSystem elementHostSystem, 
            IDetailsLayouter detailsLayouter, SDRule rule) : base( elementHostSystem,  detailsLayouter, rule)
        {
            _elementHostSystem = elementHostSystem;
        }

        protected override ElementHost GetElementHost(XYZ insertionPoint)
        {
            // The system is asked for the element host at the point; DetailInserterBase calls this
            // for placement, line recording and connection.
            return _elementHostSystem.GetElementHost(insertionPoint);
        }
    }
}
