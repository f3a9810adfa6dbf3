/*
 * View model for the area report list. It holds the report lines and passes each newly selected
 * line's element to the command that selects that element in the Revit view. The three-argument
 * constructor first chains to the document-only one, which builds the document container from the
 * document's application. It then sets the items and the command.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class AreaReportVm : BindableBase
    {
        private AreaReportLine _selectedItem;
        public ObservableCollectionEx<AreaReportLine> Items { get; set; }

        public AreaReportLine SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                // Clearing the selection passes a null element to the command.
                SelectElementInViewCommand.SelectedElement = value?.Element;
            }
        }

        public SelectElementInViewCommand SelectElementInViewCommand { get; set; }
        public DocumentContainer DocHolder { get; set; }

        public AreaReportVm(IEnumerable<AreaReportLine> items, Document doc, SelectElementInViewCommand selectElementInViewCommand) : this(doc)
        {
            Items = new ObservableCollectionEx<AreaReportLine>(items);
            SelectElementInViewCommand = selectElementInViewCommand;
        }

        /// <summary>
        /// Sets up only the document container; Items and SelectElementInViewCommand stay null
        /// unless the other constructor or the setters fill them.
        /// </summary>
        public AreaReportVm(Document doc)
        {
            DocHolder = new DocumentContainer(new UIApplication(doc.Application));
        }
    }
}
