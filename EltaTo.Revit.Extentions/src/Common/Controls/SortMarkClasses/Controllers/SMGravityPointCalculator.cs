/*
 * Turns a Revit element into a text key describing its geometry: the offset between its center and
 * its first gravity point, followed by its volume. Compute calls Calculate, which finds a center
 * through a chain of fallbacks and then asks the GravityPointManager, bound to the UI application
 * in the constructor, for gravity points. Any exception, missing center or missing gravity point
 * makes Calculate return null. In that case Compute returns only the rounded volume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;
using EltaTo.Geometry.Extensions;
using EltaTo.Revit.Extentions.GravityPoint;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
  public class SMGravityPointCalculator : ISMGravityPointCalculator
  {
    private DocumentContainer _docH;
    private readonly GravityPointManager _gravityPointManager;
    private string _empty = "0;0;0;0";
    /// <summary>
    /// Decimal places for the offset coordinates; SetValueConversionAccuracy changes it and returns
    /// this for chaining. Volume always uses _accuracyVolume.
    /// </summary>
    private int _accuracy = 4;
    private int _accuracyVolume = 6;
      
    public SMGravityPointCalculator(DocumentContainer docH)
    {
      _docH = docH;
      _gravityPointManager = new GravityPointManager()
        .SetRevitUIApplication(docH.UiApp);
    }

    public SMGravityPointCalculator SetValueConversionAccuracy(int accuracy)
    {
      _accuracy = accuracy;
      return this;
    }

    public string Compute(Element e)
    {
      XYZ p = Calculate(e);
      if (p == null)
        return Math.Round(VolumeUtils.GetElementVolume(e), _accuracyVolume).ToString();

      // Fields are joined by colons and formatted with the current culture. With accuracy 4, an X
      // of 1.234567 becomes 1.2346. Math.Round here rounds midpoints to even.
      return $"{Math.Round(p.X, _accuracy)}:{Math.Round(p.Y, _accuracy)}:{Math.Round(p.Z, _accuracy)}:{Math.Round(VolumeUtils.GetElementVolume(e), _accuracyVolume)}";
    }

    private XYZ Calculate(Element e)
    {
      try
      {
        XYZ elementCenter = TryToGetCenter(e);
        if (elementCenter == null)
          return null;
        _gravityPointManager.SetElement(e);
        List<ElementsPointDouble> result = _gravityPointManager.GetGravityPoints(false);
        ElementsPointDouble gravity = result?.FirstOrDefault();
        if (gravity == null)
          return null;
        // Vector pointing from the gravity point to the element center.
        return elementCenter - gravity.Point;
      }
      catch (Exception) { }

      return null;
    }

    /// <summary>
    /// Tries the solids center, then the bounding-box midpoint, then the mean solid centroid, and
    /// returns null if all three fail.
    /// </summary>
    private XYZ TryToGetCenter(Element e)
    {
      XYZ elementCenter = e.ComputeCenterBySolids();
      if (elementCenter == null)
        elementCenter = BoundingBoxUtils.GetBoundingBoxMidPoint(e);

      if (elementCenter == null)
        elementCenter = e.ComputeMeanCentroidBySolids();

      return elementCenter;
    }
  }
}
