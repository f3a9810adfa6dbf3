/*
 * A single parameterless tree refresh contract, which the BidData controller interface extends.
 */
namespace EltaTo.Revit.Extentions.BIDGUI.Interfaces
{
    public interface ITreeViewController
    {
        void UpdateTree();
    }
}
