// Stand-in for the maker's platform library Ac.Products: the components of a product.
using System;
using System.Collections.Generic;

namespace Ac.Products
{
    public class Components : List<Component>
    {
        /// <summary>The component with the id (case-insensitive), or null.</summary>
        public Component GetComponent(string id)
            => Find(c => string.Equals(c.Id, id, StringComparison.OrdinalIgnoreCase));
    }
}
