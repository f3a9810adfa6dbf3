/*
 * Accepts elements whose stored layout curve data names a host and records a UID different from
 * the element's own UniqueId. A failure while reading the data counts as a rejection.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.SplitExtentions.Persistance.Schemas;
using System;

namespace EltaTo.SplitExtentions.Providers
{
    public class LayotCurveInfoFilterUidNotEqual : IFilter<Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        private LayoutCurvePersistanceSchema _layoutCurveSchema;

        public LayotCurveInfoFilterUidNotEqual(LayoutCurvePersistanceSchema layoutCurveSchema)
        {
            _layoutCurveSchema = layoutCurveSchema;
        }

        public bool Belongs(Element element)
        {
            try
            {
                var layoutInfo = Models.LayoutCurve.GetLayoutCurveInfoFromElement(element, _layoutCurveSchema);
                if (layoutInfo != null)
                {
                    // Data without a host id is rejected before the UIDs are compared.
                    if (string.IsNullOrWhiteSpace(layoutInfo.HostGuid))
                    {
                        return false;
                    }
                    // The comparison ignores case, so "ABC" and "abc" count as equal and the
                    // element is rejected. A null stored UID throws here and is caught, also
                    // rejecting the element.
                    if (layoutInfo.UID.ToLower() != element.UniqueId.ToLower())
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
