/*
 * Turns a model-line segment into a horizontal additional element of the long nogging bay type and
 * registers it on the frame. The element's settings are an XML clone of the first nogging
 * manager's settings. Its vertical position is the distance, along the frame's bottom-to-top
 * direction, from the measure base point to the line's origin. If there is no nogging manager or
 * no base point, nothing is added and null is returned.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements
{
    internal class AdditionalHorizontalFromLine
    {
        private readonly TotalFrame _frame;

        public AdditionalHorizontalFromLine(WallFramingManager frameManager)
        {
            _frame = frameManager.Frame;
        }

        public AdditionalElementCreateData Add(StartEndSegmentAndLine line)
        {
            // Makes sure the additional element manager exists before the Horizontal list is used
            // below.
            _frame.InitAdditionalManagerIfEmpty();

            var array = GetBlockLockedToStartOfHost(line);
            if (array != null)
            {
                // Links the source segment to the created segment by copying its UID, so the line
                // and the element can be matched later.
                line.CurrentSegment.SegmentUID = array.CreatedSegment.UID;
                _frame.AdditionalElementsManager.Horizontal.Add(array);
            }

            return array;
        }

        private AdditionalElementCreateData GetBlockLockedToStartOfHost(StartEndSegmentAndLine line)
        {
            // Without a nogging manager there are no settings to base the element on, so null is
            // returned.
            var customBlock = GetCustomBlock();
            if (customBlock == null)
            {
                return null;
            }

            // Each element gets a new GroupUid, so it forms a group of its own with Number 1.
            var array = new AdditionalElementCreateData(customBlock)
            {
                AddType = AdditionalElementType.Horizontal,
                Number = 1,
                StartSegment = line.StartSegment,
                EndSegment = line.EndSegment,
                GroupUid = Guid.NewGuid().ToString()
            };

            // The base point is worked out along the frame's bottom-to-top direction. A null
            // result means the offset cannot be measured, and null is returned.
            var measureBasePoint = AdditionalHorizontalLongNoggingsCreator.GetMeasureBasePoint(out _, array,
                _frame.CommonWallFrameInfo.FrameV.BottomToTop, _frame);
            if (measureBasePoint == null)
            {
                return null;
            }

            var distance = PointUtils.GetDistance(measureBasePoint, line.CurrentSegment.SegmentLine.Origin,
                _frame.CommonWallFrameInfo.FrameV.BottomToTop);

            array.DistanceFromMeasureSegment = distance;
            // The same distance is written into DistanceFromMeasureSegment, Offset and the first
            // array's Offset, so the three stay in step for later updates.
            array.Offset = distance;
            array.NoggingSettings.Settings.Array1.Offset = distance;
            array.InitAndSetCurve(line.CurrentSegment.SegmentLine);

            return array;
        }

        private NoggingSettings GetCustomBlock()
        {
            var manager = _frame.NoggingManagers.Managers.FirstOrDefault();
            if (manager == null)
            {
                return null;
            }

            // Cloning means the Long bay type set on the next line changes only this element and
            // not the frame's nogging manager.
            var settings = ObjectCopier.CloneXML(manager.Settings);
            settings.Settings.BayType = NoggingBayType.Long;
            return settings;
        }
    }
}
