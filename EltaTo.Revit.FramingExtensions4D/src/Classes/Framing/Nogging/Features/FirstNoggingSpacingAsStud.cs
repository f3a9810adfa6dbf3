/*
 * Adjusts the first row of a nogging array so that its offset and spacing follow the stud layout.
 * This applies only when the stud type uses single vertical noggings, AsStudSpacingAndOffset is
 * set and the array runs from the top or the bottom. When active, the offset becomes the distance
 * to the block center plus the array's side offset, and the first spacing is reduced by that
 * amount; otherwise the inputs pass through. The active state is fixed in the constructor.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{
    using System.Collections.Generic;
    using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
    using CollectionExtensions;
    using DataClasses;
    using Autodesk.Revit.DB;

    public class FirstNoggingSpacingAsStud
    {
        private NoggingsManager _nm;

        private Document _doc;

        private TotalFrame _frame;

        private double _standardSpacing;

        private bool _active;
        private ArrayNoggings _currentArray;

        public FirstNoggingSpacingAsStud(NoggingsManager nm, TotalFrame frame, Document doc, ArrayNoggings currentArray, double standardSpacing)
        {
            _currentArray = currentArray;
            SetStandardSpacing(standardSpacing);

            _nm = nm;
            _frame = frame;
            _doc = doc;
            // Computed once; later changes to the array direction or settings do not change this
            // instance.
            _active = IsActive(_nm, currentArray);
        }

        public void SetStandardSpacing(double standardSpacing)
        {
            _standardSpacing = standardSpacing;
        }

        /// <summary>
        /// Пересчитываем отступ от первого нога для нор с учетом смещения до середины блока.
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public double RecalculateOffset(double offset)
        {
            // When active, the incoming offset is ignored completely.
            if (_active)
            {
                return GetDistanceFromStartToBlockCenter() + _currentArray.AttachToSideAdditionalOffset;
            }

            return offset;
        }

        public double GetFirstSpacing(double standardOffset)
        {
            if (_active)
            {
                // Example: standardOffset 600, block center 45 and side offset 0 give a first
                // spacing of 555. When inactive, the stored standard spacing is returned, not the
                // argument.
                return standardOffset - RecalculateOffset(0);
            }

            return _standardSpacing;
        }

        private double GetDistanceFromStartToBlockCenter()
        {
            // Measures the configured block against the current layer width; only the center
            // distance is used.
            var cjda = new CustomJoinDimensionAnalyzer(_nm.Settings.Block.Block, _frame.GetCurrentLayerWidth(), _doc);
            double outerDist;
            double centerDist;
            cjda.GetDistanceFromCenter(_frame.CommonWallFrameInfo.FrameV.BottomToTop, _frame.CommonWallFrameInfo.FrameV.Normal, out outerDist, out centerDist);
            return centerDist;
        }

        /// <summary>
        /// Static form of the same test: zeroes the offset when the conditions in IsActive hold and
        /// otherwise returns it unchanged.
        /// </summary>
        public static double FixOffset(NoggingsManager nm, ArrayNoggings arrayNoggings, double offset)
        {
            if (IsActive(nm, arrayNoggings))
            {
                offset = 0;
            }

            return offset;
        }

        private static bool IsActive(NoggingsManager nm, ArrayNoggings currentArray)
        {
            return
                StudTypeUtilities.IsVerticalNoggingSingle(nm.Settings.Settings.StudsType)
                && currentArray.AsStudSpacingAndOffset
                && (ArrayFromTopBottomUtils.IsFromBottom(currentArray.ArrayDirection) || ArrayFromTopBottomUtils.IsFromTop(currentArray.ArrayDirection));
        }

        public bool IsActive()
        {
            return _active;
        }

        public double GetStandardSpacing()
        {
            return _standardSpacing;
        }

        /// <summary>
        /// Marks each first-row nogging: LEFT_SIDE is true for arrays from the bottom and
        /// RIGHT_SIDE is true for arrays from the top. A null list or null entries are skipped.
        /// </summary>
        public void FirstRowAdded(List<HorizontalFrameSegment> noggings)
        {
            if (_active && noggings != null)
            {
                noggings.ForEachExt(nog =>
                {
                    nog?.SetSetting(GLOBAL_PARAMETERS.LEFT_SIDE, ArrayFromTopBottomUtils.IsFromBottom(_currentArray.ArrayDirection));
                    nog?.SetSetting(GLOBAL_PARAMETERS.RIGHT_SIDE, ArrayFromTopBottomUtils.IsFromTop(_currentArray.ArrayDirection));
                });
            }
        }
    }
}
