/*
 * Tracks spot dimensions placed in a view as persistable references and deletes them from a
 * document by unique id; a single try wraps the loop, so an exception stops the remaining
 * deletions.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.Persistance;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class SpotDimensionsInView
{
    public List<SpotDimensionInstance> SpotDimensions { get; set; } = new();

    public void Delete(Document doc)
    {
        try
        {
            SpotDimensions?.ForEach(x => { DocumentUtils.DeleteElement(doc, x.SpotDimension?.Uid); });
        }
        catch
        {
        }
    }
}

public class SpotDimensionInstance
{
    public PersistableElement SpotDimension { get; set; }
}
