/*
 * Binds the file-naming settings to a view through the lists of prefix and postfix providers, the
 * chosen provider from each list and the separator. Setting a chosen provider or the separator
 * raises change notification and then copies the provider's Guid or the separator into the wrapped
 * FileNaming. FileNamig must therefore be assigned before those setters run, which the constructor
 * does first. The constructor loads prefixes from the injected source and postfixes from
 * NamePostfixesProvider, then selects the providers whose Guid matches the stored one, falling
 * back to the first entry of each list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.CncUtils.Model.FileNamimg.Providers;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg
{
    public class FileNamingViewModel : BindableBase
    {
        private INameProvider<Element> _namePrefixProvider;
        private List<INameProvider<Element>> _namePrefixProviders;
        private INameProvider<Element> _namePostfixProvider;
        private List<INameProvider<Element>> _namePostfixProviders;
        private string _separator;
     
        public FileNaming FileNamig { get; set; }

        public INameProvider<Element> NamePrefixProvider
        {
            get => _namePrefixProvider;
            set
            {
                SetProperty(ref _namePrefixProvider, value);
                // The value must be non-null, because its Guid is copied into the persisted
                // settings.
                FileNamig.NamePrefixProviderGuid = _namePrefixProvider.Guid;
            }
        }

        public List<INameProvider<Element>> NamePrefixProviders
        {
            get => _namePrefixProviders;
            set
            {
                SetProperty(ref _namePrefixProviders, value);
            } 
        }

        public string Separator
        {
            get => _separator;
            set
            {
                SetProperty(ref _separator, value);
                // Keeps the persisted FileNaming in step with every separator edit from the view.
                FileNamig.Separator = _separator;
            }
        }

        public INameProvider<Element> NamePostfixProvider
        {
            get => _namePostfixProvider;
            set
            {
                SetProperty(ref _namePostfixProvider, value);
                FileNamig.NamePostfixProviderGuid = _namePostfixProvider.Guid;
            }
        }

        public List<INameProvider<Element>> NamePostfixProviders
        {
            get => _namePostfixProviders;
            set
            {
                SetProperty(ref _namePostfixProviders, value);
            }
        }

       [XmlIgnore]
       public bool FileNamingVmVisible { get; set; }

        public FileNamingViewModel(FileNaming fileNamig, IProvider<List<INameProvider<Element>>> namePrefixesProvider,
            bool fileNamingVisible = true)
        {
            FileNamig = fileNamig;
            // Goes through the property setter, which writes the same value back into FileNaming
            // and raises change notification.
            Separator = fileNamig.Separator;
            
            NamePrefixProviders = namePrefixesProvider.Provide();
            NamePostfixProviders = new NamePostfixesProvider().Provide();

            // If the stored Guid matches no entry, the first entry is chosen and its Guid
            // overwrites the stored one through the setter; when the source is
            // NamePrefixesProvider, that first entry is EmptyNameProvider.
            NamePrefixProvider = NamePrefixProviders.FirstOrDefault(x => x.Guid == FileNamig.NamePrefixProviderGuid) ??
                                 NamePrefixProviders.FirstOrDefault();

            NamePostfixProvider = NamePostfixProviders.FirstOrDefault(x => x.Guid == FileNamig.NamePostfixProviderGuid) ??
                                 NamePostfixProviders.FirstOrDefault();
        }
    }
}
