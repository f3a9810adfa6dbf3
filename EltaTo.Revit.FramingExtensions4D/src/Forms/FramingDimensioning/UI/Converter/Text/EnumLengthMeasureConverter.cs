/*
 * Builds the localized label for a measure side in a WPF multi-binding. Convert parses the side
 * from the first value and reads the measurement type, view type and rule wrapper from the next
 * three. It settles two special cases first: a wall rule that is not point based measured at
 * Center, and a length position in the point-based plain view. Otherwise the measurement type
 * picks HorizontalConvert or VerticalConvert from _textConvertionMap, and each looks the side up
 * in its own dictionary and passes the point-based flag to that side's provider; types outside the
 * map fall back to EnumFlagStringConverter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Text
{
    public class EnumLengthMeasureConverter : IMultiValueConverter
    {
        /// <summary>
        /// Side labels used by measurement types routed through HorizontalConvert, such as Height,
        /// with top and bottom edges and ref. planes.
        /// </summary>
        Dictionary<MeasureSide, IValueProvider<bool, string>> _horizontalConverter = null;
        /// <summary>
        /// Side labels used by VerticalConvert, with left and right edges and ref. planes in place
        /// of top and bottom.
        /// </summary>
        Dictionary<MeasureSide, IValueProvider<bool, string>> _verticalConverter = null;
        /// <summary>
        /// Maps a measurement type to the lookup that words its side; a type with no entry here
        /// goes to the flag converter in Convert.
        /// </summary>
        Dictionary<MeasurementType, Func<MeasureSide, bool, string>> _textConvertionMap = null;


        /// <summary>
        /// Fallback that turns the side itself into text when the measurement type has no entry in
        /// _textConvertionMap.
        /// </summary>
        private readonly IValueConverter _enumFalgConverter = null;
        public EnumLengthMeasureConverter()
        {
            _enumFalgConverter = new EnumFlagStringConverter();
            Initialize();
        }
        /// <summary>
        /// Rebuilds all three dictionaries, reading each label through the localization lookup when
        /// it runs. Both side dictionaries must be filled before _textConvertionMap is used,
        /// because its delegates index them; the constructor calls this after creating the flag
        /// converter.
        /// </summary>
        public void Initialize()
        {
            // Center and ModelLine are built from two strings, so their text can depend on the
            // point-based flag; the other entries take one string. A side missing here, such as
            // LeftEdge, makes HorizontalConvert throw KeyNotFoundException.
            _horizontalConverter = new Dictionary<MeasureSide, IValueProvider<bool, string>>()
            {
                { MeasureSide.BottomEdge, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelBottomEdge","Bottom Edge."))},
                { MeasureSide.TopEdge, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelTopEdge", "Top Edge.")) },                
                { MeasureSide.Center, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelLocationPoint", "Location Point."), Ac.Mui.Localization.GetString("labelLocationLine", "Location Line.")) },
                { MeasureSide.ModelLine, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelModelLines", "Model Lines."), Ac.Mui.Localization.GetString("labelModelLines", "Model Lines.")) },

                { MeasureSide.AllEdges, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelBottomAndTopEdges", "Bottom and Top Edges."))},
                { MeasureSide.SolidFaceEdge, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelSolidFaceEdge", "Solid Face Edge."))},
                { MeasureSide.OpenFaceEdge, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelOpenFaceEdge", "Open Face Edge."))},
                
                { MeasureSide.RefPlanes, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelBottomAndTopRefPlanes", "Bottom and Top Ref. Planes."))},
                { MeasureSide.Bottom, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelBottomRefPlane", "Bottom Ref. Plane."))},
                { MeasureSide.Top, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelTopRefPlane", "Top Ref. Plane."))},               
                { MeasureSide.LengthCenter, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelCenterRefPlane", "Center Ref. Plane."))},
                { MeasureSide.Sdim, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelSdimRefPlanes", "Sdim Ref. Planes."))},

                { MeasureSide.RebarCenterline, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelRebarCenter", "Rebar Center."))},
                {  MeasureSide.WallFinishFaceExterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString( "labelWallFinishFaceExterior"))},
                { MeasureSide.WallFinishFaceInterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString( "labelWallFinishFaceInterior"))},
                { MeasureSide.WallCoreFaceExterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelWallCoreFaceExterior"))},
                { MeasureSide.WallCoreFaceInterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString( "labelWallCoreFaceInterior"))},
                { MeasureSide.WallCoreCenterline, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelWallCoreCenterline"))},
            };

            // A side missing here, such as TopEdge or Bottom, makes VerticalConvert throw
            // KeyNotFoundException.
            _verticalConverter = new Dictionary<MeasureSide, IValueProvider<bool, string>>()
            {
                { MeasureSide.LeftEdge, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelLeftEdge", "Left Edge."))},
                { MeasureSide.RightEdge, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelRightEdge", "Right Edge"))},                
                { MeasureSide.Center, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelLocationPoint", "Location Point."), Ac.Mui.Localization.GetString("labelLocationLine", "Location Line.")) },
                { MeasureSide.ModelLine, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelModelLines", "Model Lines."), Ac.Mui.Localization.GetString("labelModelLines", "Model Lines.")) },
                
                { MeasureSide.AllEdges, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelLeftAndRightEdges", "Left and Right Edges."))},
                { MeasureSide.SolidFaceEdge, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelSolidFaceEdge", "Solid Face Edge."))},
                { MeasureSide.OpenFaceEdge, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelOpenFaceEdge", "Open Face Edge."))},
                
                { MeasureSide.RefPlanes, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelLeftAndRightRefPlanes", "Left and Right Ref. Planes."))},
                { MeasureSide.Left, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelLeftRefPlane", "Left Ref. Plane."))},
                { MeasureSide.Right, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelRightRefPlane", "Right Ref. Plane."))},               
                { MeasureSide.LengthCenter, new QuickProviderByBool<string>(  Ac.Mui.Localization.GetString("labelCenterRefPlanes", "Center Ref. Planes."))},
                { MeasureSide.Sdim, new QuickProviderByBool<string>( Ac.Mui.Localization.GetString("labelSdimRefPlanes", "Sdim Ref. Planes."))},

                { MeasureSide.RebarCenterline, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelRebarCenter", "Rebar Center."))},
                { MeasureSide.WallFinishFaceExterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString( "labelWallFinishFaceExterior"))},
                { MeasureSide.WallFinishFaceInterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString( "labelWallFinishFaceInterior"))},
                { MeasureSide.WallCoreFaceExterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelWallCoreFaceExterior"))},
                { MeasureSide.WallCoreFaceInterior, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString( "labelWallCoreFaceInterior"))},
                { MeasureSide.WallCoreCenterline, new QuickProviderByBool<string>(Ac.Mui.Localization.GetString("labelWallCoreCenterline"))},
            };

            // Height and InteropertyLengthPosition take the horizontal wording; WidthPosition,
            // LengthPosition and DiagonalTotal take the vertical one. For example Height with
            // TopEdge gives the localized Top Edge label, while WidthPosition with TopEdge throws.
            _textConvertionMap = new Dictionary<MeasurementType, Func<MeasureSide, bool, string>>()
            {
                { MeasurementType.Height, HorizontalConvert  },
                { MeasurementType.WidthPosition, VerticalConvert  },
                { MeasurementType.LengthPosition, VerticalConvert  },
                { MeasurementType.InteropertyLengthPosition, HorizontalConvert  },
                { MeasurementType.DiagonalTotal, VerticalConvert  }
            };
        }

        /// <summary>
        /// values must hold, in order, the side, a MeasurementType, an ElementViewType and a
        /// MeasureRuleWrapper; the casts throw if the order or types differ, and a null first value
        /// fails on ToString.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing works on the side's text, so both an enum value and its name are accepted;
            // text that does not parse yields an empty label instead of an exception.
            if (!Enum.TryParse<MeasureSide>(values[0].ToString(), out var side))
            {
                return "";
            }
            var measurmentType = (MeasurementType)values[1];
            var viewType = (ElementViewType)values[2];
            var rule = ((MeasureRuleWrapper)values[3]).Model;

            // A point-based column rule counts as not point based, so its providers receive false
            // just as a curve-based rule's do.
            var isColumn = rule.IsColumnCategory();
            var isPointBased = rule.IsPointBased && isColumn == false;

            if (!isPointBased)
            {
                // For such a wall, Center is worded as the wall center line whatever the
                // measurement type, ahead of every map lookup.
                if (CategoryUtils.IsCategoryOneOf(rule.Category, new[] { BuiltInCategory.OST_Walls }) && side == MeasureSide.Center)
                {
                    return Ac.Mui.Localization.GetString("labelWallCenterLine");
                }
            }

            // In the point-based plain view a length position is worded as a height, ahead of the
            // map.
            if (measurmentType == MeasurementType.LengthPosition && viewType == ElementViewType.PointBasedPlain)
            {
                return _textConvertionMap[MeasurementType.Height].Invoke(side, isPointBased);
            }

            // ContainsKey guards only the measurement type; the side lookup inside the chosen
            // delegate can still throw.
            if (_textConvertionMap.ContainsKey(measurmentType))
            {
                return _textConvertionMap[measurmentType].Invoke(side, isPointBased);
            }

            // The parsed side is boxed and handed to the flag converter with the caller's target
            // type, parameter and culture, and its result is returned unchanged.
            return _enumFalgConverter.Convert(side, targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Both helpers index their dictionary by side and pass the point-based flag to that
        /// entry's Provide.
        /// </summary>
        private string HorizontalConvert(MeasureSide side, bool isPointBased) => _horizontalConverter[side].Provide(isPointBased);

        private string VerticalConvert(MeasureSide side, bool isPointBased) => _verticalConverter[side].Provide(isPointBased);
    }
}
