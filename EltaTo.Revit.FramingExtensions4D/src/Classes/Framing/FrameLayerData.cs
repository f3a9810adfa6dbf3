/*
 * Bundles everything known about framing one compound-structure layer of a host: the host, the
 * layer, its framing configuration and link settings, the pre-framing validation result, the layer
 * types and the frame built for it. The constructor sets all of these except the frame, which is
 * assigned later.
 */
using System.Linq;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing {

  public class FrameLayerData {
    public FramingHost FrameHost { get; set; }
    public CompoundStructureLayerInfo Layer { get; set; }
    public FrameConfigurationInfo LayerFramingConfig { get; set; }
    public HostObjectLayerConfigVM LayerLinkInfo { get; set; }
    public PreFrameValidationError ValidationResult { get; set; }
    /// <summary>
    /// Not set by the constructor; this stays null until a frame is assigned.
    /// </summary>
    public TotalFrame Frame { get; set; }
    public FrameLayerType[] FrameLayerTypes;
    /// <summary>
    /// Defaults to an empty string when the constructor gets no name.
    /// </summary>
    public string ConfigurationNameFromParameter;

    public FrameLayerData(FramingHost frameHost,
      CompoundStructureLayerInfo layer, FrameConfigurationInfo layerFramingConfig,
      PreFrameValidationError validationResult, 
      HostObjectLayerConfigVM layerLinkConfig,
      FrameLayerType[] frameLayerTypes,
      string configurationNameFromParameter = "") {
      ConfigurationNameFromParameter = configurationNameFromParameter;
      FrameLayerTypes = frameLayerTypes;
      FrameHost = frameHost;
      Layer = layer;
      LayerFramingConfig = layerFramingConfig;
      ValidationResult = validationResult;
      LayerLinkInfo = layerLinkConfig;
    }

    public string GetFrameLayerTypesString()
    {
      try {
        // Localized names are joined with ", ", so two types give "A, B". A null array returns
        // null. An empty array makes Aggregate throw, which is caught, so the method returns an
        // empty string.
        return FrameLayerTypes?.Select(x => x.GetMultilanguageString()).Aggregate((x, y) => $"{x}, {y}");

      } catch {

      }
      return string.Empty;
    }
  }
}
