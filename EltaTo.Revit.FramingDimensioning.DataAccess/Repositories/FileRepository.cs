using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The names of the files of one extension in a folder, without the extension, in name order:
    /// the configurations kept there, one file each.
    /// </summary>
    public class FileRepository : IGetRepositoryWithMaybe<string>
    {
        private readonly string _folder;
        private readonly string _extension;

        public FileRepository(string folder, string extension)
        {
            _folder = folder;
            _extension = extension;
        }

        public List<string> Get()
        {
            if (!Directory.Exists(_folder))
                return new List<string>();

            return Directory.GetFiles(_folder, "*" + _extension)
                .Select(Path.GetFileNameWithoutExtension)
                .OrderBy(name => name)
                .ToList();
        }

        /// <summary>
        /// The name, when a file of that name is there.
        /// </summary>
        public Maybe<string> Get(string id)
        {
            return Maybe<string>.Some(Get().FirstOrDefault(name => name == id));
        }
    }
}
