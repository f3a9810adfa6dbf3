/*
 * Turns a model-line segment into an additional vertical support stud and appends it to
 * VerticalSupportStuds. It is not added to Vertical, so GetAllVerBeams does not return its beams.
 * The stud's start and end segments come from the line. Its offset is the distance, along the
 * frame's left-to-right direction, from the origin point given by VerticalSupportUtility to the
 * line's origin. If no origin point can be found, nothing is added and null is returned.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements
{
    internal class AdditionalSupportStudFromLine
    {
        private readonly TotalFrame _frame;
        private readonly WallFramingManager _frameManager;


        public AdditionalSupportStudFromLine(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
        }
        public AdditionalVerticalCreateData Add(StartEndSegmentAndLine line)
        {
            // Makes sure the additional element manager exists before its settings and lists are
            // read.
            _frame.InitAdditionalManagerIfEmpty();
            var array = GetBlockLockedToStartOfHost(line);
            if (array != null)
            {
                // Copies the created segment's UID onto the source segment to link the line to the
                // support stud.
                line.CurrentSegment.SegmentUID = array.CreatedSegment.UID;
                _frame.AdditionalElementsManager.VerticalSupportStuds.Add(array);
            }
            return array;
        }

        private AdditionalVerticalAdditionalStudCreateData GetBlockLockedToStartOfHost(StartEndSegmentAndLine line)
        {
            // Settings come from the manager's AdditionalVerElementSettings, not from the frame's
            // default stud info used for ordinary studs.
            var array = new AdditionalVerticalAdditionalStudCreateData(_frame.AdditionalElementsManager.AdditionalVerElementSettings);
            // This start segment is replaced by line.StartSegment a few lines below, before any of
            // it is read.
            array.StartSegment = new LineBeamAndSegmentUID(null, "-1-", null, StudType.INVALID);
            array.NumberInGroup = 1;
            array.GroupUid = Guid.NewGuid().ToString();
            // The stud block is cloned so changes to this support stud leave the frame's shared
            // block untouched.
            array.Settings.Block = ObjectCopier.CloneXML(ElementBlockUtils.GetStudBlock(_frame));
            array.Settings.LockToElementSettings.LockDirectionForm = MeasureDirection.FromStart;

            array.StartSegment = line.StartSegment;
            array.EndSegment = line.EndSegment;

            array.Number = 1;
            // The origin point uses the start and end segments and numbers set above, so those
            // assignments must come first.
            var measureBasePoint = new VerticalSupportUtility(array,_frameManager).GetOriginPoint();
            if (measureBasePoint == null)
            {
                return null;
            }
            // The distance is measured along left-to-right. For example, an origin at x = 1 and a
            // line origin at x = 4 give an offset of 3.
            var distance = PointUtils.GetDistance(measureBasePoint, line.CurrentSegment.SegmentLine.Origin,
                _frame.CommonWallFrameInfo.FrameV.LeftToRight);

            array.Settings.LockToElementSettings.Offset = distance;
            // DistanceFromLock starts out equal to Offset, the same distance measured above.
            array.Settings.LockToElementSettings.DistanceFromLock = array.Settings.LockToElementSettings.Offset;
            array.InitAndSetCurve(line.CurrentSegment.SegmentLine);
            return array;
        }
        
    }
}
