/*
 * Builds the report window, attaches a view model created with the window's tab control so tab
 * changes drive the export, and shows it without blocking. The summary is assigned after
 * construction. The window's size is set before its persisted settings are bound. Its owner is set
 * to Revit before Show.
 */
using EltaTo.Common.UI;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class ValidationView
    {
        public void Show(PreFrameValidationSettings model, ValidationResultsModel results, Document doc, string title)
        {
            var view = new ValidatorReport();

            var vm = new ValidationResultsVm(model, results, view.tabControl, doc);
            vm.Summary = results.Summary;
            view.DataContext = vm;

            view.Width = 600;
            view.Height = 600;

            view.Title = title;
            view.BindWindowSettingsToFile("FrameValidationReportWindowSettings.xml");
            RevitOwnerWindowHandler.SetOwner(view);
            view.Show();
        }
    }
}
