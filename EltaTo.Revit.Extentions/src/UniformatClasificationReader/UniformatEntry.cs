using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Utilities.Extensions;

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

        /// <summary>
        /// Reads a classification file of tab separated lines "key, note, level, category id" into
        /// its tree: an entry hangs under the nearest line above it of a lower level. Lines without
        /// a key, note and level are skipped. The categories are those of the document that the
        /// file's category ids name, each once.
        /// </summary>
        public static List<UniformatEntry> ReadOmniClassFile(Document doc, string path, out List<Category> categories)
        {
            var roots = new List<UniformatEntry>();
            var parents = new Stack<UniformatEntry>();
            categories = new List<Category>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] pieces = line.Split('\t');
                if (pieces.Length < 3 || !int.TryParse(pieces[2].Trim(), out int level))
                {
                    continue;
                }
                string category = pieces.Length > 3 ? pieces[3].Trim() : "";
                while (parents.Count > 0 && parents.Peek().Level >= level)
                {
                    parents.Pop();
                }
                UniformatEntry parent = parents.Count > 0 ? parents.Peek() : null;
                var entry = new UniformatEntry(pieces[0], pieces[1], level, category, line, parent);
                (parent == null ? roots : parent.Childs).Add(entry);
                parents.Push(entry);

                Category cat = null;
                if (int.TryParse(category, out int catId))
                {
                    try
                    {
                        cat = doc.Settings.Categories.get_Item((BuiltInCategory)catId);
                    }
                    catch
                    {
                        cat = null;
                    }
                }
                if (cat != null && !categories.Any(x => x.Id.IntOrLong() == cat.Id.IntOrLong()))
                {
                    categories.Add(cat);
                }
            }
            return roots;
        }

        /// <summary>
        /// The entries whose key or note holds the (lower case) text, with the entries above them;
        /// the entries are copies, the list given stays whole.
        /// </summary>
        public static List<UniformatEntry> FilterNodesByString(List<UniformatEntry> entries, string searchString)
        {
            return Filter(entries, null, x => x.Key.ToLower().Contains(searchString) || x.Note.ToLower().Contains(searchString));
        }

        /// <summary>
        /// The entries of the category with that id, with the entries above them; the entries are
        /// copies, the list given stays whole.
        /// </summary>
        public static List<UniformatEntry> FilterNodesByCategory(List<UniformatEntry> entries, long categoryId)
        {
            return Filter(entries, null, x => x.Category == categoryId.ToString());
        }

        private static List<UniformatEntry> Filter(List<UniformatEntry> entries, UniformatEntry parent, Func<UniformatEntry, bool> match)
        {
            var ret = new List<UniformatEntry>();
            foreach (UniformatEntry entry in entries)
            {
                var copy = new UniformatEntry(entry.Key, entry.Note, entry.Level, entry.Category, entry.Line, parent);
                copy.Childs.AddRange(Filter(entry.Childs, copy, match));
                if (copy.Childs.Count > 0 || match(entry))
                {
                    ret.Add(copy);
                }
            }
            return ret;
        }
    }
}
