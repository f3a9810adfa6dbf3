/*
 * Bundles the main and panel split settings and the panel configuration into one object that can
 * be stored as XML. An instance built with a document container and three providers acts as a
 * loader. Open asks the main and panel providers for their current values and reads the panel
 * configuration for the document's unit system into a new instance. Dupblicate copies an instance
 * by writing it to XML and reading it back.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;
using System.Xml.Serialization;

namespace EltaTo.SplitExtentions.Persistance
{
    public class HostLayoutSplitSettings
    {
        /// <summary>
        /// The providers are excluded from the XML, so a saved file holds only the settings values.
        /// </summary>
        [XmlIgnore]
        public IProvider<MainLayoutSplitSettings> MainSplitSettingsProvider { get; private set; }

        [XmlIgnore]
        public IProvider<PanelLayoutSplitSettings> PanelSplitSettingsProvider { get; private set; }

        [XmlIgnore]
        public IProvider<OffsetSplitSettings> OffsetSplitSettingsProvider { get; private set; }

        public MainLayoutSplitSettings MainSplit { get; set; }

        public PanelLayoutSplitSettings PanelSplit { get; set; }

        public PanelSettings PanelsConfig { get; set; }

        [XmlIgnore]
        private DocumentContainer _docH;

        /// <summary>
        /// Used by Open and by XML deserialisation. An instance built here has no providers and no
        /// document container.
        /// </summary>
        private HostLayoutSplitSettings()
        {
        }

        public HostLayoutSplitSettings(DocumentContainer docH,
                                       IProvider<MainLayoutSplitSettings> mainSplitSettingsProvider,
                                       IProvider<PanelLayoutSplitSettings> panelSplitSettingsProvider,
                                       IProvider<OffsetSplitSettings> offsetSplitSettingsProvider)
        {
            _docH = docH;
            MainSplitSettingsProvider = mainSplitSettingsProvider;
            PanelSplitSettingsProvider = panelSplitSettingsProvider;
            OffsetSplitSettingsProvider = offsetSplitSettingsProvider;
        }

        /// <summary>
        /// The returned object holds only data. Its providers and document container stay unset, so
        /// calling Open on it would dereference null providers.
        /// </summary>
        public HostLayoutSplitSettings Open()
        {
            var res = new HostLayoutSplitSettings
            {
                MainSplit = MainSplitSettingsProvider.Provide(),
                PanelSplit = PanelSplitSettingsProvider.Provide(),
                PanelsConfig = PanelSettings.Open(_docH.DisplayUnitSystem),
            };

            return res;
        }

        /// <summary>
        /// Copies by an XML round trip, so only members the XML form stores reach the copy. The
        /// providers and document container are absent, and the as cast yields null if
        /// deserialisation returns another type.
        /// </summary>
        public HostLayoutSplitSettings Dupblicate()
        {
            return Serializer.DeserializeXml(Serializer.SerializeXml(this), typeof(HostLayoutSplitSettings), true) as HostLayoutSplitSettings;
        }
    }
}
