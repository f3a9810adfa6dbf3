// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Category.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Category : APIObject
    {
        public Category(BuiltInCategory builtInCategory, string name)
        {
            Id = new ElementId(builtInCategory);
            Name = name;
        }

        public ElementId Id { get; }

        public string Name { get; }
    }
}
