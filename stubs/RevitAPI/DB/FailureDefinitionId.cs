// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureDefinitionId, the id of a kind of failure.
using System;

namespace Autodesk.Revit.DB
{
    public class FailureDefinitionId : GuidEnum
    {
        public FailureDefinitionId(Guid guid)
            : base(guid)
        {
        }
    }
}
