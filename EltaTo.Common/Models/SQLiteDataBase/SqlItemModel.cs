using EltaTo.Common.Models.Base;

namespace EltaTo.Common.Models.SQLiteDataBase
{
    /// <summary>
    /// An item of a repository as the repository manager lists it: its id, its name, its full
    /// name (the path within the repository) and the image that previews it.
    /// </summary>
    public class SqlItemModel : IRepositoryItemViewModel
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string PreviewImageFullPath { get; set; }
    }
}
