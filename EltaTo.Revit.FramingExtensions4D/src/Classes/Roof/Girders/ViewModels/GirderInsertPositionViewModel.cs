/*
 * Manages where a roof girder goes: one of four positioning modes with its distance, a reference
 * level and an optional reference element, all written straight into the shared
 * GirderInsertionData. After each edit it asks the location calculation provider for a new
 * insertion line. On success it stores the result's LC; if the result has an error message, it
 * records that message against the input of the active mode. Validation errors are also published
 * on the event aggregator so an enclosing dialog can collect them. A girder type change published
 * on the same aggregator updates the data's symbol and triggers a recalculation, which stays off
 * until the constructor's initialization has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ac.Mui;
using EltaTo.Common.Events;
using EltaTo.Common.UI.PrismEvents;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.ViewModels
{
    /// <summary>
    /// Implements IDataErrorInfo so WPF bindings read each field's message through the indexer
    /// below, which looks it up in the UI error dictionary.
    /// </summary>
    public class GirderInsertPositionViewModel : ViewModelBaseWithUIValidation, IDataErrorInfo
    {
        #region Private Fields
        private IEventAggregator _eventAggregator;

        #endregion Private Fields

        #region Public Fields

        public Document Doc => _docH?.Doc;

        #endregion Public Fields

        #region Public Props

        /// <summary>
        /// Supplies the Revit document used to resolve type ids and to format lengths for display.
        /// </summary>
        private DocumentContainer _docH;
        private GirderInsertionData _girderInsertionData;
        private Element _selectedElement;
        private List<Element> _availableLevels;
        private Element _selectedLevel;
        /// <summary>
        /// Caption shown until an element is picked; the SelectedElementCategory setter never
        /// overwrites it with a blank value.
        /// </summary>
        private string _selectedElementCategory = Localization.GetString("globalCaptionNone");
        private IProvider<Element> _elementForDistanceFromProvider;
        private IValueProvider<Document, List<Element>> _levelProvider;
        private IValueProvider<GirderInsertionData, GirderLocationCalculationResult> _girderLocationCalculationProvider;
        private PositionBy _position;
        private double _verticalDistanceFromTopRidge;
        private double _horizontalDistanceFromTopRidge;
        private double _verticalDistanceFromLevel;
        private double _horizontalDistanceFromElement;
        /// <summary>
        /// False while Initialize assigns the properties one by one, so the recalculation that each
        /// setter triggers does nothing until every input is in place.
        /// </summary>
        private bool _isLoaded;
        private double _minElevation;

        public GirderInsertionData GirderInsertionData
        {
            get { return _girderInsertionData; }
            set { SetProperty(ref _girderInsertionData, value); }
        }

        public PositionBy Position
        {
            get { return _position; }
            // Each input setter keeps the same order: store the field, copy the value into
            // GirderInsertionData, recalculate from that data, then raise a change with an empty
            // property name, which by the INotifyPropertyChanged convention makes bindings re-read
            // every property.
            set
            {
                SetProperty(ref _position, value);
                // GirderInsertionData must be updated before CalculateInsertionLine, because the
                // provider reads only that object and not this view model's fields.
                GirderInsertionData.Position = value;
                CalculateInsertionLine();
                OnPropertyChanged("");
            }
        }


        /// <summary>
        /// These limits come from the ridge boundary and raise no notifications of their own; they
        /// refresh only through the all-properties change raised after each edit.
        /// </summary>
        public double MaxVerticalDistFromTop => GirderInsertionData.RidgeBoundary.MaxVerticalDistFromTop;
        public double MaxHorizontalDistFromEnd => GirderInsertionData.RidgeBoundary.MaxHorizontalDistFromEnd;
        /// <summary>
        /// Converts the limit from its Revit API length value into a string in the document's
        /// visible units and places it at {0} of the localized template, which has an English
        /// fallback.
        /// </summary>
        public string MaxVerticalDistFromTopMessage => string.Format(Localization.GetString("messageMaximalDistance", "Maximal possible distance is {0}"),
            MyUnit.ConvertLengthFromApiToVisibleStringValue(GirderInsertionData.RidgeBoundary.MaxVerticalDistFromTop,
                _docH.Doc));
        public string MaxHorizontalDistFromEndMessage => string.Format(Localization.GetString("messageMaximalDistance", "Maximal possible distance is {0}"),
            MyUnit.ConvertLengthFromApiToVisibleStringValue(GirderInsertionData.RidgeBoundary.MaxHorizontalDistFromEnd,
                _docH.Doc));
        public double VerticalDistanceFromTopRidge
        {
            get { return _verticalDistanceFromTopRidge; }
            set
            {
                SetProperty(ref _verticalDistanceFromTopRidge, value);
                GirderInsertionData.VerticalDistanceFromTopRidge = value;
                CalculateInsertionLine();
                OnPropertyChanged("");
            }
        }

        public double HorizontalDistanceFromTopRidge
        {
            get { return _horizontalDistanceFromTopRidge; }
            set
            {
                SetProperty(ref _horizontalDistanceFromTopRidge, value);
                GirderInsertionData.HorizontalDistanceFromTopRidge = value;
                CalculateInsertionLine();
                OnPropertyChanged("");
            }
        }

        public double VerticalDistanceFromLevel
        {
            get { return _verticalDistanceFromLevel; }
            set
            {
                SetProperty(ref _verticalDistanceFromLevel, value);
                GirderInsertionData.VerticalDistanceFromLevel = value;
                CalculateInsertionLine();
                OnPropertyChanged("");
            }
        }

        public double HorizontalDistanceFromElement
        {
            get { return _horizontalDistanceFromElement; }
            set
            {
                SetProperty(ref _horizontalDistanceFromElement, value);
                GirderInsertionData.HorizontalDistanceFromElement = value;
                CalculateInsertionLine();
                OnPropertyChanged("");
            }
        }

        #region Commands
        public RelayCommandWithRS SelectElementCommand { get; private set; }

        #endregion Commands

        public Element SelectedElement
        {
            get { return _selectedElement; }
            // A non-null element switches Position to HorizontalDistanceFromElement, and that
            // setter recalculates as well. A null value only updates ReferenceElement; it leaves
            // the mode and the insertion line unchanged.
            set
            {
                SetProperty(ref _selectedElement, value);
                GirderInsertionData.ReferenceElement = value;
                SelectedElementCategory = _selectedElement?.Category.Name;
                if (_selectedElement != null)
                {
                    Position = PositionBy.HorizontalDistanceFromElement;
                    CalculateInsertionLine();
                    OnPropertyChanged("");
                }

            }
        }
        public string SelectedElementCategory

        {
            get { return _selectedElementCategory; }
            set
            {
                // Null or blank values are ignored, so after the selection is cleared the
                // previously shown category caption stays.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    SetProperty(ref _selectedElementCategory, value);
                }

            }
        }

        public List<Element> AvailableLevels
        {
            get => _availableLevels;
            set => SetProperty(ref _availableLevels, value);
        }

        public Element SelectedLevel
        {
            get => _selectedLevel;
            set
            {
                SetProperty(ref _selectedLevel, value);
                // The as cast stores null in ReferenceLevel when the chosen element is not a
                // Level.
                GirderInsertionData.ReferenceLevel = _selectedLevel as Level;
                CalculateInsertionLine();
                OnPropertyChanged("");
            }
        }

        public string RidgeElevation => string.Format(Localization.GetString("labelRidgeElevation"),
            MyUnit.ConvertLengthFromApiToVisibleStringValue(GirderInsertionData.RidgeBoundary.Elevation,
                _docH.Doc));

        public double Elevation => GirderInsertionData.RidgeBoundary.Elevation;

        public double MinElevation
        {
            get
            {
                return _minElevation;
            }
            set
            {
                SetProperty(ref _minElevation, value);
            }
        }
        #endregion Public Props

        #region Public Constructors

        /// <summary>
        /// Subscription to girder type changes starts only after Initialize, so type selections
        /// published before that point are not received here.
        /// </summary>
        public GirderInsertPositionViewModel(
            DocumentContainer docH,
            IEventAggregator eventAggregator,
            GirderInsertionData girderInsertionData,
            IProvider<Element> elementForDistanceFromProvider,
            IValueProvider<Document, List<Element>> levelProvider,
            IValueProvider<GirderInsertionData, GirderLocationCalculationResult> girderLocationCalculationProvider)

        {
            _docH = docH;
            GirderInsertionData = girderInsertionData;
            _eventAggregator = eventAggregator;
            _elementForDistanceFromProvider = elementForDistanceFromProvider;
            _levelProvider = levelProvider;
            _girderLocationCalculationProvider = girderLocationCalculationProvider;
            Initialize();
            SubscibeEvents();

        }

        private void SubscibeEvents()
        {
            // Listens for the selection published by GirderSymbolSelectionViewModel's GirderType
            // setter.
            _eventAggregator.GetEvent<ItemChangedEvent<DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType>>().Subscribe(GirderTypeChangedEvent);
        }

        private void GirderTypeChangedEvent(DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType girderType)
        {
          
                // Resolves the chosen type's TypeUID in the document; a result that is not an
                // ElementType leaves GirderSymbol null through the as cast.
                GirderInsertionData.GirderSymbol = CollectorUtils.GetElement(_docH.Doc, girderType?.TypeUID) as ElementType;
           
           

            CalculateInsertionLine();
            OnPropertyChanged("");
        }
        #endregion Public Constructors

        #region Private Events

        #endregion Private Events

        #region Private Methods

        private void Initialize()
        {
            _isLoaded = false;
            // Passing the stored values back through the setters keeps the fields and the data in
            // step without calculating, because _isLoaded is still false.
            Position = GirderInsertionData.Position;
            VerticalDistanceFromTopRidge = GirderInsertionData.VerticalDistanceFromTopRidge;
            HorizontalDistanceFromTopRidge = GirderInsertionData.HorizontalDistanceFromTopRidge;
            VerticalDistanceFromLevel = GirderInsertionData.VerticalDistanceFromLevel;
            HorizontalDistanceFromElement = GirderInsertionData.HorizontalDistanceFromElement;
            // Levels are sorted by ascending elevation, and an element that is not a Level sorts
            // as elevation 0; for example, elevations 10 and -3 plus a non-Level element order as
            // -3, that element, 10.
            SelectElementCommand = new RelayCommandWithRS(ExecuteSelectElementCommand,
                CanExecuteSelectElementCommand); AvailableLevels = _levelProvider.Provide(_docH.Doc)
                ?.OrderBy(x => (x as Level)?.Elevation ?? 0).ToList();
            // Restores the saved reference level by UniqueId, falling back to the lowest level
            // when none was saved or it is not in the list.
            SelectedLevel = AvailableLevels.Find(x => x.UniqueId == (GirderInsertionData.ReferenceLevel)?.UniqueId) ??
                            AvailableLevels?.FirstOrDefault();
            // A saved reference element switches Position to HorizontalDistanceFromElement through
            // the setter, overriding the stored mode. Without one, the element mode falls back to
            // VerticalDistanceFromTopRidge, so the active mode never depends on a missing
            // reference.
            SelectedElement = GirderInsertionData.ReferenceElement;
            if (Position == PositionBy.HorizontalDistanceFromElement && SelectedElement == null)
            {
                Position = PositionBy.VerticalDistanceFromTopRidge;
            }
            // Only now runs the one effective calculation, over the complete set of restored
            // inputs.
            _isLoaded = true;
            CalculateInsertionLine();
            OnPropertyChanged("");
        }

        private bool CanExecuteSelectElementCommand(object obj)
        {
            return _elementForDistanceFromProvider != null;
        }
        /// <summary>
        /// HideEvent is published before the provider is asked for an element and ShowEvent after
        /// it returns; a null result clears the reference element.
        /// </summary>
        private void ExecuteSelectElementCommand(object obj)
        {
            _eventAggregator?.GetEvent<HideEvent>()?.Publish();
            SelectedElement = _elementForDistanceFromProvider?.Provide();
            _eventAggregator?.GetEvent<ShowEvent>()?.Publish();
        }

        /// <summary>
        /// Also called by GirderInsertionViewModel's OK command. All four distance errors are
        /// cleared first so a message from another mode does not linger. An error result is
        /// reported on the active mode's field and keeps the previous LC, while a null result
        /// changes nothing.
        /// </summary>
        public void CalculateInsertionLine()
        {
            if (_isLoaded)
            {
                RemoveUIValidationError("VerticalDistanceFromTopRidge");
                RemoveUIValidationError("HorizontalDistanceFromTopRidge");
                RemoveUIValidationError("VerticalDistanceFromLevel");
                RemoveUIValidationError("HorizontalDistanceFromElement");
                var result = _girderLocationCalculationProvider.Provide(GirderInsertionData);
                if (result != null)
                {
                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                    {
                        AddUIValidationError(CurrentPropertyNameOfCalculatedDistance(), result.ErrorMessage);
                        return;

                    }
                    GirderInsertionData.LC = result.LC;
                }
            }
        }

        /// <summary>
        /// Maps the active mode to the name of its bound distance property so the error appears on
        /// the field being edited; an unlisted value falls back to the vertical-from-top-ridge
        /// field.
        /// </summary>
        private string CurrentPropertyNameOfCalculatedDistance()
        {
            switch (Position)
            {
                case PositionBy.VerticalDistanceFromTopRidge:
                    return "VerticalDistanceFromTopRidge";

                case PositionBy.HorizontalDistanceFromTopRidge:
                    return "HorizontalDistanceFromTopRidge";

                case PositionBy.VerticalDistanceFromLevel:
                    return "VerticalDistanceFromLevel";
                case PositionBy.HorizontalDistanceFromElement:
                    return "HorizontalDistanceFromElement";
                default:
                    return "VerticalDistanceFromTopRidge";
            }
        }

        #region DataValidation


        public string Error => string.Empty;

        /// <summary>
        /// Returns the stored message for the bound property name, or an empty string meaning the
        /// field is valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (!_uiErrors.ContainsKey(columnName))
                    return string.Empty;

                return _uiErrors[columnName];
            }
        }

        private void CollectErrors(string propertyName)
        {
            return;
        }

        /// <summary>
        /// Besides storing the message, publishes it so GirderInsertionViewModel, which subscribes
        /// to AddViewModelErrorEvent, can disable its OK command.
        /// </summary>
        public override void AddUIValidationError(string propertyPath, string errorContent)
        {


            UiErrors[propertyPath] = errorContent;
            _eventAggregator?.GetEvent<AddViewModelErrorEvent>()?.Publish(new ViewModelError(propertyPath, errorContent));
            HasErrors = _uiErrors?.Count > 0;
        }

        /// <summary>
        /// The removal is published even when no error was stored under that key, so the parent
        /// drops its copy in any case.
        /// </summary>
        public override void RemoveUIValidationError(string propertyPath)
        {

            if (UiErrors.ContainsKey(propertyPath))
                UiErrors.Remove(propertyPath);
            _eventAggregator?.GetEvent<RemoveViewModelErrorEvent>()?.Publish(new ViewModelError(propertyPath));
            HasErrors = _uiErrors?.Count > 0;
        }
        #endregion

        #endregion Private Methods
    }
}
