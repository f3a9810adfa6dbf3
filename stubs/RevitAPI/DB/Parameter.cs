// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Parameter.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Parameter : APIObject
    {
        private string _value;

        /// <summary>A text parameter named name; the element it belongs to keeps it.</summary>
        public Parameter(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public string AsString() => _value;

        public bool Set(string value)
        {
            _value = value;
            return true;
        }
    }
}
