/*
 * Runs the hip/valley configuration tree window from a repository filtered by frame layer type,
 * and lets the user switch that filter between Frame and Siding. The constructor order matters: it
 * opens the repository with the default filter, assigns the form, builds the selector control,
 * fetches the mark repository, and only then initializes the base manager. Changing the selection
 * updates the repository filter and reloads the tree. When the window closes with a confirmed
 * dialog result, every mark configuration is written out.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Ac.Mui;
    using Localization = Ac.Mui.Localization;
    using Grid = System.Windows.Controls.Grid;
    using Autodesk.Revit.DB;
    using EltaTo.CollectionExtensions;
    using EltaTo.CommonControls.UI.TreeConfiguration;
    using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
    using EltaTo.Repository.Common;
    using EltaTo.Repository.Repositories.Implementations;
    using EltaTo.Wpf.Extensions.Base;
    using EltaTo.Common.Model;
    using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
    using System.Collections.ObjectModel;
    using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
    using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

    public class HipValleyConfigVmConfigManager :
        GenericConfigManager<HipValleyConfigVm, HipValleyVmTreeWindowVM>
    {
        /// <summary>
        /// Selector view model; the manager listens to its PropertyChanged to keep the repository
        /// filter in step with the combobox.
        /// </summary>
        HipValleyCurrentFrameLayerTypeVm _vm;
        private readonly HipValleyConfigRepository _repo;
        private readonly HipValleyMarkRepository _hipValleyMarkRepository;
        /// <summary>
        /// Starting filter, used both to open the repository and to seed the selector, so both
        /// begin on Frame.
        /// </summary>
        private readonly FrameLayerType _currentFrameLayerType = FrameLayerType.Frame;

        public HipValleyConfigVmConfigManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "") : base()
        {
            _repo = HipValleyConfigRepository.GetRepository(doc, _currentFrameLayerType);
            // This must be assigned before CreateFrameLayerConfigrationControls, which writes to
            // the form's label and custom-control grid.
            _form = form;
            CreateFrameLayerConfigrationControls();
            
            _hipValleyMarkRepository = HipValleyMarkRepository.GetRepository();
           
            // Each configuration is wrapped in a tree item view model, and every item receives the
            // same mark repository instance.
            Initalize((GenericRepository<HipValleyConfigVm>)_repo, x => new HipValleyVmTreeWindowVM(x, _hipValleyMarkRepository), form, doc, activateConfiguration);
            ((Window)_form).Closing += FormOnClosing;
        }

        /// <summary>
        /// Mark configurations are persisted only when DialogResult is true; a null or false result
        /// leaves them unwritten. Any exception is caught and ignored, so the close goes ahead
        /// either way.
        /// </summary>
        private void FormOnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            try
            {
                var parentWindow = sender as Window;
                if (parentWindow != null)
                {
                    if (parentWindow.DialogResult != null)
                    {
                        if ((bool)parentWindow.DialogResult)
                        {
                            // configurations were confirmed, write them on disk
                            _hipValleyMarkRepository.Configurations.ForEachExt(c =>
                            {
                                c.Item.Persist("");
                            });
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both base hooks are overridden with empty bodies, so these events trigger no extra work
        /// here.
        /// </summary>
        protected override void OnNoConfigurationsFound(List<HipValleyConfigVm> configsFromRepository)
        {

        }

        protected override void OnAllConfigurationsWasReadFromRepository(List<HipValleyConfigVm> configsFromRepository)
        {

        }

        void CreateFrameLayerConfigrationControls()
        {
            _form.labelConfiguration.Content = Localization.GetString("globalCaptionConfigurationName");
            var grid = _form.gridForCustomControls;
             // Each entry uses the enum description as both of its display texts and carries the
             // enum value itself.
             var comboboxLayerTypeSource = new ObservableCollection<DisplayModel<FrameLayerType>>()
            {
                new DisplayModel<FrameLayerType>(FrameLayerType.Frame.GetDescription(),FrameLayerType.Frame.GetDescription(), FrameLayerType.Frame),
                new DisplayModel<FrameLayerType>(FrameLayerType.Siding.GetDescription(),FrameLayerType.Siding.GetDescription(), FrameLayerType.Siding)
            };
            _vm = new HipValleyCurrentFrameLayerTypeVm()
            {
                ComboboxSource = comboboxLayerTypeSource,
                CurrentFrameLayerType = _currentFrameLayerType
            };
            // Subscribed before the control is bound, so any selection the user makes reaches the
            // handler.
            _vm.PropertyChanged += PropertyChanged;

            var ctrlFrameLayerTypeSelector = new FrameLayerTypeSelector();
            ctrlFrameLayerTypeSelector.labelConfiguration.Content = Localization.GetString("labelConfigurationType");
            ctrlFrameLayerTypeSelector.DataContext = _vm;
            grid.Children.Add(ctrlFrameLayerTypeSelector);
            // The selector goes in row 0 of the form's custom grid.
            Grid.SetRow(ctrlFrameLayerTypeSelector, 0);
        }

        private void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes and null event args are ignored.
            if (e?.PropertyName == nameof(HipValleyCurrentFrameLayerTypeVm.CurrentFrameLayerType))
            {
                // Picking the value that is already active causes no reload.
                if (_repo.FrameLayerFilter != _vm.CurrentFrameLayerType)
                {
                    _repo.FrameLayerFilter = _vm.CurrentFrameLayerType;
                    // The tree is reloaded once after the new filter is set, and again if the
                    // repository then reports available configurations.
                    Reload(true);
                    if (_repo.CheckIfAnyAvailable())
                    {
                        Reload(true);
                    }
                }
            }
        }
    }
    

    /// <summary>
    /// SetProperty raises PropertyChanged only when a value actually changes, which drives the
    /// manager's filter handler.
    /// </summary>
    public class HipValleyCurrentFrameLayerTypeVm : BindableBase
    {
        private FrameLayerType _currentFrameLayerType = FrameLayerType.Frame;
        private ObservableCollection<DisplayModel<FrameLayerType>> _comboboxSource;
        
        public FrameLayerType CurrentFrameLayerType
        {
            get => _currentFrameLayerType;
            set => SetProperty(ref _currentFrameLayerType, value);
        }

        public ObservableCollection<DisplayModel<FrameLayerType>> ComboboxSource
        {
            get => _comboboxSource;
            set => SetProperty(ref _comboboxSource, value);
        }
    }
}
