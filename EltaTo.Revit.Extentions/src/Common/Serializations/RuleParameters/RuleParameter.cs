using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Autodesk.Revit.DB;

using EltaTo.ElementExtentions.StorageClasses;

namespace EltaTo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// A named setting as a settings form shows it and the configuration file keeps it: its text
    /// value, the list of values to pick from, and for numbers the value in internal units.
    /// </summary>
    public class RuleParameter
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string ValueString { get; set; }

        public double ValueDouble { get; set; }

        public string Group { get; set; }

        public string Format { get; set; }

        public bool ReadOnly { get; set; }

        public string ToolTipDescription { get; set; }

        /// <summary>
        /// Values to pick from; a parameter with any is shown as a drop-down list.
        /// </summary>
        public List<KeyValue> KeyValues { get; set; }

        /// <summary>
        /// The name of <see cref="DataType"/>, which is what the file keeps.
        /// </summary>
        public string DataTypeString { get; set; }

        [XmlIgnore]
        public Type DataType { get; set; }

        [XmlIgnore]
        public ForgeTypeId UnitType { get; set; }
    }
}
