/*
 * Base for filters that accept studs belonging to an opening. It hands the frame-membership test
 * to CachedFramesFilter and loads each stud's frame host into the cache on demand.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings
{
    public class ElementHasOpeningInfoBase : CachedFramesFilter, ISelectionFilter
    {
        public ElementHasOpeningInfoBase(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {

        }

        public virtual bool AllowElement(Element element)
        {
            // The cheap checks come first: null, invalid, uncategorised, disallowed-category and
            // non-family-instance elements are refused before any stud info is read.
            if (element != null && element.IsValidObject && element.Category is not null && GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong()) && element is FamilyInstance)
            {
                try
                {
                    var stInfo = StudInfo.GetStudInfoFromElement(element);
                    if (!string.IsNullOrWhiteSpace(stInfo?.OpeningUID))
                    {
                        // A cache match answers at once. Otherwise the host is loaded only if it
                        // is not cached yet, so a host that is already cached but gives no match
                        // returns false.
                        if (CheckInCache(element))
                            return true;

                        var host = stInfo.GetFrameHost(element.Document);
                        if (host != null && !IsInCache(host.UniqueId))
                        {
                            AddToCache(host);
                            return CheckInCache(element);
                        }
                    }
                }
                catch { }
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
