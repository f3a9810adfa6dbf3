using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;

namespace EltaTo.Revit.Extentions.UValue
{
    /// <summary>
    /// The element information columns the browser of framing and truss types offers, with the
    /// user's choice of them kept under the given file name (one file for each browser).
    /// </summary>
    public class UValueElementInfoControlerTruss : ElementInfoController
    {
        public UValueElementInfoControlerTruss(string serializationName)
            : base(serializationName)
        {
        }
    }
}
