using Autodesk.Revit.DB;

using EltaTo.ElementExtentions.StorageClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{/// <summary>
 /// Represents an Element paired with its associated KeyValue metadata.
 /// </summary>
    public class ElementAndKeyValue
    {
        /// <summary>
        /// Public mutable fields, not properties, so either half can be reassigned after
        /// construction to keep the pair in step.
        /// </summary>
        public Element      Element;
        public KeyValue     KeyValue;

        /// <summary>
        /// Stores both references as given, with no null check, so either field may be null.
        /// </summary>
        public ElementAndKeyValue(Element element, KeyValue keyValue)
        {
            Element  = element;
            KeyValue = keyValue;
        }
    }
}
