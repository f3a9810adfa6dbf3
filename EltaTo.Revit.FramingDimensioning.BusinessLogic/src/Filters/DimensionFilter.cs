/*
 * A selection filter that accepts an element only when its extensible-storage entity for the
 * provided schema is valid and holds a Guid-to-string dictionary under the field "name".
 * References always pass.
 */
using System;
using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Filters
{
  public class DimensionFilter : ISelectionFilter
  {
    private IProvider< Schema> _schemaProvider;

    public DimensionFilter(IProvider< Schema> schemaProvider)
    {
      _schemaProvider = schemaProvider;
    }

    public bool AllowElement(Element elem)
    {
      return ContainsMapping(elem, "name");
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
      return true;
    }

    protected bool ContainsMapping(Element element, string name)
    {
      var entity = GetEntity(element);
      if (entity == null || !entity.IsValid())
        return false;

      return entity.Get<IDictionary<Guid,string>>(name) != null;
    }

    /// <summary>
    /// Asks the provider for the schema on every call instead of caching it.
    /// </summary>
    protected Entity GetEntity(Element element)
    {
      var schema = _schemaProvider.Provide();
      return element.GetEntity(schema);
    }
  }
}
