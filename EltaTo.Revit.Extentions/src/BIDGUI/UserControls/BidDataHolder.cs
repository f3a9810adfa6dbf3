using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    /// The data a bid data browser shows: its elements, the categories they were collected for and
    /// the table built from them.
    /// </summary>
    public class BidDataHolder
    {
        public List<ElementInfoCS> Elements = new List<ElementInfoCS>();

        public List<Category> Categories = new List<Category>();

        public DataTable DataTable;

        /// <summary>
        /// Id values of the categories; the commands offered depend on them.
        /// </summary>
        public List<long> CategoriesId => Categories.Where(category => category != null).Select(category => category.Id.IntOrLong()).ToList();

        /// <summary>
        /// Names of the categories, each once; a configuration is kept per category name.
        /// </summary>
        public List<string> GetBidDataCategoryNames()
        {
            return Categories.Where(category => category != null).Select(category => category.Name).Distinct().ToList();
        }
    }
}
