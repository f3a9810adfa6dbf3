using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// Loads families and single family types from files, with or without overwriting the
    /// parameter values of the family already in the document. With useOwnTransaction the load
    /// runs in a transaction of its own named transactionName.
    /// </summary>
    public static class FamilyLoaderUtilities
    {
        public static Family LoadFamilyOverwriteExisting(Document doc, string path, bool useOwnTransaction, ref LoadFamilyResult result, string transactionName)
        {
            return LoadFamily(doc, path, new FamilyLoadOptions(true, true), useOwnTransaction, ref result, transactionName);
        }

        public static Family LoadFamilyDoNotOverwriteParameters(this Document doc, string path, bool useOwnTransaction, ref LoadFamilyResult result, string transactionName)
        {
            return LoadFamily(doc, path, new FamilyLoaderOptions.FamilyLoadOptionsDoNotOvewrite(), useOwnTransaction, ref result, transactionName);
        }

        /// <summary>
        /// The type named typeName of the family file, loaded into the document; null when the
        /// file has no such type. A type already in the document is returned as it is.
        /// </summary>
        public static FamilySymbol LoadFamilySymbolOverwriteParameters(Document doc, string path, string typeName)
        {
            return LoadFamilySymbol(doc, path, typeName, new FamilyLoadOptions(true, true));
        }

        public static FamilySymbol LoadFamilySymbolDoNotOverwriteParameters(Document doc, string path, string typeName)
        {
            return LoadFamilySymbol(doc, path, typeName, new FamilyLoaderOptions.FamilyLoadOptionsDoNotOvewrite());
        }

        private static FamilySymbol LoadFamilySymbol(Document doc, string path, string typeName, IFamilyLoadOptions options)
        {
            if (doc.LoadFamilySymbol(path, typeName, options, out var symbol))
                return symbol;
            var familyName = System.IO.Path.GetFileNameWithoutExtension(path);
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(x => x.Name == typeName && x.FamilyName == familyName);
        }

        private static Family LoadFamily(Document doc, string path, IFamilyLoadOptions options, bool useOwnTransaction, ref LoadFamilyResult result, string transactionName)
        {
            Transaction transaction = null;
            if (useOwnTransaction)
            {
                transaction = new Transaction(doc, transactionName);
                transaction.Start();
            }

            var loaded = doc.LoadFamily(path, options, out var family);
            result = loaded ? LoadFamilyResult.LoadedByFamilyWithSameParametersOverwritten : LoadFamilyResult.NotLoaded;
            transaction?.Commit();
            return family;
        }
    }
}
