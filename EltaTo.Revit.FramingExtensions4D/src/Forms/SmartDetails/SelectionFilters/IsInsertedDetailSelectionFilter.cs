/*
 * Provides a selection filter that accepts elements recognised as inserted smart details whose
 * host information is present. The base class asks DetailsSelectionUtils.GetInsertedDetailInfo,
 * with the stored DocumentContainer, for each element's detail-and-host record the first time the
 * element is tested. It stores the record under the element's UniqueId and evaluates the predicate
 * on the stored value from then on. AllowReference always refuses, so only whole-element picks
 * pass. GetSmartDetailsHost returns the cached record for an element that has already been tested.
 */
using System.Collections.Generic;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils;
using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class IsInsertedDetailSelectionFilter : ElementIsInsertedDetailCache, ISelectionFilter
    {
        public IsInsertedDetailSelectionFilter(DocumentContainer documentContainer) : 
            base(insertedDetailAndHost => insertedDetailAndHost?.DetailHostInfo?.HostInfo != null, 
                documentContainer)
        {
        }
         
        public bool AllowElement(Element elem)
        {
            // Null or invalid elements are rejected before any lookup or cache change.
            return elem?.IsValidObject == true && IsValid(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Always false, so no reference-level selection is accepted.
            return false;
        }

        /// <summary>
        /// Returns null for an element that was never tested or whose lookup produced null.
        /// </summary>
        public InsertedDetailAndHost GetSmartDetailsHost(Element element)
        {
            if (IsInCache(element.UniqueId))
            {
                return Cache[element.UniqueId];
            }
            return null;
        }
    }

    public class ElementIsInsertedDetailCache
    {
        private readonly Predicate<InsertedDetailAndHost> _isValidPredicate;
        /// <summary>
        /// Passed to every GetInsertedDetailInfo call, so all lookups through this cache use the
        /// same container.
        /// </summary>
        private readonly DocumentContainer _documentContainer;
        protected readonly Dictionary<string, InsertedDetailAndHost> Cache = new Dictionary<string, InsertedDetailAndHost>();

        public ElementIsInsertedDetailCache(Predicate<InsertedDetailAndHost> isValidPredicate, DocumentContainer documentContainer)
        {
            _isValidPredicate = isValidPredicate;
            _documentContainer = documentContainer;
            if (_isValidPredicate == null)
            {
                _isValidPredicate = x => true;
            }
        }

        protected void AddToCache(string elementUid, InsertedDetailAndHost detailHost)
        {
            // The first record stored for a UniqueId is kept for the life of the filter instance.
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
                    // Null results are cached as well, so each element is looked up at most once.
                    AddToCache(e.UniqueId, DetailsSelectionUtils.GetInsertedDetailInfo(e, _documentContainer));
                }
                return _isValidPredicate(Cache[e.UniqueId]);
            }
            return false;
        }
    }
}
