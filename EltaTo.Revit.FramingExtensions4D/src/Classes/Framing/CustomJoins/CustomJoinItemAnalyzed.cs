/*
 * Data holders for custom-join analysis. CustomJoinItemAnalyzed pairs a join item with its family
 * symbol and two translations. CustomJoinFramer projects one translation to place the beam and
 * passes the other through. The translation classes keep center, start and end offsets, and the
 * rotated subclass derives start and end from the center and classifies its axis as external,
 * internal or center.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Serializable result for one item, with its position counters.
    /// </summary>
    [Serializable]
    public class CustomJoinItemAnalyzed
    {
        private CustomJoinItemWithType _item;
        private FamilySymbolAndDimensionData _symbol;
        
        private XYZ _previousZero;
        private XYZ _previousEnd;
        private XYZ _translationFromZeroXAxis;
        private XYZ _translationFromXAxisToYAxis;

        public int Index { get; set; }
        public int GroupIndex { get; set; }
        public int IndexInGroup { get; set; }

        public XYZ TranslationFromZeroXAxis
        {
            get => _translationFromZeroXAxis;
            set=> _translationFromZeroXAxis=value;
        }
        
        public XYZ TranslationFromXAxisToYAxis
        {
            get => _translationFromXAxisToYAxis;
            set => _translationFromXAxisToYAxis = value;
        }

        public FamilySymbolAndDimensionData Symbol
        {
            get => _symbol;
            set => _symbol = value;
        }

        public CustomJoinItemWithType Item
        {
            get => _item;
            set => _item = value;
        }

        /// <summary>
        /// Defaults to Center until set.
        /// </summary>
        public JoinItemRotatedPositionType IsExternalInternal { get; set; } = JoinItemRotatedPositionType.Center;
    }

    public class RotatedYCustomJoinItemTranslations : CustomJoinItemTranslations
    {
        public JoinItemRotatedPositionType RotatedPosition { get; set; }

        public JoinItemRotatedPositionType  IsExternalInternal { get; set; }= JoinItemRotatedPositionType.Center;

        public RotatedYCustomJoinItemTranslations(JoinItemRotatedPositionType rotatedPosition)
        {
            RotatedPosition = rotatedPosition;
        }
        public RotatedYCustomJoinItemTranslations()
        {
        }

        /// <summary>
        /// Example: center (0,0,0), dimensionInYAxis 2 and direction (1,0,0) give end (1,0,0) and
        /// start (-1,0,0). Set TranslationToCenter first, because a later change to it does not
        /// update these two.
        /// </summary>
        public void SetStartEndFromCenter(double dimensionInYAxis, XYZ startToEndDirection)
        {
            TranslationToEnd = TranslationToCenter + startToEndDirection * (dimensionInYAxis / 2);
            TranslationToStart = TranslationToCenter - startToEndDirection * (dimensionInYAxis / 2);
        }

        /// <summary>
        /// Moves all three points together, keeping the start-to-end span unchanged.
        /// </summary>
        public void SetDelta(XYZ delta)
        {
            TranslationToCenter += delta;
            TranslationToEnd += delta;
            TranslationToStart += delta;
        }

        /// <summary>
        /// Same direction gives External and reversed gives Internal. Any other direction, such as
        /// a perpendicular one, gives Center. Equality follows VectorUtils.IsVectorsEqual.
        /// </summary>
        public void SetIsExternalInternal(XYZ externalAxis, XYZ usedAxis)
        {
            if (VectorUtils.IsVectorsEqual(externalAxis, usedAxis))
            {
                IsExternalInternal = JoinItemRotatedPositionType.External;
            }
            else if (VectorUtils.IsVectorsEqual(externalAxis.Negate(), usedAxis))
            {
                IsExternalInternal = JoinItemRotatedPositionType.Internal;
            }
            else
            {
                IsExternalInternal = JoinItemRotatedPositionType.Center;
            }
        }
    }

    public class CustomJoinItemTranslations
    {
        /// <summary>
        /// Public fields that start at zero.
        /// </summary>
        public XYZ TranslationToCenter = XYZ.Zero;
        public XYZ TranslationToStart = XYZ.Zero;
        public XYZ TranslationToEnd = XYZ.Zero;

        public CustomJoinItemTranslations()
        {
        }
    }
}
