// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BuiltInFailures, the ids of the host's own kinds of failure.
using System;

namespace Autodesk.Revit.DB
{
    public static class BuiltInFailures
    {
        public static class OverlapFailures
        {
            /// <summary>Identical instances placed in the same place.</summary>
            public static FailureDefinitionId DuplicateInstances { get; } = new FailureDefinitionId(new Guid("5d1a0f63-7e2b-4c1e-9a57-3f0c6e2b8d14"));
        }
    }
}
