/*
 * Holds the settings and placed geometry for one additional framing element that runs between a
 * start segment and an end segment, on top of the nogging info it inherits. The nogging settings
 * are built from this object the first time they are read. Number falls back to the first array's
 * number until a value is assigned. The copy constructor clones fields by reflection, then gives
 * the copy its own settings and clears the created segment and nested elements, so a copy never
 * shares placed beams with its source. Beams are found through CreatedSegment's profile curve and
 * through each nested element, and the delete, get and remove methods walk both.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Repository;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using MessageBox = System.Windows.MessageBox;

#endregion //Namespaces

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public class AdditionalElementCreateData : NoggingInfo
    {
        /// <summary>
        /// Backing field for NoggingSettings; it stays null until the property is first read or
        /// set.
        /// </summary>
        private NoggingSettings _noggingSettings;
        /// <summary>
        /// segments with same StartSegment.Beam and EndSegment.Beam but 
        /// with same different segment not created yet
        /// </summary>
        public string GroupUid { get; set;} 

        /// <summary>
        /// Segment order in group 
        /// </summary>
        public int NumberInGroup { get; set; } 

        /// <summary>
        /// if (false) create new group
        /// </summary>
        public bool DeleteGroup { get; set; }

        public FrameSegment CreatedSegment { get; set; }
        public int Number
        {
            get
            {
            
                // -1 means "not set". On the first read, the first array's number is stored in the
                // field, so later changes to Array1 are not seen here.
                if (_number == -1)
                {
                    _number = NoggingSettings.Settings.Array1.Number;
                }

                return _number;
            }

            set => _number = value;
        }
        public bool SplitCrossedStuds { get; set; }
        public bool SplitCrossedStudsVertically { get; set; }
        public double DistanceFromMeasureSegment2 { get; set; } = 2;
        public double DistanceFromMeasureSegment { get; set; } = 1;

        public LineBeamAndSegmentUID StartSegment { get; set; }


        public LineBeamAndSegmentUID EndSegment { get; set; }

        /// <summary>
        /// additional element will be added to this segment or parallel to this segment
        /// </summary>
        [XmlIgnore]
        public LineBeamAndSegmentUID MeasureFromSegment { get; set; }
        public AdditionalElementType AddType { get; set; }
        public double OffsetFromSelectedElement { get; set; }
        public double StartOffset { get; set; }
        public double EndOffset { get; set; }
        public AdditionalHorizontalElementType HorizontalAdditionalElementType { get; set; }

        public NoggingSettings NoggingSettings
        {
            get
            {
                // Built from this object with no block on first access, so reading this property
                // never returns null.
                if (_noggingSettings == null)
                {
                    _noggingSettings = new NoggingSettings(this, null);
                }

                return _noggingSettings;
            }
            set => _noggingSettings = value;
        }

        public List<AdditionalElementCreateData> NestedElements { get; set; }  
        private int _number = -1;
        #region Constructors

        public AdditionalElementCreateData()
        {
            SeatAsAdditionalElementInfo();
        }
        public AdditionalElementCreateData(NoggingSettings noggingSettings)
        {
            NoggingSettings = noggingSettings;
        }


        /// <inheritdoc />
        public AdditionalElementCreateData(AdditionalElementCreateData additionalHorElementSettings)  : base(additionalHorElementSettings)
        {
            
            // Copies this class's fields, including the source's settings reference and created
            // segment. The lines below replace those so the copy does not share them with the
            // source.
            CopyFieldsFrom(additionalHorElementSettings);
            // Gives this copy its own NoggingSettings instance, built from the source's Settings
            // and Block, so assigning this property on the copy does not affect the source.
            NoggingSettings = new NoggingSettings(additionalHorElementSettings.NoggingSettings.Settings, additionalHorElementSettings.NoggingSettings.Block);

            // Any exception from this step is discarded, so the copy is still returned if it
            // fails.
            try
            {
                SeatAsAdditionalElementInfo();
            }
            catch { }

            // The copy starts with no placed geometry or nested elements, so DeleteAllBeams on the
            // copy cannot remove the source's beams.
            CreatedSegment = null;
            NestedElements = null;
        }

        #endregion //Constructors

        public void InitAndSetCurve(Curve blockCenterCurve)
        {
            // The segment is created only once; later calls keep the same segment and only replace
            // its curve.
            if (CreatedSegment == null)
            {
                CreatedSegment = new FrameSegment(blockCenterCurve);
            }

            CreatedSegment.ProfileCurve.SetCurve(blockCenterCurve);
        }

        /// <summary>
        /// Length in vertical projection of vector from line to midpoint of nogging connected to the top plate.
        /// Positive result direction is from Measuring segment across studs to segment where the noggings are added
        /// </summary>
        /// <param name="frame"></param>
        /// <returns>Length of vector or 0 if there is no first array</returns>
        internal double GetMeasureToDeltaInVector(Document doc, TotalFrame frame)
        {
            
            double res = 0;
            // With no first array the result stays 0.
            if (NoggingSettings.Settings.Array1 != null)
            {
                res = TwoArrayNoggingsManager.GetMeasureToDeltaInVector(NoggingSettings.Settings.Array1, NoggingSettings.Block.Block, frame, doc);
            }

            return res;
        }

        public virtual void CopyFieldsFrom(AdditionalElementCreateData createData)
        {
            try
            {
                // Only fields of this type are read here. Private base-class fields are not
                // returned, so inherited state depends on the base copy constructor. Backing
                // fields of auto-properties are included, and reference values such as lists are
                // assigned, not cloned.
                FieldInfo[] dataDateTime = typeof(AdditionalElementCreateData)
                    .GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                foreach (FieldInfo field in dataDateTime)
                {
                    // The try block wraps the whole loop, so an exception on one field silently
                    // skips all the fields after it.
                    field.SetValue(this, field.GetValue(createData));
                }
            }
            catch{}
        }

        /// <summary>
        /// Vertical or Horizontal row, Rotation 90 or Array in row
        /// </summary>
        /// <returns></returns>
        public bool IsRowSituation()
        {
            return IsRowSituation(Rotate90, NoggingSettings.Settings.Array1.ArrayInRows);
        }
        public static bool IsRowSituation(bool rotate90, bool arrayInRow)
        {
            return false;
        }

        public static bool IsAdditionalElementRotationDisabled()
        {
            return GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame && GLOBAL_STATE.IsWoodTool();
        }

        public double GetDistanceFromMeasureSegment(double frameHostSlope, double layerThickness, double distanceFromMeasureSegment)
        {
            // Example: with a slope of 0.2 rad and a layer thickness of 0.1, heightOffset = 0.05 ·
            // tan(0.2) ≈ 0.0101. For a bottom-up array measured OnLayerTop, a distance of 1
            // becomes about 1.0101.
            if (IsOffsetTypeRecalculationNeeded(frameHostSlope, layerThickness))
            {
                double heightOffset = layerThickness / 2 * Math.Tan(frameHostSlope);
                if (ArrayFromTopBottomUtils.IsFromTop(NoggingSettings.Settings.Array1.ArrayDirection))
                {
                    // Arrays measured from the top flip the sign, so the correction points the
                    // other way along the slope.
                    heightOffset = -heightOffset;
                }

                var offsetType = NoggingSettings.Settings.Array1.OffsetMeasurementLevel;
                // Offset types other than OnLayerTop and OnLayerBottom fall through, and the
                // distance is returned unchanged.
                switch (offsetType)
                {
                    case ArrayNoggingOffsetType.OnLayerTop:

                        return distanceFromMeasureSegment + heightOffset;
                    case ArrayNoggingOffsetType.OnLayerBottom:
                        return distanceFromMeasureSegment - heightOffset;
                }
            }
            return distanceFromMeasureSegment;
        }

        public bool IsOffsetTypeRecalculationNeeded(double frameHostSlope, double layerThickness)
        {
            try
            {
                // A flat host, or a layer thickness of zero or less, needs no correction.
                if (!frameHostSlope.IsDoublesEqual(0) && layerThickness > 0)
                {
                    // From-top arrays check each segment beam's end rotation; other arrays check
                    // the start rotation. Correction is needed if either beam is not rotated by
                    // slope.
                    if (ArrayFromTopBottomUtils.IsFromTop(NoggingSettings.Settings.Array1.ArrayDirection))
                    {
                        return !BeamCreator.IsEndRotateBySlope(StartSegment.SegmentBeam) ||
                            !BeamCreator.IsEndRotateBySlope(EndSegment.SegmentBeam);
                    }
                    else
                    {
                        return !BeamCreator.IsStartRotateBySlope(StartSegment.SegmentBeam) ||
                            !BeamCreator.IsStartRotateBySlope(EndSegment.SegmentBeam);

                    }
                }
            }
            catch { }

            // Any exception, for example from a missing segment or array, also gives false.
            // GetDistanceFromMeasureSegment then returns the distance uncorrected.
            return false;
        }

        public void DeleteAllBeams(Document doc)
        {
            CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
            // Null nested entries, and entries without a created segment, are skipped.
            NestedElements?.ForEach(x => x?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc));
        }


        public List<FamilyInstance> GetAllBeams(Document doc, bool includeNested = true)
        {
            List<FamilyInstance> res = CreatedSegment?.ProfileCurve?.GetAllBeams(doc) ?? new List<FamilyInstance>();

            if (includeNested)
            {
                // Nested beams are taken from each nested segment's own GetAllBeams, not from its
                // profile curve.
                var nested = NestedElements?.SelectMany(x => x?.CreatedSegment?.GetAllBeams(doc) ?? new List<FamilyInstance>()).ToList();
                if (nested != null && nested.Any())
                {
                    // Nested beams come first, followed by this element's beams. When no nested
                    // beams are found, only this element's list is returned.
                    nested.AddRange(res);
                    return nested;
                }
            }
            return res;
        }

        public void RemoveNested(Document doc)
        {
             NestedElements?.ForEach(x => x?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc));
             // Clearing the list means a later DeleteAllBeams or GetAllBeams only touches this
             // element's own segment.
             NestedElements = null;
        }
    }
}
