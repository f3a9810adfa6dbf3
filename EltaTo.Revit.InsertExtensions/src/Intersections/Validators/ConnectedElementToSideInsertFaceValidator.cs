/*
 * Decides whether a detail may go on a given host side, given the side on which a connected
 * element was found. Validation switches on only for double-sided locations paired with a matching
 * connection direction: Below with Above, Above with Below, or RightFull with LeftFull. In every
 * other case each side is allowed.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Intersections.Validators
{
  public class ConnectedElementToSideInsertFaceValidator : IPlaceOnHostSideValidator
  {
    private readonly XYZ _connectedElementFoundOnHostSide;
    private bool _applyValidation;
    private XYZ _closestElementFaceNormal;

    public ConnectedElementToSideInsertFaceValidator( XYZ connectedElementFoundOnHostSide, SDRule rule, XYZ closestElementFaceNormal )
    {
      _closestElementFaceNormal = closestElementFaceNormal;

      if( rule.XAxis.Location.IsDoubleSidedLocation() )
      {
        _applyValidation = rule.XAxis.Location == Location.Below && rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.Above
                     || rule.XAxis.Location == Location.Above && rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.Below
                     || rule.XAxis.Location == Location.RightFull && rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.LeftFull;
      }

      _connectedElementFoundOnHostSide = connectedElementFoundOnHostSide;
    }

    public bool IsAllowedToPlaceOnHostSide( XYZ hostSide )
    {
      // False only when validation is on, hostSide matches the found side by
      // IsVectorsEqualAnySide, and IsVectorsEqual does not hold.
      var isAllowedToPlaceOnHostSide = !this._applyValidation || !hostSide.IsVectorsEqualAnySide( this._connectedElementFoundOnHostSide ) ||
                                       hostSide.IsVectorsEqual( this._connectedElementFoundOnHostSide );
      return isAllowedToPlaceOnHostSide;
    }

    public XYZ GetConnectedElementFoundOnHostSide()
    {
      return this._connectedElementFoundOnHostSide;
    }

    /// <summary>
    /// Returns the closest face normal given to the constructor, not the found host side.
    /// </summary>
    public XYZ GetVectorToConnectedElement()
    {
      return _closestElementFaceNormal;
    }

  }
}
