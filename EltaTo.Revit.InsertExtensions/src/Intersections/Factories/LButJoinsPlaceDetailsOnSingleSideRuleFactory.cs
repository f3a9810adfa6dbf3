/*
 * Decides whether L-butt joins keep a per-join direction and how a searching direction is computed
 * when a detail goes on one side. The factory picks the column variant for StrColumnHost and the
 * general rule for every other host. Callers then use Apply to clear ConnectionDirection on joins.
 * They use GetDirectionProvider to get a function that derives a direction from the host's curves,
 * the joined element's line and the end point.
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
  public class LButtJoinsPlaceDetailsOnSingleSideRuleFactory
  {
    private readonly ElementHost _host;
    
    public LButtJoinsPlaceDetailsOnSingleSideRuleFactory(ElementHost host)
    {
      _host = host;
    }
    
    /// <summary>
    /// The host type alone decides which variant is built; the SDRule is handed to it unchanged.
    /// </summary>
    public IPlaceDetailOnConnectionSideWhenDoublePossitionEnds Create(SDRule rule)
    {
      if( _host is StrColumnHost )
        return new LButtJoinsPlaceDetailsOnSingleSideColumnRule( rule );

      return new LButtJoinsPlaceDetailsOnSingleSideRule(rule);
    }
  }

  public class LButtJoinsPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
  {
    private readonly SDRule _rule;

    public LButtJoinsPlaceDetailsOnSingleSideRule( SDRule rule )
    {
      _rule = rule;
    }

    /// <summary>
    /// Clears ConnectionDirection only when the location is left/right full and single-sided. The
    /// list is changed in place and the same instance is returned, and a null list passes through.
    /// If an exception is caught, the list comes back as far as it had been changed.
    /// </summary>
    public List<ConnectionData> Apply( List<ConnectionData> joins )
    {
      try
      {
        if( _rule.XAxis.Location.IsLeftRightFull() && !_rule.XAxis.Location.IsDoubleSidedLocation() )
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

    /// <summary>
    /// The side-rule test runs first, so a rule that is both a side rule and an end rule gets the
    /// left/right provider. Any other rule gets a function that yields null for every input.
    /// </summary>
    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
    {
      if( _rule.IsSideRule() )
        return GetSearchingDirectionLeftOrRightFromLButPerspective;
      
      if( _rule.IsEndRule() )
        return GetSearchingDirectionStartEndFromLButPerspective;
      
      return ( l1, l2, p, h ) => null;
    }

    /// <summary>
    /// Returns null unless the location is both double-sided and left/right full.
    /// </summary>
    private XYZ GetSearchingDirectionLeftOrRightFromLButPerspective( Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost )
    {
      if( _rule.XAxis.Location.IsDoubleSidedLocation() && _rule.XAxis.Location.IsLeftRightFull() )
      {
        // The width curve is shifted by the offset from the length curve's centre to endPoint. If
        // the joined line's start point lies on the shifted curve, pointInTheLine is 0, otherwise
        // 1. For example, a start point on it gives pointInTheLine 0 and otherPointInTheLine 1, so
        // the result is a unit vector from end 0 to end 1 of the joined line.
        var vectorToMainLineEndFromCenter = endPoint - LineUtils.GetCenter( elementHost.LengthCurve );
        var pointInTheLine = !elementHost.WidthCurve.MoveLine( vectorToMainLineEndFromCenter ).IsPointInLine( otherElementLine.GetEndPoint( 0 ) ) ? 1 : 0;
        var otherPointInTheLine = Math.Abs( pointInTheLine - 1 );
        var joinedElemPoint = ( otherElementLine.GetEndPoint( otherPointInTheLine ) - otherElementLine.GetEndPoint( pointInTheLine ) ).Normalize();
        // This setting flips the result to the opposite side.
        if( _rule.ConnTypeSettings.PlaceDetailOnOppositeSideWhenLButt )
          joinedElemPoint = joinedElemPoint.Negate();
        return joinedElemPoint;
      }

      return null;
    }
    
    public XYZ GetSearchingDirectionStartEndFromLButPerspective( Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost )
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
