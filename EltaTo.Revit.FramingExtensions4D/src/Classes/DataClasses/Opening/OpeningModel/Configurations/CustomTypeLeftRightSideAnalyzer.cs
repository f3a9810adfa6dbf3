using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The sizes of the trimmers of an opening's sides, laid out along the frame from the
    /// opening's edge, for the framed layer's width.
    /// </summary>
    public class CustomTypeLeftRightSideAnalyzer
    {
        private readonly CustomTrimmerType _customType;
        private readonly double _currentLayerWidth;
        private readonly Document _doc;
        private readonly FrameVectorBase _frameVectors;
        private readonly IFamilySymbolAndDimensionDataProvider _familySymbolAndDimensionProvider;

        public CustomTypeLeftRightSideAnalyzer(CustomTrimmerType customType, double currentLayerWidth, Document doc,
            FrameVectorBase frameVectors, IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider)
        {
            _customType = customType;
            _currentLayerWidth = currentLayerWidth;
            _doc = doc;
            _frameVectors = frameVectors;
            _familySymbolAndDimensionProvider = familySymbolAndDimensionProvider;
        }

        /// <summary>
        /// The width the left side's trimmers take along the frame, their spacing included.
        /// </summary>
        public double GetWidthLeft()
        {
            var analyzer = new CustomJoinDimensionAnalyzer(_customType?.GetCustomConnection(true), _currentLayerWidth, _doc,
                _familySymbolAndDimensionProvider);
            return analyzer.GetCustomDimension(_frameVectors.LeftToRight.Negate(), _frameVectors.Normal);
        }
    }
}
