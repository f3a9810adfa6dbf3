/*
 * Selection filter that accepts only studs produced by a recorded stud split. An element must
 * first pass the wrapped stud filter. Its frame is then found and the element is checked against
 * that frame's stud-split repository. Frames in which an element was rejected are cached, so later
 * elements of the same frame are checked against the cached frame without finding the frame again.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;

public class SplitedStudSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter;

    /// <summary>
    /// Holds only frames in which some element failed IsValid; frames where the element was
    /// accepted are never added.
    /// </summary>
    private readonly List<TotalFrame> _cache=new List<TotalFrame>();

    public SplitedStudSelectionFilter(ISelectionFilter studFilter)
    {
        _studFilter = studFilter;
    }

    /// <summary>
    /// Any exception during the checks is swallowed, and the element is then rejected.
    /// </summary>
    public bool AllowElement(Element elem)
    {
        if (this._studFilter.AllowElement(elem))
        {
            try
            {
                bool continueSearch;
                if (CheckInCache(elem,out continueSearch)!=false)
                {
                    return true;
                }

                // continueSearch is false when a cached frame already owns the element, so an
                // element rejected there does not lead to a fresh frame lookup.
                if (continueSearch)
                {
                    TotalFrame frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                    if (frame != null && frame.CommonWallFrameInfo != null)
                    {
                        if (IsValid(frame,elem))
                        {
                            return true;
                        }
                        else
                        {
                            _cache.Add(frame);
                        }
                    }
                }
                   
            }
            catch{}
        }
        return false;
    }



    /// <summary>
    /// References such as faces or edges can never be picked with this filter.
    /// </summary>
    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }

    private bool CheckInCache(Element elem,out bool continueSearch)
    {
        continueSearch = true;
        try
        {
            foreach (var cachedItem in this._cache)
            {
                StudType studType;
                if (cachedItem.FindAnySegmentByBeamUid(elem.UniqueId,out studType)!=null)
                {
                    continueSearch = false;
                    if (IsValid(cachedItem,elem))
                    {
                        return true;
                    }
                }
            }
        }
        catch
        {
        }
        return false;
    }

    /// <summary>
    /// Maps the split instance back to its original vertical segment and its split UID. The element
    /// is accepted only if the frame's StudSplits holds an original split for that segment UID and
    /// that split UID.
    /// </summary>
    public bool IsValid(TotalFrame frame, Element elem)
    {
        try
        {
            string uid;
            VerticalFrameSegment vs =
                VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame,
                    elem.Document, elem.UniqueId, out uid);
            if (vs != null)
            {
                return frame.SplitsOfFrame.StudSplits.GetOriginalStudSplit(
                    StudSplitter.GetStudSegmentUid(vs),uid) != null;
            }
        }   
        catch
        {
        }
        return false;
    }
}
