/*
 * Accepts elements that carry layout curve data under the given schema, optionally only those tied
 * to one host. Any exception while reading the data counts as a rejection.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.SplitExtentions.Persistance.Schemas;
using System;

namespace EltaTo.SplitExtentions.Providers
{
    public class LayotCurveInfoFilter : IFilter<Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        private LayoutCurvePersistanceSchema _layoutCurveSchema;

        /// <summary>
        /// When null or blank, the host check is skipped and any element with layout data passes.
        /// </summary>
        private string _hostId;

        public LayotCurveInfoFilter(LayoutCurvePersistanceSchema layoutCurveSchema)
        {
            _layoutCurveSchema = layoutCurveSchema;
        }

        public LayotCurveInfoFilter(LayoutCurvePersistanceSchema layoutCurveSchema, string hostId) : this(layoutCurveSchema)
        {
            _hostId = hostId;
        }

        public bool Belongs(Element element)
        {
            try
            {
                var layoutInfo = Models.LayoutCurve.GetLayoutCurveInfoFromElement(element, _layoutCurveSchema);
                if (layoutInfo != null)
                {
                    // The comparison is exact and case-sensitive, unlike the UID check in
                    // LayotCurveInfoFilterUidNotEqual.
                    if(!string.IsNullOrWhiteSpace(_hostId) && layoutInfo.HostGuid != _hostId)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// The filter keeps no per-run state, so there is nothing to reset.
        /// </summary>
        public void Reset()
        {
        }
    }
}
