/*
 * Two CsvHelper class maps that write the element mark, id and message of validation results. The
 * general map uses fixed English headers. The compound-structure map looks its headers up by
 * localization key.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using CsvHelper.Configuration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public sealed class IValidationResultBaseMap : ClassMap<IValidationResultBase>
    {
        public IValidationResultBaseMap()
        {
            Map(m => m.ElementName).Name("Wall Mark");
            Map(m => m.ElementId).Name("Wall Id");
            Map(m => m.Message).Name("Message");
        }
    }

    public sealed class CompoundStructureLayerValidationResultBaseMap : ClassMap<CompoundStructureLayerValidationResult>
    {
        public CompoundStructureLayerValidationResultBaseMap()
        {
            // These headers are resolved once, when the map is constructed. A language change
            // afterwards does not reach an existing instance.
            Map(m => m.ElementName).Name(FramingLocalizationUtils.GetString("globalCaptionFrameHostType"));
            Map(m => m.ElementId).Name(FramingLocalizationUtils.GetString("globalCaptionId"));
            Map(m => m.Message).Name(FramingLocalizationUtils.GetString("globalCaptionMessage"));
        }
    }
}
