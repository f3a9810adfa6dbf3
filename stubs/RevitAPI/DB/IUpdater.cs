// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IUpdater, a dynamic model updater.
namespace Autodesk.Revit.DB
{
    public interface IUpdater
    {
        void Execute(UpdaterData data);

        string GetAdditionalInformation();

        ChangePriority GetChangePriority();

        UpdaterId GetUpdaterId();

        string GetUpdaterName();
    }
}
