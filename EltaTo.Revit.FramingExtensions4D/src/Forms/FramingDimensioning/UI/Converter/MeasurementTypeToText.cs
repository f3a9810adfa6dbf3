/*
 * Turns a MeasurementType into a localized caption for display. It derives from MarkupExtension
 * and returns itself from ProvideValue, so XAML can create it inline without a resource entry.
 * Converting back is not supported.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
  public class MeasurementTypeToText : MarkupExtension, IValueConverter
  {
    /// <summary>
    /// NoInlining keeps the JIT from inlining this method into its callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A value that is not a MeasurementType, including null, is treated as Vertical.
      MeasurementType measurementType = (value is MeasurementType type) ? type : MeasurementType.Vertical;
      // Each case passes a resource key together with an English caption. The default label shares
      // the Vertical branch, so an undefined enum number also gets the vertical caption.
      // TotalDiagonal and Diagonal use different keys but the same English text.
      switch (measurementType)
      {
        default:
        case MeasurementType.Vertical:
          return Ac.Mui.Localization.GetString("globalCaptionVerticalDimensions", "Vertical Dimensions.");
        case MeasurementType.Horizontal:
          return Ac.Mui.Localization.GetString("globalCaptionHorizontalDimensions", "Horizontal Dimensions.");
        case MeasurementType.TotalDiagonal:
          return Ac.Mui.Localization.GetString("globalCaptionTotalDiagonalDimension", "Diagonal Dimensions.");
        case MeasurementType.DiagonalAcross:
          return Ac.Mui.Localization.GetString("globalCaptionDiagonalAcrossDimensions", "Diagonal Across Dimensions.");
        case MeasurementType.Diagonal:
          return Ac.Mui.Localization.GetString("globalCaptionDiagonalDimensions", "Diagonal Dimensions.");
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      => throw new NotImplementedException();

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
  }
}
