// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Events.ViewActivatedEventArgs.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : Autodesk.Revit.DB.Events.RevitAPIPostEventArgs
    {
        /// <summary>
        /// Revit gives this class no public constructor; this stub adds one.
        /// </summary>
        public ViewActivatedEventArgs(View previousActiveView, View currentActiveView, Document document)
        {
            PreviousActiveView = previousActiveView;
            CurrentActiveView = currentActiveView;
            Document = document;
        }

        public View PreviousActiveView { get; }

        public View CurrentActiveView { get; }

        public Document Document { get; }
    }
}
