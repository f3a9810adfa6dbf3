/*
 * Chooses the girder type. It lists the project's valid beam types that HipValleyInserter accepts
 * as girders, wrapped as SerializedType, and preselects the type whose TypeUID was passed in, or
 * else the first one. Each selection is published as ItemChangedEvent<SerializedType>, which
 * GirderInsertPositionViewModel uses to set the girder symbol. Validation is lazy: when a binding
 * reads the indexer for the type list or the selection, that error is recomputed and published so
 * the dialog can block OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ac.Mui;
using EltaTo.Common.Events;
using EltaTo.ElementExtentions;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Prism.Events;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.ViewModels
{
    public class GirderSymbolSelectionViewModel : ViewModelBaseWithUIValidation, IDataErrorInfo
    {
        #region Private Fields

        private IEventAggregator _eventAggregator;

        #endregion Private Fields



        #region Public Fields

        public Document Doc => _docH?.Doc;

        #endregion Public Fields

        #region Public Props

        private DocumentContainer _docH;
        private List<SerializedType> _availableGirderTypes;
        private SerializedType _girderType;
        private string _initialGirderTypeUid;

        public List<SerializedType> AvailableGirderTypes
        {
            get { return _availableGirderTypes; }
            set { SetProperty(ref _availableGirderTypes, value); }
        }

        public SerializedType GirderType
        {
            get { return _girderType; }
            set
            {
                SetProperty(ref _girderType, value);
                // Published on every assignment, including the preselection made during
                // construction and null values.
                _eventAggregator?.GetEvent<ItemChangedEvent<SerializedType>>()?.Publish(_girderType);
            }
        }

        #endregion Public Props

        #region Public Constructors

        public GirderSymbolSelectionViewModel(

                        DocumentContainer docH,
                        IEventAggregator eventAggregator,
                        string initialGirderTypeUid)

        {
            _docH = docH;
            _eventAggregator = eventAggregator;
            _initialGirderTypeUid = initialGirderTypeUid;
            Initialize();
        }


        private void Initialize()
        {
            // A null result from the inserter leaves the list null; the later lookups then fall
            // through to a null GirderType.
            AvailableGirderTypes = HipValleyInserter
                .GetAvailableFamilySymbolsByRoofBeamType(BeamUtils.GetValidBeamTypes(_docH.Doc, false, true, true),
                    RoofBeamType.Girder)
                ?.Select(x => new SerializedType(x))?.ToList();
            // A blank initial id skips the lookup; an id that is not in the list yields null,
            // which the next step replaces with the first type.
            if (!String.IsNullOrWhiteSpace(_initialGirderTypeUid))
            {
                GirderType = AvailableGirderTypes?.Find(x => x.TypeUID == _initialGirderTypeUid);
            }

            if (GirderType == null)
            {
                GirderType = AvailableGirderTypes?.FirstOrDefault();
            }

            // Raising both names lets bound views re-read them and, through IDataErrorInfo,
            // re-check their errors after the list and selection are in place.
            OnPropertyChanged("AvailableGirderTypes");
            OnPropertyChanged("GirderType");
        }
        #endregion Public Constructors

        #region Private Events

        #endregion Private Events

        #region Private Methods

        #region DataValidation

        public override void AddUIValidationError(string propertyPath, string errorContent)
        {


            UiErrors[propertyPath] = errorContent;
            _eventAggregator?.GetEvent<AddViewModelErrorEvent>()?.Publish(new ViewModelError(propertyPath, errorContent));
            HasErrors = _uiErrors?.Count > 0;
        }

        /// <summary>
        /// Publishes the removal even when no error was stored, which happens on every indexer read
        /// of the two validated properties.
        /// </summary>
        public override void RemoveUIValidationError(string propertyPath)
        {

            if (UiErrors.ContainsKey(propertyPath))
                UiErrors.Remove(propertyPath);
            _eventAggregator?.GetEvent<RemoveViewModelErrorEvent>()?.Publish(new ViewModelError(propertyPath));
            HasErrors = _uiErrors?.Count > 0;
        }
        public string Error => string.Empty;

        public string this[string columnName]
        {
            get
            {
                // Runs validation for the requested property on each read, so errors exist only
                // for properties that a binding actually asks about.
                CollectErrors(columnName);
                if (!_uiErrors.ContainsKey(columnName))
                    return string.Empty;

                return _uiErrors[columnName];
            }
        }

        private void CollectErrors(string propertyName)
        {
            #region Boundaries

            if (propertyName == "AvailableGirderTypes")
            {
                // Each check removes its old error before possibly adding it again, keeping the
                // published add and remove events paired. For example, an empty or null type list
                // yields the missing-types message, and a null selection yields the select-type
                // message.
                RemoveUIValidationError("AvailableGirderTypes");
                if (AvailableGirderTypes.IsNullOrEmptyIList())
                    AddUIValidationError("AvailableGirderTypes", Localization.GetString("messageNoValidGirderTypesFoundInProject"));
            }

            if (propertyName == "GirderType")
            {

                RemoveUIValidationError("GirderType");
                if (GirderType == null)
                    AddUIValidationError("GirderType", Localization.GetString("messageSelectGirderType"));

            }

            #endregion Boundaries

        }
        #endregion

        #endregion Private Methods
    }
}
