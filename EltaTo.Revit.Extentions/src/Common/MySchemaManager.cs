using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using System.Linq;

namespace EltaTo.Revit.Extentions.Common
{
    /// <summary>
    /// Clears the data the add-ins keep on a document's elements in extensible storage.
    /// </summary>
    public class MySchemaManager
    {
        /// <summary>
        /// The vendor ids the add-ins' schemas are built with.
        /// </summary>
        private static readonly string[] _vendorIds = { "NORSATIA", "AGAC" };

        /// <summary>
        /// Erases from the document every entity of the add-ins' schemas known in this session;
        /// other vendors' schemas are left alone. Needs an open transaction.
        /// </summary>
        public void ManageSchemas(Document doc)
        {
            foreach (Schema schema in Schema.ListSchemas().Where(s => _vendorIds.Contains(s.VendorId)))
            {
                doc.EraseSchemaAndAllEntities(schema);
            }
        }
    }
}
