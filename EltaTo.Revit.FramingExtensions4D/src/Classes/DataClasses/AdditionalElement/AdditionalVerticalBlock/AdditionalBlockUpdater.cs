/*
 * Rebuilds the beams of the frame's additional vertical blocks. Update() walks the block list from
 * the end and calls Update(block) for each block. A block whose update returns false has its beams
 * removed and is dropped from the list. Afterwards, frame elements that intersect the blocks are
 * resolved once. Update(block) first passes the definition's total beam count to
 * RemoveAddSegmentFramingBeams, then locates the block's zero point and hands each analyzed join
 * item to CreateUpdate. The item's position in the sequence picks the beam slot it fills.
 * Exceptions at every level are swallowed, so failures leave the frame as far as it got.
 */
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
public class AdditionalBlockUpdater : VerticalBlockBase
{
        private readonly Document _doc;

        private readonly TotalFrame _frame;

        private readonly FramingHost _frameHost;

        private readonly FrameVectorBase _fv;

        private readonly Level _level;

        private readonly double _currentLayerWidth;

        public AdditionalBlockUpdater(WallFramingManager frameManager, FramePolygon framePolygon)
          : base(frameManager, framePolygon)
    {
      this._frame = this._frameManager.Frame;
      this._frameHost = this._frameManager.FrameHost;
      this._doc = this._frameHost.Document;
      this._level = this._frameManager.FrameHostLevel;
      this._currentLayerWidth = this._frame.GetCurrentLayerWidth();
      this._fv = this._frame.CommonWallFrameInfo.FrameV;
    }

    public void Update()
    {
      try
      {
        // Iterating backward keeps RemoveAt safe: removing the block at index 2 of three shifts
        // nothing at indices 1 and 0, which are still to be visited.
        for (int index = this._frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.Count - 1; index >= 0; --index)
        {
          AdditionalVerticalBlock block = this._frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks[index];
          // Update returns false only when no zero point is found; a thrown exception still yields
          // true, so such a block stays in the list.
          if (!this.Update(block))
          {
            block.CreatedSegment.ProfileCurve.RemoveAllBeams(this._doc);
            this._frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.RemoveAt(index);
          }
        }
        // A full pass resolves intersections once for all blocks, while a single-block update does
        // it itself when isFullUpdate is false.
        this.DeleteIntersectedFrameElements();
      }
      catch
      {
      }
    }

    private void DeleteIntersectedFrameElements()
    {
      VerticalBlockIntersectsFrameElementResolver elementResolver = new VerticalBlockIntersectsFrameElementResolver(this._frame, this._doc);
      elementResolver.Resolve();
    }

    /// <summary>
    /// With isFullUpdate false the block is treated as edited on its own, so it also resolves
    /// intersections, sets its framing mark, regenerates and fills beam formulas; a full update
    /// leaves those to the caller.
    /// </summary>
    public bool Update(AdditionalVerticalBlock block, bool isFullUpdate = true)
    {
      try
      {
        UtilsWallPlus.RemoveAddSegmentFramingBeams(block.CreatedSegment, block.Settings.Block.Definition.GetTotalBeamCount(), this._doc);
        // A null zero point means the block cannot be placed, and the false result makes Update()
        // delete the block and its beams.
        XYZ zeroPoint = this.GetZeroPoint(block, block.Settings.LockToElementSettings);
        if (zeroPoint == null)
          return false;
        double startX = 0.0;
        // count is the slot in FramingBeams that the current item fills, so the analyzer's item
        // order decides which stored beam each item reuses.
        int count = 0;
        CustomJoinAnalyzer customJoinAnalyzer = new CustomJoinAnalyzer(block.Settings.Block, this._currentLayerWidth, this._doc);
        foreach (CustomJoinItemAnalyzed currentCustomJoinItemAnalyzed in customJoinAnalyzer.AnalyzeT(zeroPoint, this._fv.LeftToRight, this._fv.Normal, this._fv.Normal, startX))
        {
          this.CreateUpdate(currentCustomJoinItemAnalyzed, block, count, zeroPoint);
          ++count;
        }
        CustomJoinUpdaterUtils.SetBuildInPlaceParameter(block.CreatedSegment, this._doc, block.Settings.Block);
        if (!isFullUpdate)
        {
          this.DeleteIntersectedFrameElements();
          FrameMarker.GetFrameMarker(this._frame, this._frameHost).SetFramingMark(block);
          // Regeneration comes before the formula fill so that the beams it reads carry the
          // locations just assigned.
          DocumentRefreshUtils.RegenerateDocument(this._doc);
          BeamAutoParameterFiller.AutoCalculateFormulas(this._doc, this._frame, block.CreatedSegment.GetAllBeams(this._doc), this._frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both, true);
        }
      }
      catch
      {
      }
      return true;
    }

    /// <summary>
    /// Places one join item: the point is the zero point moved along the item's X translation,
    /// GetInsertLine turns it into a line and reports the segment it falls in, and a non-zero Y
    /// translation then shifts that line. The beam already in slot index is moved to the line, or a
    /// new beam is created there, and its parameters are updated.
    /// </summary>
    private void CreateUpdate(
      CustomJoinItemAnalyzed item,
      AdditionalVerticalBlock block,
      int index,
      XYZ zero)
    {
      try
      {
        FrameSegment createdSegment = block.CreatedSegment;
        XYZ p = zero.Add(item.TranslationFromZeroXAxis);
        Autodesk.Revit.DB.Line matchPointInSegmentForIt = this.GetInsertLine(p, out VerticalFrameSegment insertSegment, item.Symbol.Symbol);
        // A null line is left as is, and a zero-length Y translation needs no transform.
        if (matchPointInSegmentForIt != null && !item.TranslationFromXAxisToYAxis.IsZeroLength())
          matchPointInSegmentForIt = matchPointInSegmentForIt.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Autodesk.Revit.DB.Line;
        FamilyInstance firstFamilyInstance = createdSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(this._doc) as FamilyInstance;
        // A locked beam keeps both its location and its parameters.
        if (!BeamCreator.IsBeamLocked(firstFamilyInstance))
        {
          bool dissallowJoins = this._frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true;
          if (firstFamilyInstance != null)
          {
            UtilsWallPlus.AssignLocationCurve(firstFamilyInstance, matchPointInSegmentForIt, item.Symbol.Symbol, createdSegment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
          }
          else
          {
            firstFamilyInstance = BeamCreator.CreateBeam(this._frame.GetCreateBeamData(), this._frameHost.UniqueId, this._doc, item.Symbol.Symbol, this._level, matchPointInSegmentForIt, dissallowJoins, false);
            // Storing the new beam in its slot lets the next update reuse it instead of creating
            // another.
            createdSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(firstFamilyInstance);
          }
          this.UpdateParameters(firstFamilyInstance, item, insertSegment, createdSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index], block.Settings.LockToElementSettings);
        }
      }
      catch
      {
      }
    }
}
}
