/*
 * Provides a Revit selection filter that accepts elements with a persisted smart-detail host
 * record whose HostInfo is set. The base class holds one dictionary keyed by element UniqueId. It
 * stores the result of IHInfo.GetPersisteDetailHost the first time an element is tested, and
 * checks the stored value against the predicate on every later test. When placement on linked
 * elements is supported, link instances pass AllowElement so the pick can reach AllowReference.
 * AllowReference then resolves the element inside the link document and runs the same test on it.
 * After picking, GetSmartDetailsHost reads the cached record, so it only returns entries for
 * elements that have already been tested.
 */
using System.Collections.Generic;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils;
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class IsElementHostForSmartDetailsSelectionFilter : ElementIsHostForSmartDetailsCache, ISelectionFilter
    {
        private readonly Document _doc;
        public IsElementHostForSmartDetailsSelectionFilter(Document doc) : base(
            smartDetailHost => smartDetailHost?.HostInfo != null)
        { 
            _doc = doc;
        }

        public bool AllowElement(Element elem)
        {
            // Link instances are accepted here without looking at their contents; the real check
            // for linked elements happens in AllowReference.
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported() && elem.IsElementOfCategory(BuiltInCategory.OST_RvtLinks))
            {
                return true;
            }
            // Invalid or deleted elements are rejected before the cache is touched.
            return elem?.IsValidObject == true && IsValid(elem);
        }

        public bool AllowReference(Reference r, XYZ position)
        {
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported())
            {
                var element = _doc.GetElement(r);
                if (element is RevitLinkInstance link)
                {
                    // The element is taken from the link document by r.LinkedElementId. Its
                    // UniqueId then becomes a key in the same cache used for host-document
                    // elements.
                    element = link.GetLinkDocument().GetElement(r.LinkedElementId);
                }
                return AllowElement(element);
            }
            // Without linked-element support, every reference is rejected.
            return false;
        }
        /// <summary>
        /// Returns null for elements never passed through AllowElement or AllowReference, and also
        /// for tested elements whose stored record is null.
        /// </summary>
        public SmartDetailHost GetSmartDetailsHost(Element element)
        {
            if (IsInCache(element.UniqueId))
            {
                return Cache[element.UniqueId];
            }
            return null;
        }
    }

    public class ElementIsHostForSmartDetailsCache
    {
        private readonly Predicate<SmartDetailHost> _isValidPredicate;
        /// <summary>
        /// Keyed by element UniqueId; null records are stored too, so elements without host data
        /// are not read again.
        /// </summary>
        protected readonly Dictionary<string, SmartDetailHost> Cache = new Dictionary<string, SmartDetailHost>();

        public ElementIsHostForSmartDetailsCache(Predicate<SmartDetailHost> isValidPredicate) 
        {
            _isValidPredicate = isValidPredicate;
            if (_isValidPredicate == null)
            {
                // A null predicate is replaced by one that accepts every element.
                _isValidPredicate = x => true;
            }
        }

        protected void AddToCache(string elementUid, SmartDetailHost detailHost)
        {
            // The first stored record for a UniqueId is kept; later changes to the element's
            // persisted data are not seen by this instance.
            if (!Cache.ContainsKey(elementUid))
            {
                Cache.Add(elementUid, detailHost);
            }
        }

        protected bool IsInCache(string frameHostUid)
        {
            return Cache.ContainsKey(frameHostUid);
        }

        protected bool IsValid(Element e)
        {
            if (e != null)
            {
                if (!IsInCache(e.UniqueId))
                {
                    AddToCache(e.UniqueId, IHInfo.GetPersisteDetailHost(e));
                }
                // Validity is judged on the cached value, which can be null.
                return _isValidPredicate(Cache[e.UniqueId]);
            }
            return false;
        }
    }
}
