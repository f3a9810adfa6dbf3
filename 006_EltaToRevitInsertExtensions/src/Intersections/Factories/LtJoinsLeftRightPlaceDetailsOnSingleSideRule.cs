using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
  /// <summary>
  /// L and T joints of a host that is no column: a rule on both sides places the detail on the
  /// side that faces the connected element; a rule on one side keeps its own side.
  /// </summary>
  public class LtJoinsLeftRightPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossition
  {
    private readonly SDRule _rule;

    public LtJoinsLeftRightPlaceDetailsOnSingleSideRule( SDRule rule )
    {
      _rule = rule;
    }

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
    /// The side facing the connected element, found with the connection, is kept as it is.
    /// </summary>
    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
    {
      return ( l1, l2, p, h ) => null;
    }
  }
}
