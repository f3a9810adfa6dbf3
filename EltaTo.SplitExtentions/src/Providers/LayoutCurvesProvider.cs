/*
 * Turns the elements from an injected element provider into LayoutCurve objects by reading each
 * one's stored layout data through the schema. Elements without that data are skipped.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using EltaTo.Utilities;
using System.Collections.Generic;

namespace EltaTo.SplitExtentions.Providers
{
    public class LayoutCurvesProvider : IValueProvider<Document, List<LayoutCurve>>
    {
        private LayoutCurvePersistanceSchema _layoutCurveSchema;

        private IValueProvider<Document, List<Element>> _elementsProvider;

        public LayoutCurvesProvider(LayoutCurvePersistanceSchema dataSchema,
                                    IValueProvider<Document, List<Element>> elementsProvider)
        {
            _layoutCurveSchema = dataSchema;
            _elementsProvider = elementsProvider;
        }

        public List<LayoutCurve> Provide(Document doc)
        {
            var result = new List<LayoutCurve>();

            // Any exception stops the loop, and the curves collected so far are still returned, so
            // a failure never yields null.
            try
            {
                var elements = _elementsProvider.Provide(doc);

                if (!elements.IsNullOrEmptyIList())
                {
                    foreach (var item in elements)
                    {
                        var layoutCurveInfo = LayoutCurve.GetLayoutCurveInfoFromElement(item, _layoutCurveSchema);

                        if (layoutCurveInfo != null)
                        {
                            // The stored UID is replaced by the element's current UniqueId, and
                            // the element itself is attached. Filters that compare the stored UID
                            // must run before this step, as the factory's element provider does.
                            layoutCurveInfo.UID = item.UniqueId;
                            layoutCurveInfo.ModelCurve = item;
                            result.Add(layoutCurveInfo);
                        }
                    }
                }
            }
            catch { }

            return result;
        }
    }
}
