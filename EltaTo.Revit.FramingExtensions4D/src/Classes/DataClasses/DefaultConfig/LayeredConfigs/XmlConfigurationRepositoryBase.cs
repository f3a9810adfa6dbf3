/*
 * Loads every configuration of type T found in one directory through SerializedTypeProvider,
 * keeping each one with its file details. It answers lookups by name or by the directory's
 * default-configuration entry. The constructor stores the path, creates the directory if asked,
 * reads the default-name info and then calls ReLoad. ReLoad reads the directory and, when nothing
 * is found, calls a hook for derived types to write defaults before reading again. It ends with
 * the AfterReload hook. The lookup methods catch errors from their name search and return a
 * fallback instead.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Policy;

    using EltaTo.Common.Persistance;
    using EltaTo.Repository.Common;
    using EltaTo.Repository.Configuration;
    using EltaTo.Repository.Repositories.Interfaces;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

    public class XmlConfigurationRepositoryBase<T> : IConfigurationFilesRepositorySimple<T> where T : IXmlConfigurationBase
    {
        public string PathToDirectory
        {
            get;
            private set;
        }

        private IEnumerable<DeserializedObjectFromFile<T>> _configurations;

        private DefaultConfigurationNameProvider _defaultConfigInfo;


        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get { return _defaultConfigInfo; }
            set { _defaultConfigInfo = value; }
        }

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations
        {
            get { return _configurations; }
            set { _configurations = value; }
        }
        #region Constructors and Destructors
        /// <summary>
        /// Any failure while creating, reading or loading is passed on to the caller.
        /// </summary>
        public XmlConfigurationRepositoryBase(string path, bool createDirecotryIfNotExists = true)
        {
            try
            {
                PathToDirectory = path;
                if (createDirecotryIfNotExists)
                {
                    // The directory is created before the default-name info is read and before
                    // ReLoad, so both read from an existing directory.
                    Directory.CreateDirectory(PathToDirectory);
                }

                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(PathToDirectory);

                ReLoad();
            }
            catch
            {
                throw;
            }

        }

        public string GetFullPath(string fileName)
        {
            return Path.Combine(PathToDirectory, fileName);
        }

        public void ReLoad()
        {
            SerializedTypeProvider stp = new SerializedTypeProvider(PathToDirectory);

            _configurations = stp.GetObjectsAndFileInfoFromPath<T>();

            if (!_configurations.Any())
            {
                // Hook for derived types to write default configuration files. The directory is
                // read again right after, so files written here appear in Configurations. The base
                // hook writes nothing, so the list stays empty.
                LoadDefaultConfigIfNoConfiguraionsFound();

                _configurations = stp.GetObjectsAndFileInfoFromPath<T>();
            }

            // Runs on both paths: when configurations were found and when the default-file hook
            // ran.
            AfterReload();

        }

        public virtual void AfterReload()
        {
        }

        public virtual void LoadDefaultConfigIfNoConfiguraionsFound()
        {

        }

        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            try
            {
                // First throws when no entry has the default name or the name info is missing. The
                // empty catch turns that into the fallback below.
                var c = Configurations.First((x) => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (c != null)
                {
                    return c;
                }
            }
            catch
            {

            }

            // Fallback: the first configuration whose name is not "-1", or null when there is
            // none.
            return Configurations.FirstOrDefault((x) => x.Item.ConfigurationName!= "-1");

        }

        /// <summary>
        /// Copies the Item of each non-null entry. If enumeration fails partway, the items gathered
        /// so far are returned.
        /// </summary>
        public List<T> GetConfigBaseInfo(bool addToCount = false)
        {
            List<T> list = new List<T>();
            try
            {
                foreach (var c in Configurations)
                {
                    if (c != null)
                    {
                        list.Add(c.Item);
                    }
                }
            }
            catch
            {
            }

            return list;
        }

        public T GetConfiguration(string name)
        {
            T result = default(T);
            try
            {
                // When no name matches, FirstOrDefault gives null and reading .Item throws. The
                // catch then leaves result at default(T), which is null for a reference type.
                result = Configurations.FirstOrDefault((x) => x.Item.ConfigurationName == name).Item;
            }

            catch
            {
            }

            return result;
        }
    }
        #endregion
}
