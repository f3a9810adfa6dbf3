// Stand-in for the maker's platform library Ac.Products: a component as installed on this machine.
namespace Ac.Products
{
    public class InstalledComponent
    {
        public string Id { get; set; }

        /// <summary>Folder the component's assemblies were installed in.</summary>
        public string ProgramLocation { get; set; }

        /// <summary>Folder of the component's library ("Library" under the program folder).</summary>
        public string LibraryLocation { get; set; }
    }
}
