/*
 * Wraps a Revit element with its document info. IBimElementComparer compares these by UID, and
 * parameter values are read or written through the IParamInfo indexer.
 */
using Autodesk.Revit.DB;

using EltaTo.BimCore.Models.Parameters;
using EltaTo.ElementExtentions;

namespace EltaTo.BimCore.Models.BimElement
{
    /// <summary>
    /// Wraps a Revit element together with its document information
    /// </summary>
    public interface IBimElement : IEquatable<IBimElement>
    {
        string CollectionUid { get; set; }

        DocumentInfo DocInfo { get; set; }

        Instance? DocInst { get; }

        Element? E { get; }

        Document? Doc { get; }

        string UID { get; }

        bool IsLinkedElement { get; }

        object? this[IParamInfo p] { get; set; }

        void SetElement(Element e);
    }
}
