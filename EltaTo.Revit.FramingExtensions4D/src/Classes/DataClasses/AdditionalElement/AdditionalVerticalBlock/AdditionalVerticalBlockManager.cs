/*
 * Keeps the frame's list of additional vertical blocks and gathers their beams. Callers such as
 * the updater index and remove from Blocks directly as well as through Add and Remove.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
public class AdditionalVerticalBlockManager
{
    public List<AdditionalVerticalBlock> Blocks { get; set; } = new List<AdditionalVerticalBlock>();

    public void Add(AdditionalVerticalBlock block)
    {
        Blocks.Add(block);
    }

    public List<FamilyInstance> GetAllBeams(Document doc)
    {
        if (Blocks?.Any() == true)
        {
            // A block with a null CreatedSegment contributes no beams instead of failing the whole
            // query.
            return Blocks.SelectMany(block => block.CreatedSegment?.GetAllBeams(doc) ?? Enumerable.Empty<FamilyInstance>()).ToList();
        }

        // A null or empty list yields a new empty list, never null.
        return new List<FamilyInstance>();
    }

    public void Remove(AdditionalVerticalBlock block)
    {
        try
        {
            Blocks.Remove(block);
        }
        catch (Exception)
        {
        }
    }
}
}
