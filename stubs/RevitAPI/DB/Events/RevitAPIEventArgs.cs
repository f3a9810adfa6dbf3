// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.RevitAPIEventArgs, the base of the host's event arguments.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class RevitAPIEventArgs : EventArgs
    {
        public bool Cancellable { get; protected set; }
    }
}
