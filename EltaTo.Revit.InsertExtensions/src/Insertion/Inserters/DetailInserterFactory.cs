/*
 * Chooses the inserter for a host by its runtime type. A FabricationMepHost is tested first and
 * gets FabricationPartInserter. A vertical MepHost gets VerticalMepInserter, and any other host
 * gets DetailInserter. The rule reaches only the first two inserters.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.Hosts;


namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    public static class DetailInserterFactory
    {
        public static IDetailInserter Create(ElementHost elementHost, IDetailsLayouter detailLayouter, SDRule rule)
        {
            if (elementHost is FabricationMepHost)
            {
                return new FabricationPartInserter(elementHost, detailLayouter, rule);
            }
            if (elementHost is MepHost mepHost && mepHost.IsVertical())
            {
                return new VerticalMepInserter(elementHost, detailLayouter, rule);
            }
            return new DetailInserter(elementHost, detailLayouter);
        }
    }
}
