/*
 * Builds an element's file name from a FileNaming setting. The constructor resolves the prefix and
 * postfix providers by Guid from fresh NamePrefixesProvider and NamePostfixesProvider lists,
 * falling back to each list's first entry, and Provide joins their outputs.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class FileNameProvider : INameProvider<Element>
    {
        public FileNaming FileNamig { get; private set; }
        public INameProvider<Element> NamePrefixProvider { get; private set; }
        public INameProvider<Element> NamePostfixProvider { get; private set; }
        public string Name { get; set; }
        public string Guid { get; set; }

        public FileNameProvider(FileNaming fileNamig)
        {
            FileNamig = fileNamig;
            var namePrefixProviders = new NamePrefixesProvider().Provide();
            var namePostfixProviders = new NamePostfixesProvider().Provide();
            // The providers are resolved only here, so later changes to the Guids in FileNamig are
            // not picked up, while Separator is read on every Provide call.
            NamePrefixProvider = namePrefixProviders.FirstOrDefault(x => x.Guid == FileNamig.NamePrefixProviderGuid) ??
                                 namePrefixProviders.FirstOrDefault();

            NamePostfixProvider = namePostfixProviders.FirstOrDefault(x => x.Guid == FileNamig.NamePostfixProviderGuid) ??
                                 namePostfixProviders.FirstOrDefault();
        }

        public string Provide(Element source)
        {
            var namePre = NamePrefixProvider.Provide(source);
            var namePost = NamePostfixProvider.Provide(source);
            // A null, empty or whitespace prefix drops both the prefix and the separator. For
            // example, prefix "P1", separator "_" and postfix "A12" give "P1_A12", while
            // EmptyNameProvider as prefix gives "A12".
            if (!string.IsNullOrWhiteSpace(namePre))
            {
                return namePre + FileNamig.Separator + namePost;
            }

            return namePost;
        }
    }
}
