/*
 * Rules for T-butt and free end connections that decide whether end joins keep a direction when a
 * detail goes on a single side. The factory sends column hosts to the L-butt column rule and all
 * other hosts to ButJoinsPlaceDetailsOnSingleSideRule, which clears ConnectionDirection for
 * single-sided start/end locations.
 * FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide does similar work on
 * EndConnectionData.SearchingDirection. Both direction functions in this file compute the same
 * start/end vector from the host's length curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
  public class TButtJoinsPlaceDetailsOnSingleSideRuleFactory
  {
    private readonly ElementHost _host;

    public TButtJoinsPlaceDetailsOnSingleSideRuleFactory( ElementHost host )
    {
      _host = host;
    }
    
    /// <summary>
    /// Column hosts reuse the L-butt column rule, so T-butt and L-butt joins on columns behave
    /// alike.
    /// </summary>
    public IPlaceDetailOnConnectionSideWhenDoublePossitionEnds Create( SDRule rule )
    {
      if( _host is StrColumnHost )
        return new LButtJoinsPlaceDetailsOnSingleSideColumnRule( rule );

      return new ButJoinsPlaceDetailsOnSingleSideRule( rule );
    }
  }

  public class ButJoinsPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
  {
    private readonly SDRule _rule;

    public ButJoinsPlaceDetailsOnSingleSideRule( SDRule rule )
    {
      _rule = rule;
    }

    /// <summary>
    /// Joins are cleared only when the location is start/end full and single-sided; left/right
    /// locations leave them as they are. The same list instance is returned, including after a
    /// caught exception, as far as it had been changed.
    /// </summary>
    public List<ConnectionData> Apply( List<ConnectionData> joins )
    {
      try
      {
        if( _rule.XAxis.Location.IsStartEndFull() && !_rule.XAxis.Location.IsDoubleSidedLocation() )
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
      // Only end-point and end-line rules get a real provider; any other rule gets one that
      // returns null.
      if( _rule.IsEndPointRule() || _rule.IsEndLineRule() )
        return GetSearchingDirection;
      
      return ( l1, l2, p, h ) => null;
    }

    private XYZ GetSearchingDirection( Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost )
    {
      // Returns the vector between the length curve's centre and endPoint, passed through
      // PickVector with the host's location-line direction. It returns null unless the location is
      // double-sided and start/end full.
      if( _rule.XAxis.Location.IsDoubleSidedLocation() && _rule.XAxis.Location.IsStartEndFull() )
      {
        var vectorToMainLineEndFromCenter = LineUtils.GetCenter( elementHost.LengthCurve ).GetVector( endPoint );
        vectorToMainLineEndFromCenter = elementHost.GetLocationLineDirection().PickVector( vectorToMainLineEndFromCenter );
        return vectorToMainLineEndFromCenter;
      }

      return null;
    }
  }

  public class FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide
  {
    private readonly SDRule _rule;

    public FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide(SDRule rule)
    {
      _rule = rule;
    }

    /// <summary>
    /// SearchingDirection survives only when the location is start/end full and double-sided. A
    /// single-sided start/end location clears it, and so does any location that is not start/end
    /// full.
    /// </summary>
    public List<EndConnectionData> Apply( List<EndConnectionData> joins )
    {
      try
      {
        if( _rule.XAxis.Location.IsStartEndFull()  )
        {
          if( !_rule.XAxis.Location.IsDoubleSidedLocation() )
          {
            if( joins != null )
              joins.Where( x => x.SearchingDirection != null )
                   .ForEachExt( x => x.SearchingDirection = null );
          }
        }
        else
        {
          if( joins != null )
            joins.Where( x => x.SearchingDirection != null ).ForEachExt( x => x.SearchingDirection = null );
        }
      }
      catch
      {
      }

      return joins;
    }

    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
    {
      if( _rule.IsEndPointRule() || _rule.IsEndLineRule() )
        return GetSearchingDirectionLeftOrRightFromLButPerspective;
      
      return ( l1, l2, p, h ) => null;
    }

    /// <summary>
    /// Same computation as ButJoinsPlaceDetailsOnSingleSideRule.GetSearchingDirection, using the
    /// host's length curve and location-line direction.
    /// </summary>
    private XYZ GetSearchingDirectionLeftOrRightFromLButPerspective( Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost )
    {
      if( _rule.XAxis.Location.IsDoubleSidedLocation() && _rule.XAxis.Location.IsStartEndFull() )
      {
        var vectorToMainLineEndFromCenter = LineUtils.GetCenter( elementHost.LengthCurve ).GetVector( endPoint );
        vectorToMainLineEndFromCenter = elementHost.GetLocationLineDirection().PickVector( vectorToMainLineEndFromCenter );
        return vectorToMainLineEndFromCenter;
      }

      return null;
    }
  }
}
