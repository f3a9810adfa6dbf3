// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIApplication, the host session as a command sees it. The
// active document belongs to the application, so every UIApplication made on it sees the same one.
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        private static readonly ConditionalWeakTable<Application, UIDocument> ActiveDocuments = new ConditionalWeakTable<Application, UIDocument>();

        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        /// <summary>The document the user works in; the host sets it when it opens a model.</summary>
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
    }
}
