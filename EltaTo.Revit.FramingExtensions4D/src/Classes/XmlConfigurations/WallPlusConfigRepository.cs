using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.AppDomainUtils;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    /// <summary>
    /// The framing configurations of the framing configurations folder, one "&lt;name&gt;.xml"
    /// file each, brought up to date when read.
    /// </summary>
    public class WallPlusConfigRepository : XmlConfigurationRepositoryBase<FrameConfigurationInfo>
    {
        private static WallPlusConfigRepository _cached;

        public WallPlusConfigRepository(string path)
            : base(path)
        {
        }

        public static string GetConfigurationsRepositoryPath(bool createIfNotExists = false)
        {
            var path = ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations();
            if (createIfNotExists && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// The configurations as they are on disk now.
        /// </summary>
        public static WallPlusConfigRepository GetConfigurationsRepository()
        {
            _cached = new WallPlusConfigRepository(GetConfigurationsRepositoryPath(true));
            return _cached;
        }

        /// <summary>
        /// The configurations read last; read now when none were read yet and createIfNotExists is
        /// set, else null.
        /// </summary>
        public static WallPlusConfigRepository GetCachedConfigurationsRepository(bool createIfNotExists)
        {
            if (_cached == null && createIfNotExists)
            {
                GetConfigurationsRepository();
            }

            return _cached;
        }

        public static FrameConfigurationInfo GetConfigurationByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return FrameConfigurationInfo.Deserialize(Path.Combine(GetConfigurationsRepositoryPath(), name + ".xml"));
        }

        public override void AfterReload()
        {
            foreach (var config in Configurations ?? Enumerable.Empty<DeserializedObjectFromFile<FrameConfigurationInfo>>())
            {
                config.Item?.OnDeserialized();
            }
        }

        /// <summary>
        /// The configuration a layer of a host type is linked to: by its id, else by its name.
        /// </summary>
        public FrameConfigurationInfo GetConfiguration(HostObjectLayerConfigVM layerLinkInfo)
        {
            if (layerLinkInfo == null)
            {
                return null;
            }

            var configs = GetConfigBaseInfo(false);
            return configs.FirstOrDefault(x => !string.IsNullOrEmpty(layerLinkInfo.ConfigurationGUID) && x.GUID == layerLinkInfo.ConfigurationGUID)
                   ?? configs.FirstOrDefault(x => x.ConfigurationName == layerLinkInfo.ConfigurationName);
        }

        /// <summary>
        /// The configurations as the host type links show them: name, id, kind and material class.
        /// </summary>
        public List<FrameConfigurationBase> GetConfigBaseInfo()
        {
            return GetConfigBaseInfo(false)
                .Select(x => new FrameConfigurationBase(x.ConfigurationName, x.GUID,
                    x.DefaultCommonFramingSettings.ConfigType, x.DefaultCommonFramingSettings.MaterialClass))
                .ToList();
        }

        /// <summary>
        /// Writes a configuration into the folder, under another name or id when they are given,
        /// and reads the folder again.
        /// </summary>
        public void Persist(FrameConfigurationInfo config, string name = null, string guid = null)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                config.ConfigurationName = name;
            }

            if (!string.IsNullOrWhiteSpace(guid))
            {
                config.GUID = guid;
            }

            ApplicationData.SerializeXmlWithPath(config, GetFullPath(config.ConfigurationName + ".xml"));
            ReLoad();
        }

        public void Delete(FrameConfigurationInfo config)
        {
            var file = GetFullPath(config.ConfigurationName + ".xml");
            if (File.Exists(file))
            {
                File.Delete(file);
            }

            ReLoad();
        }
    }
}
