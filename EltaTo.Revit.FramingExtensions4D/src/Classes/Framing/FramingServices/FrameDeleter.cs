using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Deletes framing members from the model: given members, or the members of a part of a frame
/// that no longer takes part in it.
/// </summary>
public static class FrameDeleter
{
    public static void Delete(List<FamilyInstance> members, Document doc)
    {
        DocumentUtils.DeleteElements((members ?? new List<FamilyInstance>())
            .Where(x => x != null && x.IsValidObject)
            .Select(x => x.Id)
            .Distinct()
            .ToList(), doc);
    }

    /// <summary>
    /// The copies of frame members, which stand in the model without the frame placing them.
    /// </summary>
    public static void Delete(CopiedFrameElementsRepository copiedElements, Document doc)
    {
        Delete(copiedElements?.GetAllBeams(doc), doc);
    }

    /// <summary>
    /// The noggings of a manager; the manager keeps no nogging afterwards.
    /// </summary>
    public static void Delete(NoggingsManager noggingsManager, Document doc)
    {
        if (noggingsManager == null)
            return;

        noggingsManager.GetAllSegments().ForEach(x => x.RemoveAllBeams(doc));
        noggingsManager.Noggings?.Clear();
        noggingsManager.Noggings2?.Clear();
    }

    /// <summary>
    /// The members of an opening's header; the header keeps its segments to be framed again.
    /// </summary>
    public static void Delete(OpeningHeader header, Document doc)
    {
        header?.TopSegment?.RemoveAllBeams(doc);
        header?.BottomSegment?.RemoveAllBeams(doc);
    }

    /// <summary>
    /// The studs of a trimmer or cripple manager; the manager keeps no stud afterwards.
    /// </summary>
    public static void Delete(TrimmerStudManager studManager, Document doc)
    {
        if (studManager == null)
            return;

        studManager.GetAllSegments().ForEach(x => x?.RemoveAllBeams(doc));
        studManager.LeftStuds?.Segments?.Clear();
        studManager.RightStuds?.Segments?.Clear();
    }
}
