/*
 * Checks that every layer in the compound structure of the host's type has a material assigned,
 * and otherwise reports the parent host with a localized message.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators;

public class AllLayersHasMaterialAssignedValidator : IPreFrameCompoundStructureValidator
{
  private readonly FramingHost _host ;

  public AllLayersHasMaterialAssignedValidator( FramingHost host )
  {
    _host = host ;
  }

  public CompoundStructureLayerValidationResult Validate()
  {
    if ( CompoundStructureLayerUtils.AllLayersHasMaterialAssigned( CompoundStructureLayerUtils.GetHostObjectType( _host.ParentHost ) ) )
    {
      return CompoundStructureLayerValidationResult.GetValid() ;
    }

    // Both Element and FrameHost point at the parent host, so this layer finding can be traced
    // back to its wall.
    return new CompoundStructureLayerValidationResult
           {
             Element = _host.ParentHost ,
             FrameHost = _host.ParentHost ,
             IsValid = false ,
             Message = FramingLocalizationUtils.GetString( "globalCaptionValidationLayersHaveNoMaterialAssigned" )
           } ;
  }
}
