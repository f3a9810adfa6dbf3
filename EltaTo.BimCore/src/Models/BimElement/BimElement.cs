using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.ElementExtentions;

namespace EltaTo.BimCore.Models.BimElement
{
    /// <summary>
    /// An element with the document it comes from: the project, or a linked model placed by the
    /// link instance of its document information. Two bim elements are equal when their UIDs are.
    /// </summary>
    public class BimElement : IBimElement
    {
        public BimElement(Element e, DocumentInfo docInfo)
        {
            E = e;
            DocInfo = docInfo;
        }

        public string CollectionUid { get; set; }

        public DocumentInfo DocInfo { get; set; }

        public Instance? DocInst => DocInfo?.LinkDocInst;

        public Element? E { get; private set; }

        public Document? Doc => E?.Document;

        /// <summary>
        /// The element's unique id, after the link instance's for an element of a linked model.
        /// </summary>
        public string UID => IsLinkedElement ? DocInst!.UniqueId + ":" + E?.UniqueId : E?.UniqueId;

        public bool IsLinkedElement => DocInfo?.LinkDocInst != null;

        public object? this[IParamInfo p]
        {
            get => p[this];
            set => p[this] = value;
        }

        public void SetElement(Element e)
        {
            E = e;
        }

        public bool Equals(IBimElement? other)
        {
            return other != null && other.UID == UID;
        }
    }
}
