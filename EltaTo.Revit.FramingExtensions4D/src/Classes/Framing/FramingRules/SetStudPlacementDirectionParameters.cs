/*
 * Chooses the direction flags for each stud of a frame from the frame's stud spacing type, then
 * writes them through SetElementPlacementDirection.SetPlacementDirection. A null frame leaves
 * everything unchanged.
 */
#region

using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingRules;

public class SetStudPlacementDirectionParameters
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;

    public SetStudPlacementDirectionParameters(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
    }

    public void SetParameters()
    {
        if (_frame != null)
        {
            // For the two left-to-right spacing types the frame is split in two. Left studs are
            // marked as placed from the start, and right studs as placed from the end.
            switch (_frame.CommonWallFrameInfo.StudSpacingType)
            {
                case DataClasses.DefaultConfig.Config.SpacingType.LeftToRightInFrameHostPath:
                case DataClasses.DefaultConfig.Config.SpacingType.LeftToRight:
                    SetElementPlacementDirection.SetPlacementDirection(_frame.GetLeftStuds(_doc), true, false);//set left placement
                    SetElementPlacementDirection.SetPlacementDirection(_frame.GetRightStuds(_doc), false, true);//set right placement
                break;
                // Any other spacing type applies one pair of flags to all stud beams, taken from
                // the spacing type's IsFromStart and IsFromEnd.
                default:
                    SetElementPlacementDirection.SetPlacementDirection(
                    _frame.GetStudBeams(_doc),
                    _frame.CommonWallFrameInfo.StudSpacingType.IsFromStart(),
                    _frame.CommonWallFrameInfo.StudSpacingType.IsFromEnd());
                    break;
            }
        }
    }
}
