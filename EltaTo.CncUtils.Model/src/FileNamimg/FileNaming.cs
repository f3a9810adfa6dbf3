/*
 * Holds the persisted file-name settings: the Guids of the chosen prefix and postfix name
 * providers and the separator placed between them.
 */
namespace EltaTo.CncUtils.Model.FileNamimg
{
    public class FileNaming
    {
        public string NamePrefixProviderGuid { get; set; } = "9C63AB11-D62B-49EE-B29A-6C9E862A759B";
        
        public string Separator { get; set; } = "_";

        /// <summary>
        /// Matches FMSortMarkNameProvider.Guid, so by default the sort mark is the postfix.
        /// </summary>
        public string NamePostfixProviderGuid { get; set; } = "C43DA3CA-2A14-40D8-B0CD-F1F3D6CD68E4";//FMSortMark
        
        public FileNaming()
        {
        }

        public override string ToString()
        {
            return $"{NamePrefixProviderGuid}{Separator}{NamePostfixProviderGuid}";
        }
    }
}
