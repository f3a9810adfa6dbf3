/*
 * Holds one pre-framing validation error together with the frame hosts it affects, each grouped
 * with the layer configurations that raised it. AddFrameHost merges repeated reports for the same
 * host into a single entry, and an optional configuration name labels the item.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{  
    internal class PreFrameValidationInfoItem
    {
        public PreFrameValidationInfoItem(PreFrameValidationError error)
        {
            PreFrameValidationError = error;
        }
        
        public PreFrameValidationInfoItem(PreFrameValidationError error, string configurationName)
        {
            PreFrameValidationError = error;
            ConfigurationName = configurationName;
        }
        
        public PreFrameValidationError PreFrameValidationError { get; set; }
        public List<ElementType> FrameHostTypes { get; set; }
        
        public string ConfigurationName { get; set; }
        public List<FramingHostAndFramedLayerConfig> FrameHosts { get; set; } = new List<FramingHostAndFramedLayerConfig>();
        
        
        /// <summary>
        /// Looks the host up by the Id of its DirectFrameHost. A match gets the layer config
        /// appended, without checking for duplicates; otherwise a new entry is added. Exceptions
        /// are discarded, so a failed call leaves FrameHosts as it was before the add.
        /// </summary>
        internal void AddFrameHost(FramingHost frameHost, HostObjectLayerConfigVM layerConfig)
        {
            try
            {
                var x = FrameHosts.Find(x => x.FrameHost.DirectFrameHost.Id == frameHost?.DirectFrameHost?.Id);
                if ( x != null )
                    x.AddLayerConfig(layerConfig);
                else
                    FrameHosts.Add(new FramingHostAndFramedLayerConfig(frameHost, layerConfig));
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// One host plus every layer config reported against it for this error; the first config
        /// comes from the constructor.
        /// </summary>
        internal class FramingHostAndFramedLayerConfig
        {
            public FramingHost FrameHost;

            public List<HostObjectLayerConfigVM> LayerConfigs = new List<HostObjectLayerConfigVM>();

            public FramingHostAndFramedLayerConfig(FramingHost frameHost, HostObjectLayerConfigVM layerConfig)
            {
                FrameHost = frameHost;
                LayerConfigs.Add(layerConfig);
            }


            public void AddLayerConfig(HostObjectLayerConfigVM layerConfig)
            {
                LayerConfigs.Add(layerConfig);
            }
        }
    }
}
