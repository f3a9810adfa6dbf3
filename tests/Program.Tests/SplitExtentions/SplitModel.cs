/*
 * Builds unit-length model lines in a chosen category, optionally tagging them through the schema
 * with a host and a UID.
 */
using Autodesk.Revit.DB;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;

namespace Program.Tests.SplitExtentions
{
    /// <summary>
    /// Model lines of a document, with or without the layout data a split leaves on them.
    /// </summary>
    internal static class SplitModel
    {
        public static Element NewLine(Document doc, BuiltInCategory category = BuiltInCategory.OST_Lines)
        {
            var element = new ModelCurve(doc)
            {
                Category = Category.GetCategory(doc, category),
                Location = new LocationCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX)),
            };
            return element;
        }

        public static Element NewLine(Document doc, LayoutCurvePersistanceSchema schema, string hostGuid, string uid)
        {
            var element = NewLine(doc);
            // A null uid stores the element's own UniqueId, which marks it as an original rather
            // than a copy.
            schema.SaveInfo(element, new LayoutCurve { HostGuid = hostGuid, UID = uid ?? element.UniqueId });
            return element;
        }
    }
}
