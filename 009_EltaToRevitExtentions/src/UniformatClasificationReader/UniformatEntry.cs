using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>
    /// One line of a classification file (code, note, level, category) as a node of its tree.
    /// </summary>
    public class UniformatEntry
    {
        public UniformatEntry(string key, string note, int level, string category, string line, UniformatEntry parent)
        {
            Key = key;
            Note = note;
            Level = level;
            Category = category;
            Line = line;
            Parent = parent;
        }

        public string Key { get; }

        public string Note { get; }

        public int Level { get; }

        /// <summary>
        /// The category field of the line, as written.
        /// </summary>
        public string Category { get; }

        /// <summary>
        /// The whole line the entry was read from.
        /// </summary>
        public string Line { get; }

        public UniformatEntry Parent { get; }

        public List<UniformatEntry> Childs { get; } = new List<UniformatEntry>();

        public override string ToString() => Key + " - " + Note;
    }
}
