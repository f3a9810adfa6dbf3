/*
 * Holds two repositories of frame elements, copied ones and externally added ones, and merges the
 * beams from both into one list. Either repository may be set to null, and it is then skipped.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
public class FrameDataExtension
{
    public CopiedFrameElementsRepository CopiedFrameElements { get; set; } = new CopiedFrameElementsRepository();

    public CopiedFrameElementsRepository AddedExternalFrameElements { get; set; } = new CopiedFrameElementsRepository();

    /// <summary>
    /// Copied beams come first and added external beams follow; with both repositories null the
    /// result is an empty list.
    /// </summary>
    public List<FamilyInstance> GetAllBeams(Document doc)
    {
        var allBeams = new List<FamilyInstance>();
        if (CopiedFrameElements != null)
        {
            allBeams.AddRange(CopiedFrameElements.GetAllBeams(doc));
        }

        if (AddedExternalFrameElements != null)
        {
            allBeams.AddRange(AddedExternalFrameElements.GetAllBeams(doc));
        }

        return allBeams;
    }

    /// <summary>
    /// Same order and null handling as the overload above, with the stud types passed through to
    /// each repository as a filter.
    /// </summary>
    public List<FamilyInstance> GetAllBeams(Document doc, List<Classes.Mark.StudType> studTypes)
    {
        var allBeams = new List<FamilyInstance>();
        if (CopiedFrameElements != null)
        {
            allBeams.AddRange(CopiedFrameElements.GetAllBeams(doc, studTypes));
        }

        if (AddedExternalFrameElements != null)
        {
            allBeams.AddRange(AddedExternalFrameElements.GetAllBeams(doc, studTypes));
        }

        return allBeams;
    }
}

}
