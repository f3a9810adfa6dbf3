/*
 * Reads the GirderInsertionInfo stored on a girder element through the schema supplied by the
 * injected provider.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance
{
    public class GirderInsertionInfoProvider : IValueProvider<Element, GirderInsertionInfo>
    {
        IProvider<GeneralElementSchema<GirderInsertionInfo>> _girderPersistanceSchemaProvider;

        public GirderInsertionInfoProvider(IProvider<GeneralElementSchema<GirderInsertionInfo>> girderPersistanceSchemaProvider)
        {
            _girderPersistanceSchemaProvider = girderPersistanceSchemaProvider;
        }
        public GirderInsertionInfo? Provide(Element girder)
        {
            // The schema is requested anew on each call; GirderPersistanceSchemaProvider builds a
            // new but identical schema object every time.
            return _girderPersistanceSchemaProvider.Provide().GetInfo(girder);
        }

   
    }
}
