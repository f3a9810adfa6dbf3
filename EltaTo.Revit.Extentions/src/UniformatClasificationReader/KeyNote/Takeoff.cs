/*
 * Builds a nested takeoff catalog from a tab-separated classification text file and writes it
 * beside the source as XML. ReadOmniClassFile works on the lines that GetFileLines keeps. Each
 * two-field line becomes a top-level group and each three-field line becomes a child group.
 * AddInApropriateLevelByParentId places each child by walking the tree built so far for the group
 * whose WBS equals the child's ParentId, so a parent line must come before its children in the
 * file. Takeoff and TakeoffItemGroup carry XmlSerializer attributes, so the finished tree
 * serializes as nested ItemGroup elements.
 */
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.KeyNote
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://download.autodesk.com/us/navisworks/schemas/nw-TakeoffCatalog-10.0.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://download.autodesk.com/us/navisworks/schemas/nw-TakeoffCatalog-10.0.xsd", IsNullable = false)]
    public class Takeoff
    {
        /// <summary>
        /// Top-level groups, one per two-field line; null until ReadOmniClassFile creates the list.
        /// </summary>
        private System.Collections.Generic.List<TakeoffItemGroup> catalogField;
        /// <summary>
        /// Serialized as a Catalog element that wraps one ItemGroup element per top-level group.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("ItemGroup", IsNullable = false)]
        public System.Collections.Generic.List<TakeoffItemGroup> Catalog
        {
            get
            {
                return this.catalogField;
            }
            set
            {
                this.catalogField = value;
            }
        }

        /// <summary>
        ///     Method for reading the classification file with OmniClass board tables
        /// </summary>
        /// <param name="filepath">OmniClass board table file</param>
        /// <returns>Takeoff catalog built from the file</returns>
        public static Takeoff ReadOmniClassFile(string filepath)
        {
            // Stays null when the file is missing or has no usable lines. The bare catch swallows
            // every exception, so a tree built before a later failure, such as an error while
            // writing the XML, is still returned.
            Takeoff ret = null;
            try
            {
                if (File.Exists(filepath))
                {
                    List<string> fileLines = GetFileLines(filepath);
                    if (CollectionUtils.IsNullOrEmptyIList(fileLines) == false)
                    {
                        ret = new Takeoff();
                        ret.Catalog = new List<TakeoffItemGroup>();

                        ProgressUtilities.Show($@"Reading File {filepath}");
                        ProgressUtilities.InitCounter(fileLines.Count - 1, false);

                        int lineNumber = 1;
                        foreach (var line in fileLines)
                        {
                            ProgressUtilities.SetComment($"Line : {lineNumber}/{fileLines.Count - 1}.\n{line}", false);

                            // Splits on the tab character. GetFileLines has already dropped lines
                            // that don't give two or three fields, so this check passes for every
                            // line it returns.
                            var lineArray = line.Split('	');
                            if (lineArray.Length == 2 || lineArray.Length == 3)
                            {
                                if (lineArray.Length == 2)
                                {
                                    // Two fields, WBS then Name, make a root group with no
                                    // CatalogId and no ParentId.
                                    ret.Catalog.Add(new TakeoffItemGroup() { WBS = lineArray[0], Name = lineArray[1] });
                                }
                                else if (lineArray.Length == 3)
                                {
                                    // Three fields are WBS, Name and the parent's WBS. The fresh
                                    // lower-case GUID gives the child a CatalogId, which the
                                    // placement method requires before it inserts anything.
                                    var tempTakeoffItem = new TakeoffItemGroup()
                                    {
                                        WBS = lineArray[0],
                                        Name = lineArray[1],
                                        CatalogId = Guid.NewGuid().ToString().ToLower(),
                                        ParentId = lineArray[2]
                                    };
                                    // Example: after "A<tab>Shell" and "A10<tab>Walls<tab>A", the
                                    // line "A1010<tab>Ext<tab>A10" is compared with root A, then
                                    // found under A's child A10 and added to A10's ItemGroup. A
                                    // child whose ParentId matches no group already in the tree is
                                    // silently dropped.
                                    AddInApropriateLevelByParentId(ret, tempTakeoffItem);
                                }
                            }

                            lineNumber++;
                            ProgressUtilities.IncrementProgressCounter(false);
                        }
                        ProgressUtilities.Hide(true);

                        var directoryName = Path.GetDirectoryName(filepath);
                        var fileName = Path.GetFileNameWithoutExtension(filepath) + ".xml";
                        var path = Path.Combine(directoryName, fileName);
                        Serializer.SerializeXml(ret, path);
                    }
                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Places itemGroup under the first group whose WBS equals itemGroup.ParentId, searching
        /// depth-first: a group, then its descendants, then its next sibling. When WBS values
        /// repeat, the earliest match in that order wins. It does nothing when the catalog is null
        /// or empty, so a three-field line read before any root is lost.
        /// </summary>
        public static void AddInApropriateLevelByParentId(Takeoff takeOffFile, TakeoffItemGroup itemGroup)
        {
            if (takeOffFile != null && CollectionUtils.IsNullOrEmptyIList(takeOffFile.Catalog) == false &&
                itemGroup != null && string.IsNullOrWhiteSpace(itemGroup.CatalogId) == false)
            {
                foreach (var t in takeOffFile.Catalog)
                {
                    if (t.WBS == itemGroup.ParentId)
                    {
                        // Child lists are created only when needed, so leaf groups keep a null
                        // ItemGroup.
                        if (t.ItemGroup == null)
                        {
                            t.ItemGroup = new List<TakeoffItemGroup>();
                        }

                        t.ItemGroup.Add(itemGroup);
                        break;
                    }

                    if (CollectionUtils.IsNullOrEmptyIList(t.ItemGroup) == false)
                    {
                        var inserted = false;
                        // A fresh flag for each root. The recursive overload sets it after
                        // inserting, so this loop stops at the first match.
                        AddInApropriateLevelByParentId(t.ItemGroup, itemGroup, ref inserted);

                        if (inserted)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same search over a nested list. The ref flag carries success back up through
        /// every level so each enclosing loop can stop, and a call made with the flag already true
        /// returns at once.
        /// </summary>
        private static void AddInApropriateLevelByParentId(List<TakeoffItemGroup> items, TakeoffItemGroup itemGroup,
            ref bool inserted)
        {
            if (inserted == false &&
                items != null && CollectionUtils.IsNullOrEmptyIList(items) == false && itemGroup != null &&
                string.IsNullOrWhiteSpace(itemGroup.CatalogId) == false)
            {
                foreach (var t in items)
                {
                    if (t.WBS == itemGroup.ParentId)
                    {
                        if (t.ItemGroup == null)
                        {
                            t.ItemGroup = new List<TakeoffItemGroup>();
                        }

                        t.ItemGroup.Add(itemGroup);
                        inserted = true;
                        break;
                    }

                    if (CollectionUtils.IsNullOrEmptyIList(t.ItemGroup) == false)
                    {
                        AddInApropriateLevelByParentId(t.ItemGroup, itemGroup, ref inserted);

                        if (inserted)
                        {
                            break;
                        }
                    }

                    if (inserted)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads with Encoding.Default and keeps only lines that split on tab into exactly two or
        /// three fields. Blank lines, lines without a tab and lines with extra tabs are discarded.
        /// </summary>
        private static List<string> GetFileLines(string filepath)
        {
            var ret = new List<string>();
            using (var streamReader = new StreamReader(filepath, Encoding.Default))
            {
                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    var lineArray = line.Split('	');
                    if (lineArray.Length == 2 || lineArray.Length == 3)
                    {
                        ret.Add(line);
                    }
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// A node in the catalog tree. Name, WBS and CatalogId serialize as XML attributes, and
    /// children serialize as repeated ItemGroup elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://download.autodesk.com/us/navisworks/schemas/nw-TakeoffCatalog-10.0.xsd")]
    public class TakeoffItemGroup
    {
        private System.Collections.Generic.List<TakeoffItemGroup> itemGroupField;

        private string nameField;

        private string wBSField;

        private string catalogIdField;

        [System.Xml.Serialization.XmlElementAttribute("ItemGroup")]
        public System.Collections.Generic.List<TakeoffItemGroup> ItemGroup
        {
            get
            {
                return this.itemGroupField;
            }
            set
            {
                this.itemGroupField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WBS
        {
            get
            {
                return this.wBSField;
            }
            set
            {
                this.wBSField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CatalogId
        {
            get
            {
                return this.catalogIdField;
            }
            set
            {
                this.catalogIdField = value;
            }
        }

        /// <summary>
        /// Left out of the XML and used only while reading; once the tree is built, nesting records
        /// the parent.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string ParentId { get; set; }
    }
}
