// Stand-in for the maker's platform library Ac.Products: the parameters of a product or component
// description.
using System.Collections.Generic;

namespace Ac.Products
{
    public class Parameters : List<Parameter>
    {
        /// <summary>The value under the key, or null when the key is not there.</summary>
        public string GetValue(string key) => Find(p => p.Key == key)?.Value;
    }
}
