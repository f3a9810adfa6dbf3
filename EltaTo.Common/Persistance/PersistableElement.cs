using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Common.Persistance
{
    /// <summary>
    /// A model element kept in a saved setting by its id, unique id and name, so that it can be
    /// found again in another session or project. An element with a negative id is a marker that
    /// stands for no model element (for instance "below every level").
    /// </summary>
    public class PersistableElement
    {
        public PersistableElement()
        {
        }

        public PersistableElement(Element element)
        {
            SetFrom(element);
        }

        public long Id { get; set; }

        public string Uid { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Finds the element in the document, by unique id else by name, and takes over its id,
        /// unique id and name. False when it is not there; a marker is always found.
        /// </summary>
        public bool FindAndUpdateType(Document doc)
        {
            if (Id < 0)
            {
                return true;
            }

            var element = Find(doc);
            if (element == null)
            {
                return false;
            }

            SetFrom(element);
            return true;
        }

        /// <summary>
        /// Takes the current name of the element of this unique id, when it is in the document.
        /// </summary>
        public void RefreshName(Document doc)
        {
            if (doc == null || string.IsNullOrEmpty(Uid))
            {
                return;
            }

            var element = doc.GetElement(Uid);
            if (element != null)
            {
                Name = element.Name;
            }
        }

        private Element Find(Document doc)
        {
            if (doc == null)
            {
                return null;
            }

            var element = string.IsNullOrEmpty(Uid) ? null : doc.GetElement(Uid);
            return element ?? new FilteredElementCollector(doc).WhereElementIsNotElementType()
                .FirstOrDefault(x => x.Name == Name);
        }

        private void SetFrom(Element element)
        {
            Id = element.Id.Value;
            Uid = element.UniqueId;
            Name = element.Name;
        }
    }
}
