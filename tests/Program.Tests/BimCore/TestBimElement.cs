using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.ElementExtentions;

namespace Program.Tests.BimCore
{
    /// <summary>
    /// A bim element that wraps a stand-in element; its UID is the element id.
    /// </summary>
    public class TestBimElement : IBimElement
    {
        public TestBimElement(Element e)
        {
            E = e;
        }

        public string CollectionUid { get; set; }

        public DocumentInfo DocInfo { get; set; }

        /// <summary>
        /// No linked instance: DocInst is always null and IsLinkedElement always false.
        /// </summary>
        public Instance DocInst => null;

        public Element E { get; private set; }

        public Document Doc => E?.Document;

        public string UID => E?.Id.ToString();

        public bool IsLinkedElement => false;

        /// <summary>
        /// The indexer defers to the param info, so a read through the element and through the info
        /// give the same result.
        /// </summary>
        public object this[IParamInfo p]
        {
            get => p[this];
            set => p[this] = value;
        }

        public void SetElement(Element e)
        {
            E = e;
        }

        /// <summary>
        /// Equality is by UID alone, so two wrappers around the same element are equal.
        /// </summary>
        public bool Equals(IBimElement other)
        {
            return other?.UID == UID;
        }
    }
}
