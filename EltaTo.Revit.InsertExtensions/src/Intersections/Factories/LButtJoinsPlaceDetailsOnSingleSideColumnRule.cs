/*
 * Column variant of the single-side rule, also handed out by the T-butt factory for column hosts.
 * Apply clears ConnectionDirection on every join that has one whenever the X-axis location is not
 * double-sided, with no left/right or start/end condition. The same direction function is returned
 * for every rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{

  public class LButtJoinsPlaceDetailsOnSingleSideColumnRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
  {
    private readonly SDRule _rule;

    public LButtJoinsPlaceDetailsOnSingleSideColumnRule( SDRule rule )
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
      catch{ }

      return joins;
    }

    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
    {
      return PickSideWhenDoubleSideFound;
    }

    /// <summary>
    /// Works from mainLine rather than the host's curves. It takes the vector between mainLine's
    /// centre and endPoint and runs it through PickVector with mainLine's direction. It returns
    /// null when the location is single-sided.
    /// </summary>
    private XYZ PickSideWhenDoubleSideFound( Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost )
    {
      if( _rule.XAxis.Location.IsDoubleSidedLocation() )
      {
        var vectorToMainLineEndFromCenter = LineUtils.GetCenter( mainLine ).GetVector( endPoint );
        vectorToMainLineEndFromCenter = mainLine.Direction.PickVector( vectorToMainLineEndFromCenter );
        return vectorToMainLineEndFromCenter;
      }

      return null;
    }
  }
}
