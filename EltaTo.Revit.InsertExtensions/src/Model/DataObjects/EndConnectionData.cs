using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.DataObjects
{
    /// <summary>
    /// An element met at one end of the host, with the direction in which the detail's face is
    /// searched; null SearchingDirection lets the rule's own direction decide.
    /// </summary>
    public class EndConnectionData : DetailsHostEndPointConnectionData
    {
        public long ConnectToElementId { get; set; }
        public XYZ SearchingDirection { get; set; }
        public LayoutDirection ConnectionEnd { get; set; }
    }
}
