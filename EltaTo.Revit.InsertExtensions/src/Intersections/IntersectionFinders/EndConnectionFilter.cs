/*
 * Drops end connections when the connection finder reports a higher-priority connection at the
 * same end of the element. Two passes run in order. The first checks plain start/end directions
 * through HasConnectionOnDirections, and the second checks T, L or St connections through
 * HasTOrLOrStConnections.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;

namespace EltaTo.Revit.InsertExtensions.Intersections.IntersectionFinders
{
  public class EndConnectionFilter
  {
    private readonly ConnectionFinderByRule _connectionFinder;

    public EndConnectionFilter( ConnectionFinderByRule connectionFinder )
    {
      _connectionFinder = connectionFinder;
    }

    /// <summary>
    /// Direction sets checked for each end; the LT start set adds AboveStr and BelowStr to the
    /// plain start set.
    /// </summary>
    private readonly ConnectionDirection[] _higherPriorityStartConnections =
    {
      ConnectionDirection.Start, ConnectionDirection.LeftStart, ConnectionDirection.RightStart
    };

    private readonly ConnectionDirection[] _higherPriorityEndConnections =
    {
      ConnectionDirection.End, ConnectionDirection.LeftEnd, ConnectionDirection.Right180End
    };

    private readonly ConnectionDirection[] _higherPriorityLtStartConnections =
    {
      ConnectionDirection.Start, ConnectionDirection.LeftStart, ConnectionDirection.RightStart, ConnectionDirection.AboveStr,
      ConnectionDirection.BelowStr
    };

    private readonly ConnectionDirection[] _higherPriorityLtEndConnections = { ConnectionDirection.End, ConnectionDirection.LeftEnd, ConnectionDirection.Right180End };

    public IEnumerable<EndConnectionData> FilterOutIfHasOtherConnections( IEnumerable<EndConnectionData> connections )
    {
      try
      {
        var toPlace = connections.ToList();

        // Iterates backwards so RemoveAt does not shift items not yet visited. ConnectedEndIndex 1
        // selects the end set and any other value the start set. The finder query depends on
        // nothing else in the item, so a found End connection removes every item with index 1.
        for( var i = toPlace.Count - 1; i >= 0; i-- )
        {
          var higherPriorityConns = toPlace[i].ConnectedEndIndex == 1 ? this._higherPriorityEndConnections : this._higherPriorityStartConnections;
          if( this._connectionFinder.HasConnectionOnDirections( higherPriorityConns ) )
            toPlace.RemoveAt( i );
        }

        for( var i = toPlace.Count - 1; i >= 0; i-- )
        {
          var higherPriorityConns = toPlace[i].ConnectedEndIndex == 1 ? this._higherPriorityLtEndConnections : this._higherPriorityLtStartConnections;
          if( this._connectionFinder.HasTOrLOrStConnections( higherPriorityConns ) )
            toPlace.RemoveAt( i );
        }

        return toPlace;
      }
      catch
      {
      }

      // Reached only after an exception and returns the input unfiltered. A null input also ends
      // here, because ToList throws on null.
      return connections;
    }
  }
}
