/*
 * Keeps an ObservableCollection of view models in step with a collection of models, in both
 * directions. Adds, removes and resets on the view-model side are copied to the models. When the
 * models raise change events, view models are created or removed to match. The shared
 * _synchDisabled flag stops each side's change from echoing back through the other handler. Move
 * and Replace actions are copied in neither direction.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    using EltaTo.Wpf.Extensions.Model;
    public class VmCollection<TViewModel, TModel> : ObservableCollection<TViewModel> where TViewModel : class where TModel : class
    {
        private readonly ICollection<TModel> _models;
        private bool _synchDisabled;
        private readonly Func<TModel, TViewModel> _viewModelProvider;

        /// <summary>
        /// Starts with a view model for each model and follows both sides from then on; with no
        /// models a list of its own is kept.
        /// </summary>
        public VmCollection(ICollection<TModel> models, Func<TModel, TViewModel> viewModelProvider)
        {
            _models = models ?? new List<TModel>();
            _viewModelProvider = viewModelProvider;
            // The collection is filled before the handlers are attached, with syncing off, so the
            // first view models do not push their models back into _models.
            FetchFromModels();
            base.CollectionChanged += ViewModelCollectionChanged;
            // Changes on the model side are followed only when the model collection raises change
            // events. A plain list is only written to.
            if (_models is INotifyCollectionChanged observableModels)
                observableModels.CollectionChanged += ModelCollectionChanged;
        }
        /// <summary>
        /// Forwards to the base event, and sealed so subclasses cannot reroute subscriptions.
        /// </summary>
        public sealed override event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { base.CollectionChanged += value; }
            remove { base.CollectionChanged -= value; }
        }
        public void FetchFromModels()
        {
            // Syncing is off while rebuilding, so neither Clear nor the adds reach the models.
            _synchDisabled = true;
            Clear();
            foreach (var model in _models)
                AddForModel(model);
            _synchDisabled = false;
        }
        private void ViewModelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_synchDisabled)
                return;

            _synchDisabled = true;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // OfType keeps only view models that are SimpleModelWrapper<TModel> and drops
                    // null models. Other view models never reach _models.
                    foreach (var v in e.NewItems.OfType<SimpleModelWrapper<TModel>>().Select(v => v.Model).OfType<TModel>())
                        _models.Add(v);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var v in e.OldItems.OfType<SimpleModelWrapper<TModel>>().Select(v => v.Model).OfType<TModel>())
                        _models.Remove(v);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Clear on this collection raises Reset with no NewItems, so this branch
                    // empties the models.
                    _models.Clear();
                    if (e.NewItems != null)
                        foreach (var v in e.NewItems.OfType<SimpleModelWrapper<TModel>>().Select(v => v.Model).OfType<TModel>())
                            _models.Add(v);
                    break;
            }
                _synchDisabled = false;
        }
        private void ModelCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (_synchDisabled)
                return;

            _synchDisabled = true;
            switch (notifyCollectionChangedEventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var v in notifyCollectionChangedEventArgs.NewItems.OfType<TModel>())
                        Add(CreateViewModel(v));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var v in notifyCollectionChangedEventArgs.OldItems.OfType<TModel>())
                        Remove(GetViewModelOfModel(v));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    Clear();
                    // FetchFromModels clears again and rebuilds from the current models.
                    FetchFromModels();
                    break;
            }
                _synchDisabled = false;
        }
        private TViewModel CreateViewModel(TModel model)
        {
            return _viewModelProvider(model);
        }
        private TViewModel? GetViewModelOfModel(TModel model)
        {
            return Items.OfType<SimpleModelWrapper<TModel>>().FirstOrDefault(v => v.Model == model) as TViewModel;
        }

        /// <summary>
        /// After construction, adding here also puts the model into _models through the view-model
        /// handler. Pass a model that is not already there, or it is added twice.
        /// </summary>
        public void AddForModel(TModel model)
        { 
            Add(CreateViewModel(model));
        }

        /// <summary>
        /// Creates a TSpecificModel with its parameterless constructor. Adding its view model puts
        /// the new model into _models as well.
        /// </summary>
        public void AddNew<TSpecificModel>() where TSpecificModel: TModel, new()
        {
            var om = new TSpecificModel();
            Add(CreateViewModel(om));
        }
    }
}
