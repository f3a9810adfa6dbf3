using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
  /// <summary>
  /// L and T joints of a column or beam host: as the L butt column rule, it depends only on
  /// whether the location is double-sided.
  /// </summary>
  public class LtJoinsPlaceDetailsOnSingleSideColumnRule : IPlaceDetailOnConnectionSideWhenDoublePossition
  {
    private readonly SDRule _rule;

    public LtJoinsPlaceDetailsOnSingleSideColumnRule( SDRule rule )
    {
      _rule = rule;
    }

    public List<ConnectionData> Apply( List<ConnectionData> joins )
    {
      try
      {
        if( !_rule.XAxis.Location.IsDoubleSidedLocation() )
        {
          if( joins != null )
            joins.Where( x => x.ConnectionDirection != null )
                .ForEachExt( x => x.ConnectionDirection = null );
        }
      }
      catch
      {
      }

      return joins;
    }

    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
    {
      return PickSideWhenDoubleSideFound;
    }

    /// <summary>
    /// On both sides, the detail faces along the host's line toward the end where the joint is.
    /// </summary>
    private XYZ PickSideWhenDoubleSideFound( Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost )
    {
      if( _rule.XAxis.Location.IsDoubleSidedLocation() )
        return mainLine.Direction.PickVector( LineUtils.GetCenter( mainLine ).GetVector( endPoint ) );

      return null;
    }
  }
}
