/*
 * Sets the placement direction flags on framing elements. The instance method passes the frame and
 * document to SetStudPlacementDirectionParameters, which chooses the studs and the flags. The
 * static method writes the two given flags to each element it receives.
 */
#region

using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingRules;

public class SetElementPlacementDirection
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;

    public SetElementPlacementDirection(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
    }

    public void SetPlacementDirection()
    {
        new SetStudPlacementDirectionParameters(_frame, _doc).SetParameters();
    }

    public static void SetPlacementDirection(IEnumerable<Element> elements, bool isFromStart,
        bool isFromEnd)
    {
        // Both parameters are written on each element, so one pass can set one direction true and
        // the other false.
        elements.ForEachExt(el =>
        {
            el.SetParameterValue(GLOBAL_PARAMETERS.PlacementIsFromStart, isFromStart);
            el.SetParameterValue(GLOBAL_PARAMETERS.PlacementIsFromEnd, isFromEnd);
        });
    }
}
