// Stand-in for the maker's platform library Ac.Products: the installed components of a product.
using System;
using System.Collections.Generic;

namespace Ac.Products
{
    public class InstalledComponents : List<InstalledComponent>
    {
        /// <summary>The installed component with the id (case-insensitive), or null.</summary>
        public InstalledComponent GetInstalledComponent(string id)
            => Find(c => string.Equals(c.Id, id, StringComparison.OrdinalIgnoreCase));
    }
}
