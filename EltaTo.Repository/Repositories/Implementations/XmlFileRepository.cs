/*
 * Wraps one file path. Load tries the reader, then an optional legacy function given the path,
 * then an optional default factory, and stops at the first non-null result. Save goes to the
 * reader alone, and Delete removes the file directly. Each Set method returns the instance, so
 * Create(path).SetReader(...).SetDefaultProvider(...) configures it before first use.
 */
using System;
using System.IO;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Data.Xml.Implemantations;
using EltaTo.Repository.Data.Xml.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Repository.Repositories.Implementations
{
    /// <summary>
    /// Repository of one XML file. Load falls back to the legacy reader and then to the default
    /// provider when the file gives nothing.
    /// </summary>
    public class XmlFileRepository<T> : IRepository<T>
    {
        private readonly string _fullPath;
        private IXmlReader<T> _reader;
        private IFactory<T> _defaultProvider;
        private Func<string, T> _legacyDeserializeFunc;

        public string FullPath => _fullPath;

        private XmlFileRepository(string fullPath)
        {
            _fullPath = fullPath;
            // The starting reader is an XmlFullReader on the same path; SetReader replaces it, and
            // Save then writes wherever that reader writes.
            _reader = new XmlFullReader<T>(fullPath);
        }

        public static XmlFileRepository<T> Create(string fullPath)
        {
            return new XmlFileRepository<T>(fullPath);
        }

        public XmlFileRepository<T> SetReader(IXmlReader<T> reader)
        {
            _reader = reader;
            return this;
        }

        public XmlFileRepository<T> SetDefaultProvider(IFactory<T> defaultProvider)
        {
            _defaultProvider = defaultProvider;
            return this;
        }

        public XmlFileRepository<T> SetLegacyDeserializeFunc(Func<string, T> legacyDeserializeFunc)
        {
            _legacyDeserializeFunc = legacyDeserializeFunc;
            return this;
        }

        public T Load()
        {
            var item = _reader.DeserializeItem();
            // For example, if XmlSerializer rejects an older file format, XmlFullReader gives null
            // and the legacy function reads the path instead.
            if (item == null && _legacyDeserializeFunc != null)
                item = _legacyDeserializeFunc(_fullPath);
            // The default provider yields an item even when no file exists, so Load can return
            // non-null for a missing file; nothing is written back.
            if (item == null && _defaultProvider != null)
                item = _defaultProvider.Construct();
            return item;
        }

        public bool Save(T item)
        {
            return _reader.SerializeItem(item);
        }

        public bool Delete()
        {
            try
            {
                // A missing file reports false, as does any I/O or access error caught below.
                if (!File.Exists(_fullPath))
                    return false;
                File.Delete(_fullPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void SetAccessMode(AccessType mode)
        {
        }
    }
}
