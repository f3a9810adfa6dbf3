// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ExternalCommandData, what the host hands a command it runs.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }

        public View View { get; set; }

        public IDictionary<string, string> JournalData { get; set; } = new Dictionary<string, string>();
    }
}
