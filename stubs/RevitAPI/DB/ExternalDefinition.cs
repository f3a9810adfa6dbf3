// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExternalDefinition, the definition of a shared parameter.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, ForgeTypeId dataType, Guid guid)
            : base(name, dataType)
        {
            GUID = guid;
        }

        public Guid GUID { get; }

        public string Description { get; set; } = string.Empty;

        public bool Visible { get; set; } = true;

        public bool UserModifiable { get; set; } = true;
    }
}
