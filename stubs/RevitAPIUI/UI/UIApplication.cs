// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIApplication, the running host session as a command sees it: it hands on the active document.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        private static readonly ConditionalWeakTable<Application, UIDocument> ActiveDocuments = new ConditionalWeakTable<Application, UIDocument>();

        private readonly Dictionary<Guid, DockablePane> _panes = new Dictionary<Guid, DockablePane>();

        public UIApplication(Application application)
        {
            Application = application ?? new Application();
        }

        public Application Application { get; }

        /// <summary>The active document belongs to the application: every UIApplication made on it sees the same one.</summary>
        public UIDocument ActiveUIDocument
        {
            get => ActiveDocuments.TryGetValue(Application, out UIDocument document) ? document : null;
            set
            {
                ActiveDocuments.Remove(Application);
                if (value != null)
                    ActiveDocuments.Add(Application, value);
            }
        }

        public AddInId ActiveAddInId { get; set; } = new AddInId(Guid.Empty);

        public IList<IExternalApplication> LoadedApplications { get; } = new List<IExternalApplication>();

        /// <summary>Commands posted to run after the current one, in order.</summary>
        public IList<RevitCommandId> PostedCommands { get; } = new List<RevitCommandId>();

        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        public event EventHandler<ViewActivatingEventArgs> ViewActivating;

        public event EventHandler<DialogBoxShowingEventArgs> DialogBoxShowing;

        /// <summary>Makes a document the active one and raises the view events as the host does.</summary>
        public UIDocument OpenAndActivateDocument(Document document)
        {
            View previous = ActiveUIDocument?.ActiveView;
            ViewActivating?.Invoke(this, new ViewActivatingEventArgs(previous, document.ActiveView, document));
            ActiveUIDocument = new UIDocument(document) { Application = this };
            ViewActivated?.Invoke(this, new ViewActivatedEventArgs(previous, document.ActiveView, document));
            return ActiveUIDocument;
        }

        /// <summary>Raises the dialog event as the host does before it shows one of its dialogs.</summary>
        public void RaiseDialogBoxShowing(DialogBoxShowingEventArgs args) => DialogBoxShowing?.Invoke(this, args);

        public bool CanPostCommand(RevitCommandId commandId) => commandId != null;

        public void PostCommand(RevitCommandId commandId) => PostedCommands.Add(commandId);

        public DockablePane GetDockablePane(DockablePaneId id) =>
            _panes.TryGetValue(id.Guid, out DockablePane pane) ? pane : (_panes[id.Guid] = new DockablePane(id));
    }
}
