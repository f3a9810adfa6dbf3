/*
 * Defines the CSV columns for area report rows through a CsvHelper class map. The three area
 * values are written as display strings by a unit conversion that needs the Revit Document given
 * to the constructor, so each map instance belongs to one document. Percentage is written without
 * conversion.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;
using EltaTo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using CsvHelper.Configuration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public sealed class AreaReportLineMap : ClassMap<AreaReportLine>
    {
        private Document Doc;

        public AreaReportLineMap(Document doc)
        {
            Doc = doc;
            MapProperties();
        }

        public void MapProperties()
        {
            Map(m => m.HostFunction).Name("Function");
            Map(m => m.ElementId).Name("Wall Id");
            Map(m => m.ElementName).Name("Wall Mark");

            // Each conversion lambda reads Doc when a row is written, not when the map is built.
            // It writes the document's visible unit string instead of the raw API number.
            Map(m => m.GrossArea).Name("Gross Area").ConvertUsing(l =>
            {
                return MyUnit.ConvertAreaFromApiToVisibleStringValue(l.GrossArea, Doc);
            });
            Map(m => m.AreaWithOpenings).Name("Area").ConvertUsing(l =>
            {
                return MyUnit.ConvertAreaFromApiToVisibleStringValue(l.AreaWithOpenings, Doc);
            });
            Map(m => m.OpeningsArea).Name("Openings Area").ConvertUsing(l =>
            {
                return MyUnit.ConvertAreaFromApiToVisibleStringValue(l.OpeningsArea, Doc);
            });
            // Percentage is already rounded to three decimals by the row, so no conversion is
            // applied.
            Map(m => m.Percentage).Name("Openings Area as % of Gross");
        }
    }
}
