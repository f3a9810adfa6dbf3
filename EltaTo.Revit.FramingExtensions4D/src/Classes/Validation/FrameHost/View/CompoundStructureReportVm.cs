/*
 * View model for the compound-structure layer report. It holds the layer validation results and,
 * on selection, hands the selected result's frame host to a command that opens type properties.
 * The document-only constructor creates one UIApplication from the document's application and
 * shares it between the document container and that command. The items constructor chains to it
 * first.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class CompoundStructureReportVm : BindableBase
    {
        private CompoundStructureLayerValidationResult _selectedItem;
        private bool _isOpenTypePropertiesVisible;

        public ObservableCollectionEx<CompoundStructureLayerValidationResult> Items { get; set; }

        public bool IsOpenTypePropertiesVisible
        {
            get => _isOpenTypePropertiesVisible;
            set
            {
                SetProperty(ref _isOpenTypePropertiesVisible, value);
                _isOpenTypePropertiesVisible = value;
            }
        }

        public CompoundStructureLayerValidationResult SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                // OpenTypeProperties has a public setter, so the command may be null when the
                // selection changes.
                if (OpenTypeProperties != null)
                {
                    OpenTypeProperties.SelectedElement = value?.FrameHost;
                }
            }
        }

        public OpenTypePropertiesCommand OpenTypeProperties { get; set; }

        public DocumentContainer DocHolder { get; set; }

        /// <summary>
        /// Chains to the document-only constructor first, so the command exists before any
        /// selection is made.
        /// </summary>
        public CompoundStructureReportVm(IEnumerable<CompoundStructureLayerValidationResult> items, Document doc) : this(doc)
        {
            Items = new ObservableCollectionEx<CompoundStructureLayerValidationResult>(items);
        }

        public CompoundStructureReportVm(Document doc)
        {
            var uiApp = new UIApplication(doc.Application);
            DocHolder = new DocumentContainer(uiApp);
            OpenTypeProperties = new OpenTypePropertiesCommand(uiApp);
        }
    }
}
