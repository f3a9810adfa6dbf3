// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExternalDefinitionCreationOptions, what a new shared parameter definition is made with.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDefinitionCreationOptions : APIObject
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType)
        {
            Name = name;
            Type = dataType;
        }

        public string Name { get; set; }

        public ForgeTypeId Type { get; set; }

        public Guid GUID { get; set; } = Guid.NewGuid();

        public bool Visible { get; set; } = true;
    }
}
