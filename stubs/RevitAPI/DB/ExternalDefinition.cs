// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExternalDefinition, the definition of a shared parameter.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, Guid guid, ForgeTypeId groupTypeId = null)
            : base(name, groupTypeId)
        {
            GUID = guid;
        }

        public Guid GUID { get; }
    }
}
