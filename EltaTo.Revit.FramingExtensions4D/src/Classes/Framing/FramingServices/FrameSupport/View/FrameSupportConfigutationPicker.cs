/*
 * Runs the settings dialog for automatic supports: the stored settings are loaded, wrapped in a
 * view model and shown in a template window. Only an accepted dialog copies the edits into the
 * model and saves it. Pick returns that model, or null when the dialog is not accepted.
 */
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.ViewModel;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View
{
    public class FrameSupportConfigutationPicker
    {
        readonly ISingularRepositoryWithMaybe<AutoPlaceFrameSupportSettings> _autoPlaceSupportSettingsRepository;

        public FrameSupportConfigutationPicker(
            ISingularRepositoryWithMaybe<AutoPlaceFrameSupportSettings> autoPlaceSupportSettingsRepository)
        {
            _autoPlaceSupportSettingsRepository = autoPlaceSupportSettingsRepository;
        }

        public AutoPlaceFrameSupportSettings Pick()
        {
            var model = _autoPlaceSupportSettingsRepository.Get().Value;
            var window = new TemplateWindowHost();
            // Template lookups made by the window's content, such as the tab content template
            // selector's, search these merged resources.
            SetTemplateDictionaries(window);
            var viewModel = new AutoPlaceFrameSupportSettingsViewModel(model);
            window.DataContext = viewModel; 
            window.Width = 330;
            window.Height = 370;
            window.Title = "Automatically Add Frame Supports";

            // ShowDialog returns a nullable bool; false and null both count as cancelled.
            if (window.ShowDialog() != true)
            {
                return null;
            }

            viewModel.UpdateModel(model);
            _autoPlaceSupportSettingsRepository.Save(model);
            return model;
        }

        void SetTemplateDictionaries(TemplateWindowHost window)
        {
            // Pack URI pointing at the template XAML compiled into this assembly.
            var externalResources = new ResourceDictionary
            {
                Source = new System.Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Classes\\Framing\\FramingServices\\FrameSupport\\View\\FrameSupportTemplates.xaml", System.UriKind.RelativeOrAbsolute)
            };

            window.Resources.MergedDictionaries.Add(externalResources);
        }
    }
}
