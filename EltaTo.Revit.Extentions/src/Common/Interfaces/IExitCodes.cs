/*
 * Contract exposing a single CloseDataRefresh call.
 */
namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IExitCodes
    {
        void CloseDataRefresh();
    }
}
