/*
 * Builds the LT-join side rule for a host: column and structural framing hosts get
 * LtJoinsPlaceDetailsOnSingleSideColumnRule, and every other host gets
 * LtJoinsLeftRightPlaceDetailsOnSingleSideRule. The result is typed as
 * IPlaceDetailOnConnectionSideWhenDoublePossition, not the Ends interface the butt-join factories
 * return.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
  public class LTJoinsPlaceDetailOnConnectionSideWhenDoublePossitionnFactory
  {
    private readonly ElementHost _host;

    public LTJoinsPlaceDetailOnConnectionSideWhenDoublePossitionnFactory( ElementHost host )
    {
      _host = host;
    }
    
    public IPlaceDetailOnConnectionSideWhenDoublePossition Create( SDRule rule )
    {
      if( _host is StrColumnHost || _host is StructuralFramingHost )
        return new LtJoinsPlaceDetailsOnSingleSideColumnRule( rule );
      
      return new LtJoinsLeftRightPlaceDetailsOnSingleSideRule( rule );
    }
   
  }

}
