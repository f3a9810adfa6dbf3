using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils
{
    /// <summary>
    /// The hosts that details are placed on, taken from the selection or picked, with their
    /// records; and the host of an inserted detail.
    /// </summary>
    public static class DetailsSelectionUtils
    {
        /// <summary>
        /// The selected elements of the active document as hosts with their records.
        /// </summary>
        public static List<SmartDetailHost> GetValidElementsForInserting(UIApplication uiApplication)
        {
            var uiDoc = uiApplication.ActiveUIDocument;
            var elements = uiDoc.Selection.GetElementIds().Select(uiDoc.Document.GetElement).Where(e => e != null).ToList();
            return GetInsertedOrNewSmartDetailHostsFromElements(elements, uiDoc.Document);
        }

        /// <summary>
        /// The elements as hosts with the records they keep, an empty record for an element that
        /// keeps none.
        /// </summary>
        public static List<SmartDetailHost> GetInsertedOrNewSmartDetailHostsFromElements(List<Element> elements, Document currentDocument)
        {
            return elements.Select(e =>
            {
                var host = new ElementOrLinkedElement(e, currentDocument);
                return new SmartDetailHost(host, IHInfo.GetPersisted(host) ?? new IHInfo(), currentDocument);
            }).ToList();
        }

        /// <summary>
        /// An element copied with its record keeps the record of its original, which names the
        /// original; such a host starts with an empty record instead, so the details of the
        /// original are not taken for its own.
        /// </summary>
        public static List<SmartDetailHost> FilterOutCopiedElementsAndRemoveInsertedEntity(List<SmartDetailHost> hosts)
        {
            foreach (var host in hosts)
            {
                if (host.HostInfo?.HostInfo != null && !host.IsHostInfoIdEqualToHostElementId())
                {
                    host.HostInfo = new IHInfo();
                }
            }
            return hosts;
        }

        /// <summary>
        /// The selected elements that the filter allows; when usePreselection is unset, or none is
        /// allowed, the user picks them. A cancelled pick gives none.
        /// </summary>
        public static List<Element> GetSelectedHostElementsOrPrompt(UIDocument uiDoc, bool usePreselection, ISelectionFilter filter, SmartDetailsConfigurationType configType)
        {
            var doc = uiDoc.Document;
            if (usePreselection)
            {
                var selected = uiDoc.Selection.GetElementIds().Select(doc.GetElement).Where(e => e != null && filter.AllowElement(e)).ToList();
                if (selected.Any())
                {
                    return selected;
                }
            }
            var prompt = SmartDetailsLocalizationUtils.GetString(configType == SmartDetailsConfigurationType.Splits ? "messageSelectElementsToSplit" : "messageSelectHostsForDetails");
            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter, prompt).Select(doc.GetElement).Where(e => e != null).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<Element>();
            }
        }

        /// <summary>
        /// An inserted detail with its record, its host (looked for in the documents of the
        /// container, links included), the insertion on the host that placed it and its own
        /// record as a host of other details; null for an element that is no inserted detail.
        /// </summary>
        public static InsertedDetailAndHost GetInsertedDetailInfo(Element detail, DocumentContainer documentContainer)
        {
            var info = IEInfo.GetPersisted(detail);
            if (info == null)
            {
                return null;
            }
            var currentDocument = documentContainer?.Doc ?? detail.Document;
            var hostElement = currentDocument.GetElementFromDocumentOrLinkedDocuments(info.HostGuid);
            var detailHost = hostElement == null
                ? null
                : new SmartDetailHost(new ElementOrLinkedElement(hostElement, currentDocument), IHInfo.GetPersisted(new ElementOrLinkedElement(hostElement, currentDocument)), currentDocument);
            return new InsertedDetailAndHost(
                info,
                detailHost,
                detailHost?.HostInfo?.GetAllInsertedConfigurations().FirstOrDefault(c => c.ContainsDetail(detail.UniqueId)),
                detail,
                new SmartDetailHost(new ElementOrLinkedElement(detail, currentDocument), IHInfo.GetPersisted(detail), currentDocument));
        }
    }
}
