using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Data.Factory.Implemantations;

namespace EltaTo.Repository.Repositories.Implementations
{
    /// <summary>
    /// The XML configurations of one folder (GetPath), with the name of the default one kept
    /// beside them. Init reads the folder; ReLoad reads it again.
    /// </summary>
    public abstract class GenericRepository<T>
    {
        private readonly XmlRepositoryFullReaderFactory<T> _fileRepFactory = new XmlRepositoryFullReaderFactory<T>();

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; protected set; } = new List<DeserializedObjectFromFile<T>>();

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; } = new DefaultConfigurationNameProvider();

        protected GenericRepository(bool addStartupUserConfiguration)
        {
        }

        public abstract string GetPath();

        public void Init()
        {
            var path = GetPath();
            var configs = new List<DeserializedObjectFromFile<T>>();
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                foreach (var file in Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly))
                {
                    var fileRep = _fileRepFactory.Construct(file);
                    var item = fileRep.Load();
                    if (item == null)
                        continue;
                    configs.Add(new DeserializedObjectFromFile<T>(item, file) { FileRep = fileRep });
                }
            }

            Configurations = OnAllConfigurationsWasReadFromRepository(configs)?.ToList() ?? new List<DeserializedObjectFromFile<T>>();
            DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(path);
        }

        public void ReLoad()
        {
            Init();
        }

        protected virtual IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<T>> configs)
        {
            return configs;
        }

        /// <summary>
        /// The configuration named in DefaultConfigInfo, else the first one; null when there is none.
        /// </summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            return Configurations.FirstOrDefault(x => GetName(x.Item) == DefaultConfigInfo?.ConfigurationName)
                   ?? Configurations.FirstOrDefault();
        }

        /// <summary>
        /// The default configuration itself (see GetDefaultConfig); the folder is read first when
        /// nothing is loaded yet.
        /// </summary>
        public T GetDefaultConfiggg()
        {
            if (!Configurations.Any())
                ReLoad();
            var config = GetDefaultConfig();
            return config != null ? config.Item : default;
        }

        /// <summary>
        /// The items; with reload set the folder is read again first.
        /// </summary>
        public List<T> GetConfigBaseInfo(bool reload = true)
        {
            if (reload)
                ReLoad();
            return Configurations.Select(x => x.Item).ToList();
        }

        public T GetConfiguration(string name)
        {
            var configuration = Configurations.FirstOrDefault(x => GetName(x.Item) == name);
            return configuration != null ? configuration.Item : default;
        }

        /// <summary>
        /// The configuration read anew from its file in the folder ("name.xml", as a
        /// configuration is saved under a name); default when there is no such file.
        /// </summary>
        public T GetConfigurationFromDisk(string name)
        {
            var path = GetPath();
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(name))
                return default;
            var file = Path.Combine(path, name + ".xml");
            return File.Exists(file) ? _fileRepFactory.Construct(file).Load() : default;
        }

        private static string GetName(T item)
        {
            return (item as IConfiguration)?.ConfigurationName;
        }
    }
}
