// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.AddInId, the id of an add-in.
using System;

namespace Autodesk.Revit.DB
{
    public class AddInId
    {
        private readonly Guid _guid;

        public AddInId(Guid val)
        {
            _guid = val;
        }

        public Guid GetGUID() => _guid;
    }
}
