/*
 * Keeps, for each family name, a list of dimension sets (width, height, bf, tf) recorded as
 * missing. Sets are compared field by field with DoubleUtilities.IsDoublesEqual. AddToCache checks
 * IsInCache first, so an equal set is stored only once per family, while the same set under
 * another family name is stored separately.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
  public class MissingTypesCreateByDepthCache
  {
    private readonly Dictionary<string, List<MissingData>> _cache;

    /// <summary>
    /// Two entries are equal only when all four values compare equal. An entry whose bf and tf were
    /// left at 0 matches only other entries with zero bf and tf.
    /// </summary>
    public class MissingData
    {
      public double Width { get; set; }
      public double Height { get; set; }
      public double Bf { get; set; }
      public double Tf { get; set; }

      public MissingData(double width, double height, double bf, double tf)
      {
        Width = width;
        Height = height;
        Bf = bf;
        Tf = tf;
      }

      public bool IsEqual(double width, double height, double bf, double tf)
      {
        return DoubleUtilities.IsDoublesEqual(Width, width) &&
               DoubleUtilities.IsDoublesEqual(Height, height) && DoubleUtilities.IsDoublesEqual(Bf, bf) &&
               DoubleUtilities.IsDoublesEqual(Tf, tf);
      }

      public bool IsEqual(MissingData data)
      {
        return IsEqual(data.Width, data.Height, data.Bf, data.Tf);
      }
    }

    public MissingTypesCreateByDepthCache()
    {
      _cache = new Dictionary<string, List<MissingData>>();
    }

    public void AddToCache(string familyName, MissingData data)
    {
      if (!IsInCache(familyName, data))
      {
        if (_cache.ContainsKey(familyName))
        {
          _cache[familyName].Add(data);
        }
        else
        {
          _cache.Add(familyName, new List<MissingData>{data});
        }
      }
    }

    /// <summary>
    /// An unknown family name returns false instead of throwing.
    /// </summary>
    public bool IsInCache(string familyName, MissingData data)
    {
      return _cache.ContainsKey(familyName) && _cache[familyName].Any(d => d.IsEqual(data));
    }
  }
}
