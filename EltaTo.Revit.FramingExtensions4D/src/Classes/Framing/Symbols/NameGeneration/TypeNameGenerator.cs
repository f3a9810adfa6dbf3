/*
 * Builds metal framing type names from a source family type and the current layer width, in a
 * metric and an imperial format. Each generator takes a plate-or-stud letter from the source's
 * name, a depth from the layer width and flange values from the source, then joins them. Only the
 * metric generator returns a nonzero adjusted depth through finalTypeD, which the caller writes
 * into the new type's "d" parameter.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
  public class MetalMetricTypeNameGenerator : ITypeNameGenerator
  {
    /// <summary>
    /// For example, a source named "U..." with bf 50 mm and tf 0.6 mm on a 100 mm layer gives "U" +
    /// "104" + "50" + "-" + "6", so "U10450-6".
    /// </summary>
    public string Generate(FamilySymbol source, double currentLayerWidth, out  double finalTypeD)
    {
      string plateOrStudCode = GetPlateOrStudCode(source);
      string d = GetD(currentLayerWidth, IsPlate(plateOrStudCode, source), out finalTypeD);
      string bf = GetBf(source);
      string tf = GetTf(source);

      return $"{plateOrStudCode}{d}{bf}-{tf}";
    }

    /// <summary>
    /// If the name has no leading letter, the plate test falls back to
    /// BeamCreator.IsPlateForFormulas. If it has one, only U, in either case, counts as a plate.
    /// </summary>
    private bool IsPlate(string plateOrStudCode, Element element)
    {
      if (string.IsNullOrWhiteSpace(plateOrStudCode))
      {
        return BeamCreator.IsPlateForFormulas(element);
      }

      return plateOrStudCode.ToUpper() == "U";
    }

    private string GetTf(FamilySymbol source)
    {
      // tf is written in tenths of a millimetre, rounded half away from zero, so 0.6 mm gives "6".
      var tf = (int) Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(FramingBeamUtils.GetTF(source)) * 10, MidpointRounding.AwayFromZero);
      return tf.ToString();
    }

    private string GetBf(FamilySymbol source)
    {
      var bf = (int)Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(FramingBeamUtils.GetBf(source)), MidpointRounding.AwayFromZero);
      return bf.ToString();
    }



    private string GetPlateOrStudCode(FamilySymbol source)
    {
      char firstChar = source.Name.FirstOrDefault();
      if (Char.IsLetter(firstChar))
      {
        return firstChar.ToString();
      }

      return string.Empty;
    }

    /// <summary>
    /// Plates gain 4 mm up to 100 mm, 5 mm up to 300 mm and 6 mm above that; studs keep the width.
    /// finalTypeD is the unrounded sum, while the name uses it rounded half away from zero. For
    /// example, a 120.5 mm plate becomes 125.5 mm and the name part "126".
    /// </summary>
    private string GetD(double currentLayerWidth, bool isPlate, out double finalTypeD)
    {
      int firstRuleValue = 100;
      int secondRuleValue = 300;
      double widthMilimeters = MyUnit.ConvertFromInternalUnitsToMillimeters(currentLayerWidth);
      double d = widthMilimeters;
      if (isPlate)
      {
        if (DoubleUtilities.IsLessOrEqual(widthMilimeters, firstRuleValue))
        {
          d = d + 4;
        }
        else if (DoubleUtilities.IsLessOrEqual(widthMilimeters, secondRuleValue))
        {
          d = d + 5;
        }
        else
        {
          d = d + 6;
        }
      }

      var finalD = (int) Math.Round(d, MidpointRounding.AwayFromZero);
      finalTypeD = MyUnit.ConvertToInternalUnitsMillimeters(d);
      return finalD.ToString();
    }
  }

  public class MetalImperialTypeNameGenerator : ITypeNameGenerator
  {
    /// <summary>
    /// The order here is depth, letter, bf, then the FmMis value. For example, a 3.625 in layer, a
    /// name with T and no S, and a 1.25 in bf give "362T125-" followed by that value.
    /// </summary>
    public string Generate(FamilySymbol source, double currentLayerWidth, out double finalTypeD)
    {
      finalTypeD = 0;
      string plateOrStudCode = GetPlateOrStudCode(source);
      string d = GetD(currentLayerWidth);
      string bf = GetBf(source);
      string fmRoundedMills = GetFmMills(source);

      return $"{d}{plateOrStudCode}{bf}-{fmRoundedMills}";
    }

    private string GetFmMills(FamilySymbol source)
    {
      return FramingBeamUtils.GetFmMis(source);
    }

    private string GetBf(FamilySymbol source)
    {
      var bf = (int)Math.Floor(Round(MyUnit.ConvertFromInternalUnitsToDecimalInches(FramingBeamUtils.GetBf(source))) * 100.0);
      return bf.ToString();
    }

    private string GetPlateOrStudCode(FamilySymbol source)
    {
      string plateOrStudCode = "S";
      // Defaults to S. It is T only when the name contains an uppercase T and no uppercase S.
      if (source.Name.Contains("T") && !source.Name.Contains("S"))
      {
        plateOrStudCode = "T";
      }

      return plateOrStudCode.ToString();
    }

    /// <summary>
    /// Inches are rounded to three decimals, multiplied by 100 and cut down by Math.Floor, so 3.625
    /// in gives "362".
    /// </summary>
    private string GetD(double currentLayerWidth)
    {
      var d = (int) Math.Floor(Round(MyUnit.ConvertFromInternalUnitsToDecimalInches(currentLayerWidth)) * 100.0);

      return d.ToString();
    }

    private static Double Round(Double value)
    {
      return Math.Round(value, 3);
    }
  }
}
