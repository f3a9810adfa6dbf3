// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UpdaterId, the id of a dynamic model updater.
using System;

namespace Autodesk.Revit.DB
{
    public class UpdaterId : APIObject
    {
        private readonly AddInId _addInId;
        private readonly Guid _guid;

        public UpdaterId(AddInId addInId, Guid guid)
        {
            _addInId = addInId;
            _guid = guid;
        }

        public AddInId GetAddInId() => _addInId;

        public Guid GetGUID() => _guid;

        public override bool Equals(object obj) => obj is UpdaterId other && other._guid == _guid;

        public override int GetHashCode() => _guid.GetHashCode();
    }
}
