/*
 * Lists the beam family symbols from BeamUtils.GetValidBeamTypes(doc, false, true, true) after
 * ElementFilterUtils.FilterOutFamilySymbols narrows them. The narrowing uses the type names and
 * structural material type fixed at construction, with null passed as the third list argument.
 */
using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes
{
    public class RafterBeamTypesProvider : IValueProvider<Document, IEnumerable<FamilySymbol>>
    {
        private List<string> _allowedTypeNames;

        private StructuralMaterialType _materialType;

        public RafterBeamTypesProvider(List<string> allowedTypeNames, StructuralMaterialType materialType)
        {
            _allowedTypeNames = allowedTypeNames;
            _materialType = materialType;
        }

        public IEnumerable<FamilySymbol> Provide(Document doc)
        {
            return ElementFilterUtils.FilterOutFamilySymbols(BeamUtils.GetValidBeamTypes(doc, false, true, true),
                _allowedTypeNames, (List<string>)null, _materialType);
        }
    }
}
