using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>
    /// One class, subclass or synonym of a space function classification file as a node of its
    /// tree; GUID tells the entries apart, since synonyms repeat their subclass's code.
    /// </summary>
    public class CCSSEntry
    {
        public CCSSEntry(string guid, string id, string code, string description, Definition definition, CCSSEntry parent)
        {
            GUID = guid;
            ID = id;
            Code = code;
            Description = description;
            this.definition = definition;
            Parent = parent;
        }

        public string GUID { get; }

        public string ID { get; }

        public string Code { get; }

        public string Description { get; }

        public Definition definition { get; }

        public CCSSEntry Parent { get; }

        public string IFDGUID { get; set; }

        public List<CCSSEntry> Childs { get; set; } = new List<CCSSEntry>();
    }
}
