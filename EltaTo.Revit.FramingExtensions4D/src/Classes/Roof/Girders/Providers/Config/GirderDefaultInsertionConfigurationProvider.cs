/*
 * Supplies the default configuration for inserting girders, combining the document's default
 * hip/valley configuration for the Frame layer with the Frame mark configuration. Returns null
 * when there is no default configuration or either repository call throws.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Config
{
    public class GirderDefaultInsertionConfigurationProvider : IProvider<RafterInsertionConfig>
    {
        DocumentContainer _docH;
        string _caption;
        public GirderDefaultInsertionConfigurationProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public RafterInsertionConfig? Provide()
        {
            try
            {               
                HipValleyConfigRepository repoHV = HipValleyConfigRepository.GetRepository(_docH.Doc, FrameLayerType.Frame);
                // Without a default hip/valley configuration no RafterInsertionConfig is built,
                // and the mark configuration is never requested.
                HipValleyConfigVm? configR = repoHV.GetDefaultConfiggg();
                if (configR != null)
                {
                    // The mark configuration comes from a repository obtained without the
                    // document, so it does not depend on _docH.
                    return new RafterInsertionConfig()
                    {
                        Config = configR,
                        MarkConfig = HipValleyMarkRepository.GetRepository().GetConfiguration(FrameLayerType.Frame),
                    };
                }
            }
            catch
            {

            }
            return null;
        }
    }
}
