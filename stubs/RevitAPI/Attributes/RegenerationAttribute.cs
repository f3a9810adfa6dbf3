// Stand-in for the host API (RevitAPI): Autodesk.Revit.Attributes.RegenerationAttribute.
using System;

namespace Autodesk.Revit.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption mode)
        {
            Mode = mode;
        }

        public RegenerationOption Mode { get; }
    }
}
