/*
 * Turns a model-line segment into an additional vertical stud on the frame and appends it to the
 * Vertical list. The stud is locked from the frame's start. Its offset is the distance, along the
 * left-to-right direction, from the lock's zero point to the line's origin. It is tagged
 * IsStudFromLine so that studs made this way can be told apart. If no zero point can be found,
 * nothing is added and null is returned.
 */
using Autodesk.Revit.DB;
using System;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements
{
    internal class AdditionalStudFromLine
    {
        private readonly TotalFrame _frame;
        private readonly WallFramingManager _frameManager;


        public AdditionalStudFromLine(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
        }


        /// <summary>
        /// Value written into LockToElementSettings.Tag for studs created by this class.
        /// </summary>
        public static string IsStudFromLine = "IsStudFromLine";


        public AdditionalVerticalCreateData Add(StartEndSegmentAndLine line)
        {
            _frame.InitAdditionalManagerIfEmpty();

            
            var array = GetBlockLockedToStartOfHost(line);
            if (array != null)
            {
                // Copies the created segment's UID onto the source segment so the line and the
                // stud stay linked.
                line.CurrentSegment.SegmentUID = array.CreatedSegment.UID;
                _frame.AdditionalElementsManager.Vertical.Add(array);
            }

            return array;
        }

        private AdditionalVerticalCreateData GetBlockLockedToStartOfHost(StartEndSegmentAndLine line)
        {
            // Settings start from the frame's default vertical stud info.
            var array = new AdditionalVerticalCreateData(
                new AdditionalVerticalInfo(_frame.DefaultFrameInfo.DefaultVerticalStudsInfo));
            // The start segment has stud type INVALID; its beam UID is then set to
            // FromStartEndOfFrame, and the lock direction is set to FromStart.
            array.StartSegment = new LineBeamAndSegmentUID(null, "-1-", null, StudType.INVALID);
            array.NumberInGroup = 1;
            array.GroupUid = Guid.NewGuid().ToString();
            array.Settings.LockToElementSettings.Tag = IsStudFromLine;
            // The stud block is cloned so later edits to this stud do not change the frame's
            // shared stud block.
            array.Settings.Block = ObjectCopier.CloneXML(ElementBlockUtils.GetStudBlock(_frame));
            array.Settings.LockToElementSettings.LockDirectionForm = MeasureDirection.FromStart;
            array.StartSegment.SegmentBeamUID = "FromStartEndOfFrame";
            // The zero point depends on the lock settings set above, so it must be worked out
            // after them.
            var zeroPoint = VerticalBlockBase.GetZeroPoint(array, _frameManager, array.Settings.LockToElementSettings);


            if (zeroPoint == null)
            {
                return null;
            }

            // The distance is measured along the frame's left-to-right direction. For example, a
            // zero point at x = 0 and a line origin at x = 2.5 give an offset of 2.5.
            var distance = PointUtils.GetDistance(zeroPoint, line.CurrentSegment.SegmentLine.Origin,
                _frame.CommonWallFrameInfo.FrameV.LeftToRight);

            array.Settings.LockToElementSettings.Offset = distance;
            // DistanceFromLock mirrors Offset so both start out holding the measured distance.
            array.Settings.LockToElementSettings.DistanceFromLock = array.Settings.LockToElementSettings.Offset;
            array.InitAndSetCurve(line.CurrentSegment.SegmentLine);

            return array;
        }
    }
}
