/*
 * Selection filters for framing hosts and their studs. FramedHostObjectSelectionFilter forwards to
 * FramedHostObejctSelectionFilter, whose chained setters replace the frame-type predicate and the
 * category list taken from GLOBAL_STATE. That inner filter accepts a host of a listed category
 * that passes the predicate and either carries frame info pointing at itself or, when parts are
 * checked, has a part with frame info. FrameHostStudSelectionFilter accepts family instances whose
 * framing host's parent passes the predicate. ValidFrameHostFramedOrUnframedFilter checks category
 * only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    public class FramedHostObjectSelectionFilter : ISelectionFilter
    {
        private readonly FramedHostObejctSelectionFilter _filter;

        /// <summary>
        /// skipFramedHostChecking makes the inner filter accept on category and frame-type
        /// predicate alone; excludeIDs and checkPartsForFrame are set on it as properties.
        /// </summary>
        public FramedHostObjectSelectionFilter(bool skipFramedHostChecking = false,
            IEnumerable<ElementId> excludeIDs = null, bool checkPartsForFrame = false,
            Predicate<Element> isValidHostPredicate = null)
        {
            _filter = new FramedHostObejctSelectionFilter(skipFramedHostChecking)
            {
                ExcludeIDs = excludeIDs,
                CheckParts = checkPartsForFrame
            };
        }



        /// <summary>
        /// Both setters return this, so they can be chained after construction.
        /// </summary>
        public FramedHostObjectSelectionFilter SetFrameTypePredicate(Predicate<Element> frameTypePredicate)
        {
            _filter.SetFrameTypePredicate(frameTypePredicate);
            return this;
        }

        public FramedHostObjectSelectionFilter SetBuiltinCategoriesOfToolInt(List<long> builtinCategoriesOfToolInt)
        {
            _filter.SetBuiltinCategoriesOfToolInt(builtinCategoriesOfToolInt);
            return this;
        }

        public bool AllowElement(Element element)
        {
            return _filter.AllowElement(element);
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return _filter.AllowReference(refer, point);
        }

    }

    public class FrameHostStudSelectionFilter : ISelectionFilter
    {
        // Фильтр для выбора элементов, которые являются частями фрейма и относятся к хостам - рамам.
        public IEnumerable<ElementId> ExcludeIDs { get; set; }

        /// <summary>
        /// The default predicate comes from GLOBAL_STATE and is replaced by SetFrameTypePredicate.
        /// </summary>
        private Predicate<Element> _frameTypePredicate = GLOBAL_STATE.IsValidFrameHostPredicate(false);


        public FrameHostStudSelectionFilter(IEnumerable<ElementId> excludeIDs = null)
        {
            ExcludeIDs = excludeIDs;
        }

        public FrameHostStudSelectionFilter SetFrameTypePredicate(
            Predicate<Element> frameTypePredicate)
        {
            _frameTypePredicate = frameTypePredicate;
            return this;
        }

        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                // Excluded IDs are checked first, so an excluded element is rejected whatever its
                // type.
                if (ExcludeIDs != null && ExcludeIDs.Any(x => x == element.Id))
                {
                    return false;
                }

                if (element.Category == null)
                {
                    return false;
                }


                // The category id, converted with IntOrLong, must be in the global allowed list;
                // elements without a category were already rejected.
                if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong()))
                {
                    return false;
                }

                if (element is FamilyInstance)
                {
                    // Для всех фамилий стоек проверяем,
                    // что выбранная стена указана как хост обджект
                    try
                    {
                        // The predicate is applied to the host's ParentHost, not to the host
                        // itself. A null stud info or host gives false, and any exception inside
                        // the try is swallowed.
                        var hostObject = StudInfo.GetStudInfoFromElement(element)?.GetFrameHost(element.Document);
                        if (hostObject != null)
                        {
                            if (_frameTypePredicate(hostObject.ParentHost))
                            {
                                return true;
                            }
                        }

                        return false;
                    }
                    catch { }

                    return false;
                }

                // Elements that are not family instances are rejected, even in an allowed
                // category.
                return false;

            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }

    public class ValidFrameHostFramedOrUnframedFilter : ISelectionFilter
    {
        private readonly List<long> _builtinCategoriesOfToolInt;
        public ValidFrameHostFramedOrUnframedFilter()
        {
            // The category list is read with the true flag, once when the filter is built.
            _builtinCategoriesOfToolInt = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(true);
        }

        public bool AllowElement(Element element)
        {
            try
            {
                if (element != null)
                {
                    // A null Category throws here and is caught, so such elements are rejected.
                    return _builtinCategoriesOfToolInt.Contains(element.Category.Id.IntOrLong());
                }
            }
            catch { }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }

    public class FramedHostObejctSelectionFilter : ISelectionFilter
    {
        private readonly bool _skipFramedWallChecking;
        private Predicate<Element> _frameTypePredicate;
        private List<long> _builtinCategoriesOfToolInt;

        public IEnumerable<ElementId> ExcludeIDs { get; set; }
        public bool CheckParts { get; set; }

        public FramedHostObejctSelectionFilter(bool skipFramedWallChecking = false)
        {
            _skipFramedWallChecking = skipFramedWallChecking;
            _frameTypePredicate = GLOBAL_STATE.IsValidFrameHostPredicate(false);
            // The predicate and category list start from GLOBAL_STATE with the false flag.
            _builtinCategoriesOfToolInt = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false);
        }

        public FramedHostObejctSelectionFilter SetFrameTypePredicate(
            Predicate<Element> frameTypePredicate)
        {
            _frameTypePredicate = frameTypePredicate;
            return this;
        }

        public FramedHostObejctSelectionFilter
            SetBuiltinCategoriesOfToolInt(List<long> builtinCategoriesOfToolInt)
        {
            _builtinCategoriesOfToolInt = builtinCategoriesOfToolInt;
            return this;
        }

        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                {
                    return false;
                }

                // A null list set through SetBuiltinCategoriesOfToolInt throws here, outside any
                // try, so the exception reaches the caller.
                if (!_builtinCategoriesOfToolInt.Contains(element.Category.Id.IntOrLong()))
                {
                    return false;
                }

                // The frame-type predicate also runs outside the try, so its exceptions propagate.
                if (_frameTypePredicate(element))
                {
                    // Skipping returns before the exclusion check, so excluded IDs are ignored in
                    // this mode.
                    if (_skipFramedWallChecking)
                    {
                        return true;
                    }

                    if (ExcludeIDs != null && ExcludeIDs.Any(x => x == element.Id))
                    {
                        return false;
                    }

                    try
                    {
                        // Frame info counts only when the uid it reports is the element's own
                        // UniqueId. Frame info pointing elsewhere gives false without looking at
                        // parts.
                        var isValidFrame =
                            DataClasses.TotalFrameUtils.HasFrameInfo(element, out var uid);

                        if (isValidFrame)
                        {
                            if (element.UniqueId == uid)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // Parts are searched only when the element has no frame info and
                            // CheckParts is set. The first part whose FramingHost has frame info
                            // accepts the element.
                            if (CheckParts)
                            {
                                var parts = element.GetAllParts();
                                foreach (var part in parts)
                                {
                                    var host = new FramingHost(part);
                                    var isValidFramePart =
                                        DataClasses.TotalFrameUtils.HasFrameInfo(host, out var partUid);
                                    if (isValidFramePart)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    catch { }

                    // Reached on a uid mismatch, when no part qualifies, and after any swallowed
                    // exception.
                    return false;
                }

                return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            // References are always rejected.
            return false;
        }
    }
}
