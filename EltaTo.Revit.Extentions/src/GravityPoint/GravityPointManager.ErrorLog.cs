using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.GravityPoint
{
    public partial class GravityPointManager
    {
        /// <summary>
        /// What an element lacks for its weight and gravity point to be worked out: a solid to
        /// measure, a material, or a density of that material.
        /// </summary>
        public enum GravityPointMissinCommponent
        {
            Solid,
            Material,
            Density
        }

        /// <summary>
        /// The text logged for one element.
        /// </summary>
        public class GravityPointErroLogItemTextData
        {
            public string Message { get; set; }
        }

        /// <summary>
        /// One row an element that failed, in the columns assembly name, element id, what is
        /// missing and, under the column name given, the logged text.
        /// </summary>
        public static DataTable CreateDataTableAssmblies(List<Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>>> assemblies, string messageColumnName)
        {
            var table = new DataTable();
            table.Columns.Add("Assembly");
            table.Columns.Add("Element Id");
            table.Columns.Add("Missing");
            table.Columns.Add(messageColumnName);
            foreach (var assembly in assemblies ?? new List<Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>>>())
            {
                if (assembly?.Item2 == null)
                {
                    continue;
                }

                foreach (var item in assembly.Item2)
                {
                    table.Rows.Add(assembly.Item1?.Name ?? "", item.Item1?.ToString() ?? "", item.Item3.ToString(), item.Item4?.Message ?? "");
                }
            }

            return table;
        }
    }
}
