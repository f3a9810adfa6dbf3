/*
 * Static entry points for framing selection commands, each taking the active document's UI
 * wrapper. Each picks framing members, from the current selection or a prompt, and hands them to a
 * SelectInProject routine that builds the new selection. All but the last catch every exception
 * from picking or selecting and still report Result.Succeeded, so a failed or abandoned pick never
 * surfaces as a command failure. The last gathers every frame element of the document with no
 * catch, so its exceptions reach the caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

public static class MultiHostSelectionService
{
    public static Result SelectElementInFrame(UIDocument uiDoc)
    {
        try
        {
            // Takes the members already selected, or prompts for them with the localized message,
            // and selects the frame elements they lead to.
            var selectedBeams = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc,
                FramingLocalizationUtils.GetString("messageSelectAnyFrameElement", ""));
            SelectInProject.Select(uiDoc, selectedBeams);
        }
        catch
        {
            // ignored
        }

        return Result.Succeeded;
    }

    public static Result SelectSameElementTypeElementInFrame(UIDocument uiDoc)
    {
        try
        {
            // Only one member is picked here, and elements of its element type become the
            // selection.
            var selectedBeam = StudSelectionManager.GetSingleStud(uiDoc,
                FramingLocalizationUtils.GetString("messageSelectAnyFrameElement", ""));
            SelectInProject.SelectSameElementTypeElements(uiDoc, selectedBeam);
        }
        catch
        {
            // ignored
        }

        return Result.Succeeded;
    }

    public static Result SelectElementsInAllFrames(UIDocument uiDoc)
    {
        try
        {
            var selectedBeams = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc,
                FramingLocalizationUtils.GetString("messageSelectAnyFrameElement", ""));
            // Same steps as SelectElementsInFramesByLevel; only the final flag passed to Select2
            // differs, false here and true there.
            SelectInProject.Select2(uiDoc, selectedBeams, false);
        }
        catch
        {
            // ignored
        }

        return Result.Succeeded;
    }

    public static Result SelectElementsInFramesByLevel(UIDocument uiDoc)
    {
        try
        {
            var selectedBeams = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc,
                FramingLocalizationUtils.GetString("messageSelectAnyFrameElement", ""));
            SelectInProject.Select2(uiDoc, selectedBeams, true);
        }
        catch
        {
            // ignored
        }

        return Result.Succeeded;
    }

    public static Result SelectFramedHostInFramesByLevel(UIDocument uiDoc)
    {
        try
        {
            // No prompt text is passed, and a null result, for example when nothing is picked,
            // skips the selection step.
            var selectedBeam = StudSelectionManager.GetSingleStud(uiDoc);
            if (selectedBeam != null)
            {
                SelectInProject.SelectFrameHostInSameLevelAsStuds(uiDoc, selectedBeam);
            }
        }
        catch
        {
            // ignored
        }

        return Result.Succeeded;
    }

    public static Result SelectSameFramesByLevel(UIDocument uiDoc)
    {
        try
        {
            WallAndFrames? hostWithFrame;
            // The host and frame found for the picked member come back through the out parameter
            // and go to SelectSameFramesByLevel together with the member.
            var selectedBeam = StudSelectionManager.GetSingleStud(uiDoc, out hostWithFrame, "");
            if (selectedBeam != null)
            {
                SelectInProject.SelectSameFramesByLevel(uiDoc, selectedBeam, hostWithFrame);
            }
        }
        catch
        {
            // ignored
        }

        return Result.Succeeded;
    }

    public static Result SelectAllElementsInFrame(UIDocument uiDoc)
    {
        try
        {
            // Accepts either a member or a host as the starting pick and returns every matching
            // host paired with its frames, which Select3 then turns into one selection.
            var hostsWithFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "",
                true, isOpeningsSelectStudsHorizontalVertical: false);
            SelectInProject.Select3(uiDoc, hostsWithFrames);
        }
        catch
        {
            // ignored
        }

        return Result.Succeeded;
    }

    public static Result SelectAllElementsInAllFrames(UIDocument uiDoc)
    {
        // Works on the whole document with no pick, so nothing here can be abandoned; any
        // exception propagates to the caller.
        var allBeams = AllProjectFrames.GetAllFrameElements(uiDoc.Document);
        EltaTo.ElementUtils.SelectionUtils.SelectElementsInDocument(uiDoc, allBeams);
        return Result.Succeeded;
    }
}
