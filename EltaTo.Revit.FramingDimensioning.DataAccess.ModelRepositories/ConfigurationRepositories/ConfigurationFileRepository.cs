using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using EltaTo.CollectionExtensions;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Config;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>
    /// Configurations kept in a folder, one XML file each, named after the configuration. The
    /// folder is asked for on each use, so a provider may point it elsewhere later; it is made on
    /// the first save. Files that hold no configuration of the type are passed over.
    /// </summary>
    public class ConfigurationFileRepository<T> : IGetRepositoryWithMaybe<T>, IGetRepositoryWithId<T>, ISaveRepository<T> where T : class, IConfiguration
    {
        private const string Extension = ".xml";

        private readonly IProvider<string> _folderProvider;

        public ConfigurationFileRepository(string folder)
        {
            _folderProvider = new QuickProvider<string>(folder);
        }

        public ConfigurationFileRepository(IProvider<string> folderProvider)
        {
            _folderProvider = folderProvider;
        }

        public List<T> Get()
        {
            var folder = _folderProvider.Provide();
            if (!Directory.Exists(folder))
                return new List<T>();

            return Directory.GetFiles(folder, "*" + Extension)
                .OrderBy(f => f)
                .Select(Read)
                .Where(c => c != null)
                .ToList();
        }

        /// <summary>
        /// The configuration of that name.
        /// </summary>
        public Maybe<T> Get(string name)
        {
            var path = GetPath(name);
            return Maybe<T>.Some(path != null && File.Exists(path) ? Read(path) : null);
        }

        /// <summary>
        /// Writes the configuration to the file of its name, replacing what was there.
        /// </summary>
        public void Save(T configuration)
        {
            Directory.CreateDirectory(_folderProvider.Provide());
            Serializer.SerializeXml(configuration, GetPath(configuration.Name));
        }

        public void Delete(string name)
        {
            var path = GetPath(name);
            if (path != null && File.Exists(path))
                File.Delete(path);
        }

        private string GetPath(string name)
        {
            return string.IsNullOrEmpty(name) ? null : Path.Combine(_folderProvider.Provide(), name + Extension);
        }

        private static T Read(string path)
        {
            try
            {
                return Serializer.DeserializeXml(typeof(T), path, true, true) as T;
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
