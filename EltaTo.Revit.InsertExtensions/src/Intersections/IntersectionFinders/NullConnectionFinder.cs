/*
 * Null-object IConnectionFinder: both queries return empty sequences for any direction, so callers
 * can iterate without a null check. The private constructor makes Instance the only way to get
 * one; it is created on first access and reused after that.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.InsertExtensions.Intersections.IntersectionFinders
{
  public class NullConnectionFinder : IConnectionFinder
  {
    private NullConnectionFinder()
    {
    }

    public IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection)
    {
      yield break;
    }
    
    public IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection)
    {
      yield break;
    }
    
    private static NullConnectionFinder _instance;

    public static NullConnectionFinder Instance
    {
      get
      {
        if( _instance == null )
        {
          _instance = new NullConnectionFinder();
        }

        return _instance;
      }
    }
  }
}
