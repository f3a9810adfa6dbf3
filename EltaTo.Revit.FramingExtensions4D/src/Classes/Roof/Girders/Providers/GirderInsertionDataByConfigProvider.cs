/*
 * Shows a modal girder insertion dialog filled in from the incoming insertion data, and returns
 * the edited data, or null when the dialog is cancelled or no girder type resolves. One Prism
 * event aggregator instance is passed to the position view model, the symbol-selection view model,
 * the insertion view model and the window, so events published through it reach all of them. The
 * girder type selected when the dialog opens comes from the data's current symbol, with the
 * configured type as fallback. After the dialog is accepted, the data held by the position view
 * model is taken, and its symbol is looked up again in the document by the chosen type id.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.ReferenceElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Views;
using GongSolutions.Wpf.DragDrop.Utilities;
using Prism.Events;
using Autodesk.Revit.DB;
using Ac.Mui;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;

public class GirderInsertionDataByConfigProvider : IValueProvider<GirderInsertionData, GirderInsertionData>
{
    private DocumentContainer _docH;

    public GirderInsertionDataByConfigProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public GirderInsertionData Provide(GirderInsertionData insertionData)
    {
        var eventAggregator = new EventAggregator();
        var positionVM = new GirderInsertPositionViewModel(_docH, eventAggregator, insertionData,
            new WallOrBeamForHorizontalDistanceProvider(_docH, insertionData.Datum.FV),
            new ElementsProviderOfCategory(BuiltInCategory.OST_Walls),
            new GirderLocationCalculationWithFormulasProvider(_docH));
        
        // The symbol already on the data wins. The configured type id is used only when the symbol
        // is null or its id is blank. When neither is set, typeUID stays null or blank and is
        // passed on as it is.
        var typeUID = insertionData.GirderSymbol?.UniqueId;

        if (string.IsNullOrWhiteSpace(typeUID))
        {
            if (!string.IsNullOrWhiteSpace(insertionData.Config?.Config?.GirderType?.TypeUID))
            {
                typeUID = insertionData.Config?.Config?.GirderType?.TypeUID;
            }
        }

        var symbolSelectionVM =
            new GirderSymbolSelectionViewModel(_docH, eventAggregator, typeUID);

        var insertionVM = new GirderInsertionViewModel(_docH, eventAggregator, positionVM, symbolSelectionVM);
        var insertionWindow = new GirderInsertionView(eventAggregator, insertionVM);
        // ShowDialog returns a nullable bool, so both null and false are treated as a cancel.
        var result = insertionWindow.ShowDialog();

        if (result is not null && result.Value)
        {
            // Both view models are read back from the window's DataContext, so the result reflects
            // whatever instance the window ended with.
            symbolSelectionVM = (insertionWindow.DataContext as GirderInsertionViewModel).GirderSymbolSelectionVM;

            insertionData = (insertionWindow.DataContext as GirderInsertionViewModel).PositionVM
                .GirderInsertionData;

            // This returns null if no type was chosen, if the id matches no element, or if the
            // match is not an ElementType. In those cases the method returns null even though the
            // dialog was accepted.
            insertionData.GirderSymbol = CollectorUtils
                    .GetElement(_docH.Doc, symbolSelectionVM.GirderType?.TypeUID) as
                ElementType;

            if (insertionData.GirderSymbol != null)
            {
                return insertionData;
            }
        }

        return null;
    }
}
