/*
 * Extends the parameterless tree refresh contract with a settable UcBidData.
 */
using EltaTo.Revit.Extentions.BIDGUI.UserControls;

namespace EltaTo.Revit.Extentions.BIDGUI.Interfaces
{
    public interface IBidDataTreeViewController : ITreeViewController
    {
        UcBidData BidData { get; set; }
    }
}
