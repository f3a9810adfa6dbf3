/*
 * Represents one bracing group: the frame segments it holds as items, the settings that shaped
 * them, and the pair of boundary beams it lies between. Beam-level work is passed to each item,
 * and the group only loops over them. Whether the group is valid depends only on the boundary
 * beams still existing in the document.
 */
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroup
    {
        /// <summary>
        /// The elements data
        /// </summary>
        public List<BraceGroupItem> Items { get; set; } = new List<BraceGroupItem>();

        public BraceGroup()
        {
            
        }

        /// <summary>
        /// Both values are stored as given, with no null checks; IsValid later rejects a null
        /// Boundary.
        /// </summary>
        public BraceGroup(BraceGroupSettings settings, BraceGroupBoundary boundary)
        {
            Settings = settings;
            Boundary = boundary;
        }

        public BraceGroupSettings Settings { get; set; }

        public BraceGroupBoundary Boundary { get; set; }
        

        /// <summary>
        /// Gathers the beams of every item into one new list. An exception from one item is caught
        /// and skipped, so the remaining items are still collected. A null Items list gives an
        /// empty list.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var ret = new List<FamilyInstance>();
            try
            {
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        try
                        {
                            ret.AddRange(item.GetAllBeams(doc));
                        }
                        catch 
                        {
                        }
                    }
                }
            }
            catch 
            {
            }
            return ret;
        }

        /// <summary>
        /// Asks each item to remove its own beams; a failure on one item is swallowed and the loop
        /// goes on with the next. The Items list itself is left as it is.
        /// </summary>
        public void RemoveAllBeams(Document doc)
        {
            try
            {
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        try
                        {
                            item.RemoveAllBeams(doc);
                        }
                        catch 
                        {
                        }
                    }
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// True only when a boundary is set and both of its beams can still be found in doc by
        /// their stored unique IDs; a null doc also gives false.
        /// </summary>
        public bool IsValid(Document doc)
        {
            return Boundary != null && Boundary.IsBoundaryElementsPresent(doc);
        }
    }
}
