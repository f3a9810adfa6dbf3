// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Events.ViewActivatingEventArgs.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatingEventArgs : Autodesk.Revit.DB.Events.RevitAPIPreEventArgs
    {
        /// <summary>
        /// Revit gives this class no public constructor; this stub adds one.
        /// </summary>
        public ViewActivatingEventArgs(View currentActiveView, View newActiveView, Document document)
        {
            CurrentActiveView = currentActiveView;
            NewActiveView = newActiveView;
            Document = document;
        }

        public View CurrentActiveView { get; }

        public View NewActiveView { get; }

        public Document Document { get; }
    }
}
