/*
 * Holds the user settings of a bracing group and turns them into the distances used when placing
 * braces. Most members are plain stored flags and values whose defaults come from field
 * initializers, and two getters derive cached defaults on first read. GetSpacing picks its formula
 * by SpacingType. GetSpacing, GetOffset and the join-offset method all rescale by the host slope
 * only when RotateBySlope is off.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using System;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupSettings : CommonTypeInfoBase
    {
        /// <summary>
        /// These four public fields are left out of XML serialization, and no constructor sets
        /// them, so after deserialization they hold zero.
        /// </summary>
        [XmlIgnore]
        public double StartOffset;
        [XmlIgnore]
        public double EndOffset;
        [XmlIgnore]
        public double StartSpacing;
        [XmlIgnore]
        public double EndSpacing;

        private bool _deleteGroup;
        private bool _buildInPlace;
        /// <summary>
        /// The default mode is MaximalSpacing, in which Spacing works as an upper bound rather than
        /// an exact distance.
        /// </summary>
        private BraceGroupSpacingType _bsaSampingType = BraceGroupSpacingType.MaximalSpacing;
        private double _spacing = 1.96850394;

        private double _angle = 0.7853981634;

        private int _fixedCount = 2;

        private CommonTypeInfoBase _horizontalType;

        /// <summary>
        /// Nullable so the getter can tell a value that was never set from an explicit one, and
        /// derive a default in the first case.
        /// </summary>
        private double? _offsetForTwoDiagonalBracesJoin;

        private bool _addBridgingNogging;

        private double _offset;

        private BraceAddPossiton _addToSide = BraceAddPossiton.ToCenter;

        private BridgingCutType _cutStuds = BridgingCutType.NoCut;

        private BridgingCutType _cutStudsHorizontal = BridgingCutType.NoCut;

        private bool _addEverySecondHorizontal;

        private bool _everySecondHorizontalStartsFromEvenNumber;
        private bool _addHorizontalAsInvisible;

        private bool _addDiagonalBracing = true;

        private bool _addLastDiagonal;

        private bool _automaticallyRotateStuds;

        private bool _rotateBySlope = true;

        #region ForAllCheckboxes


        private bool _measureFromBottomPlateAxis;
        private bool _keepSameAngle;

        #endregion
        #region Ctors

        /// <summary>
        /// Only GroupName is set here; every other setting takes its field initializer.
        /// </summary>
        public BraceGroupSettings() : base()
        {
            GroupName = "Bracing Group";
        }

        
        #endregion
        #region Props

        public bool DeleteGroup
        {
            get => _deleteGroup;
            set => _deleteGroup = value;
        }

        public bool BuildInPlace
        {
            get => _buildInPlace;
            set => _buildInPlace = value;
        }

        public BraceGroupSpacingType SpacingType
        {
            get => _bsaSampingType;
            set => _bsaSampingType = value;
        }

        public double Spacing
        {
            get => _spacing;
            set => _spacing = value;
        }

        public double Angle
        {
            get => _angle;
            set => _angle = value;
        }

       


        public int FixedCount
        {
            get => _fixedCount;
            set => _fixedCount = value;
        }

    

        public BraceAddPossiton AddToSide
        {
            get => _addToSide;
            set => _addToSide = value;
        }

        public bool AddBridgingNogging
        {
            get => _addBridgingNogging;
            set => _addBridgingNogging = value;
        }

        public double Offset
        {
            get => _offset;
            set => _offset = value;
        }

        /// <summary>
        /// On the first read while the field is unset, the value is taken from Offset and doubled
        /// when AddBridgingNogging is on, so Offset 0.1 gives 0.2. The result is then stored, so
        /// later changes to Offset or AddBridgingNogging no longer affect it until null is assigned
        /// again.
        /// </summary>
        public double? OffsetForTwoDiagonalBracesJoin
        {
            get
            {
                if (_offsetForTwoDiagonalBracesJoin == null)
                {
                    _offsetForTwoDiagonalBracesJoin = Offset;
                    if (AddBridgingNogging)
                    {
                        _offsetForTwoDiagonalBracesJoin *= 2;
                    }
                }
                return _offsetForTwoDiagonalBracesJoin;
            }
            set => _offsetForTwoDiagonalBracesJoin = value;
        }

        /// <summary>
        /// Created on first read as a CommonTypeInfoBase built from this object, so reading it
        /// never returns null; assigning null makes the next read create a fresh one.
        /// </summary>
        public CommonTypeInfoBase HorizontalType
        {
            get
            {
                if (_horizontalType == null)
                {
                    _horizontalType = new CommonTypeInfoBase(this);
                }
                return _horizontalType;
            }
            set => _horizontalType = value;
        }
        
        public bool AddDiagonalBracing
        {
            get => _addDiagonalBracing;
            set => _addDiagonalBracing = value;
        }


        public bool RotateBySlope
        {
            get => _rotateBySlope;
            set => _rotateBySlope = value;
        }

       
      
        public BridgingCutType CutStuds
        {
            get => _cutStuds;
            set => _cutStuds = value;
        }

       
        
        public BridgingCutType CutStudsHorizontal
        {
            get => _cutStudsHorizontal;
            set => _cutStudsHorizontal = value;
        }

        public bool AddEverySecondHorizontal
        {
            get => _addEverySecondHorizontal;
            set => _addEverySecondHorizontal = value;
        }

        public bool EverySecondHorizontalStartsFromEvenNumber
        {
            get => _everySecondHorizontalStartsFromEvenNumber;
            set => _everySecondHorizontalStartsFromEvenNumber = value;

        }

        public bool AddHorizontalAsInvisible
        {
            get => _addHorizontalAsInvisible;
            set => _addHorizontalAsInvisible = value;

        }

        public bool AddLastDiagonal
        {
            get => _addLastDiagonal;
            set => _addLastDiagonal = value;
        }

        public bool AutomaticallyRotateStuds
        {
            get => _automaticallyRotateStuds;
            set => _automaticallyRotateStuds = value;
        }

        public bool MeasureFromBottomPlateAxis
        {
            get => _measureFromBottomPlateAxis;
            set => _measureFromBottomPlateAxis = value;
        }



        #region keep same angle
        public bool KeepSameAngle
        {
            get => _keepSameAngle;
            set => _keepSameAngle = value;
        }

        #endregion

        #endregion

      

        /// <summary>
        /// Returns the distance between braces along a run of the given length, chosen by
        /// SpacingType. When RotateBySlope is off, the length is first divided by SafeCos of the
        /// host slope.
        /// </summary>
        public double GetSpacing(double length, double distanceBetweenLines, double frameHostSlope)
        {
            if (!RotateBySlope)
            {
                length /= Utilities.DoubleUtilities.SafeCos(frameHostSlope);
            }
            // Splits the run into equal bays, so length 6 with FixedCount 2 gives 3. A FixedCount
            // of zero makes the double division give infinity.
            if (SpacingType == BraceGroupSpacingType.FixedNumberCalculatedSpacing)
            {
                return length / FixedCount;
            }
            if (SpacingType == BraceGroupSpacingType.MaximalSpacing)
            {
                // A run shorter than Spacing becomes a single bay of its full length.
                if (length < Spacing)
                {
                    return length;
                }

                // Otherwise the bay count is rounded up so that no bay is longer than Spacing:
                // length 5 with Spacing 2 gives 2.5, rounded up to 3 bays of about 1.667.
                var count = length / Spacing;
                
                return length / Math.Ceiling(count);
            }

            // Spacing comes from the brace angle, tan(Angle) times the distance between the lines,
            // plus room for the join. That room is twice the slope-adjusted Offset with bridging
            // nogging, and the join offset otherwise. For example, tangent 1, distance 2 and
            // Offset 0.1 with nogging give 2.2.
            if (SpacingType == BraceGroupSpacingType.FixedAngle)
            {
                var spacing = Math.Tan(Angle) * distanceBetweenLines;
                if (AddBridgingNogging)
                {
                    spacing += 2 * GetOffset(frameHostSlope);
                }
                else
                {
                    spacing += GetOffsetOffsetForTwoDiagonalBracesJoin(frameHostSlope);
                }
                return spacing;
            }

            // FixedSpacing, FixedNumber and any other mode fall through to the plain Spacing
            // value, scaled by the slope only when RotateBySlope is off.
            if (!RotateBySlope)
            {
                return Spacing / Utilities.DoubleUtilities.SafeCos(frameHostSlope);
            }
            return Spacing;
        }

        /// <summary>
        /// Gives Offset as measured along a sloped host: unchanged when RotateBySlope is on,
        /// otherwise divided by SafeCos of the slope.
        /// </summary>
        public double GetOffset(double frameHostSlope)
        {
            if (!RotateBySlope)
            {
                return Offset / Utilities.DoubleUtilities.SafeCos(frameHostSlope);
            }
            return Offset;
        }

        /// <summary>
        /// Applies the same slope scaling to OffsetForTwoDiagonalBracesJoin. Reading .Value relies
        /// on that getter filling in a default whenever the field is null.
        /// </summary>
        public double GetOffsetOffsetForTwoDiagonalBracesJoin(double frameHostSlope)
        {
            if (!RotateBySlope)
            {
                return OffsetForTwoDiagonalBracesJoin.Value / Utilities.DoubleUtilities.SafeCos(frameHostSlope);
            }
            return OffsetForTwoDiagonalBracesJoin.Value;
        }

        /// <summary>
        /// With ToCenterSided, side index 1 maps to the external side and any other index maps to
        /// the internal side; every other AddToSide value is returned unchanged.
        /// </summary>
        internal BraceAddPossiton GetAddToSide(int sideIndex)
        {
            if (AddToSide == BraceAddPossiton.ToCenterSided)
            {
                if (sideIndex == 1)
                {
                    return BraceAddPossiton.ToExternalSide;
                }
                return BraceAddPossiton.ToInternalSide;
            }
            return AddToSide;
        }
    }
}
