/*
 * Numbers a frame's openings by their position along the frame's left-to-right direction. Get
 * chooses which opening list to number, the constructor sorts the opening infos once, and
 * GetOpeningNumber looks an opening up by UID in that sorted list.
 */
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark {
  /// <summary>
  /// Возвращает число для каждого отверстия, где нумерация идет от левого нижнего к правому верхнему, причем сначала 1-ые, затем 2-ые, ...
  /// </summary>
  public class FrameOpeningsNumberer {
    private readonly List<FrameOpening> _frameOpenings;
    private readonly XYZ _frameLeftToRightDirection;
    private readonly List<FrameOpeningInfo> _orderedOpeningInfos;

    /// <summary>
    /// When SeparateJoinedOpeningsFmModules is on, the list from GetSingleFrameOpenings is numbered
    /// instead of FrameOpenings.
    /// </summary>
    public static FrameOpeningsNumberer Get(TotalFrame frame) {
      if(frame.CommonWallFrameInfo.ToolsSettings.SeparateJoinedOpeningsFmModules) {
        return new FrameOpeningsNumberer(frame.GetSingleFrameOpenings(), frame.CommonWallFrameInfo.FrameV.LeftToRight);
      }
      return new FrameOpeningsNumberer(frame.FrameOpenings, frame.CommonWallFrameInfo.FrameV.LeftToRight);
    }

    /// <param name="frameLeftToRightDirection">= frame.CommonWallFrameInfo.FrameV.LeftToRight </param>
    public FrameOpeningsNumberer(List<FrameOpening> frameOpenings, XYZ frameLeftToRightDirection) {
      _frameLeftToRightDirection = frameLeftToRightDirection;
      _frameOpenings = frameOpenings;

      _orderedOpeningInfos = GetOrderedOpeningInfos();
    }


    private List<FrameOpeningInfo> GetOrderedOpeningInfos() {
      var cmp = new XYZ_ByDirectionComparer(_frameLeftToRightDirection);
      // Openings without a LocationPoint are dropped here, so they have no place in the order.
      return _frameOpenings
        .Select(x => x.OpeningInfo)
        .Where(x => x.LocationPoint != null)
        .OrderBy(x => x.LocationPoint.GetXYZ(), cmp)
        .ToList();
    }

    /// <summary>
    /// Первый индекс = 1 !!!
    /// </summary>
    public int GetOpeningNumber(FrameOpening fOpening) {
      if(fOpening != null) {
        try {
          // FindIndex is zero-based, so the third opening in sorted order gets 2 + 1 = 3. An
          // opening not in the list, such as one dropped for lacking a LocationPoint, gets -1 + 1
          // = 0. A null argument or a thrown exception gives 1.
          return _orderedOpeningInfos.FindIndex(x => x.OpeningUID == fOpening.OpeningInfo.OpeningUID) + 1;
        } catch { }
      }

      return 1;
    }



  }
}
